/*
 * Tints each child image of goGlobalDomain by the country or alliance that holds that map domain,
 * then fills a five-slot ranking panel. ShowGlobalDomain clears the five flag and name slots and
 * schedules ToShow one second later. DomainTypeChange only records the mode (0 for countries,
 * anything else for alliances) and swaps the domain layer for the background. ToShow reads
 * iDomainType to pick the colouring rule, rewrites every country's CityNum from a fresh city
 * count, and then ranks either the five largest countries or the alliances that have members.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Data;
using Mono.Data.Sqlite;
using Random = UnityEngine.Random;
using Hashtable = System.Collections.Hashtable;

public class GUIGlobalMap : MonoBehaviour
{
	public GOR GOR;
	public GameObject goGlobalDomain;
	public GameObject goGlobalMapBG;
	public GameObject[] goTopColor;
	public Image[] img_countryFlag;
	public Text[] text_countryName;
	public Text text_countryTotal;
	
	public int iDomainType;
	public Color[] colorAlliance;
	public Image[] img_countryOBJFlag;
	public Image[] img_countryOBJColor;
	

	public void ShowGlobalDomain()
	{
		for (int i = 0; i < 5; i++)
		{
			img_countryFlag[i].sprite = null;
			text_countryName[i].text = null;
		}
		
		// Invoke finds the method by its string name, so renaming ToShow stops the map from
		// refreshing without any compile error.
		Invoke("ToShow", 1);
	}

	/// <summary>
	/// Does not redraw anything: the new mode takes effect the next time ToShow runs, and the
	/// domain layer stays hidden until then.
	/// </summary>
	public void DomainTypeChange(int t)
	{
		iDomainType = t;
		goGlobalDomain.SetActive(false);
		goGlobalMapBG.SetActive(true);
	}




	public void ToShow()
	{
		for (int i=0;i<goGlobalDomain.transform.childCount;i++)
		{
			// The child GameObject's name is used as the Domain key and is inserted unquoted into
			// each query.
			string sDomain = goGlobalDomain.transform.GetChild(i).name;
			string sCountryID = string.Empty;
			
			
			if (iDomainType == 0)
			{
				// The first city found in the domain gives the reference owner. The next query
				// looks for any city in the same domain held by a different country. If one
				// exists, the domain is split and gets a neutral white tint.
				GOR.ISE.DBCS("SELECT CountryID FROM Map_Mode" + GOR.iGameMode + " where Domain =" + sDomain + " limit 1 ");
				sCountryID = Convert.ToString(GOR.ISE.sqlObj);
				GOR.ISE.DBCR("SELECT CityID FROM Map_Mode" + GOR.iGameMode + " where Domain =" + sDomain + " and CountryID !=" + sCountryID + " limit 1");
				if(GOR.ISE.dbReader.Read())
				{
					goGlobalDomain.transform.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, .5f); 
				}
				else
				{
					GOR.ISE.DBCR("SELECT ColorR,ColorG,ColorB FROM Country_Mode" + GOR.iGameMode + " where CountryID =" + sCountryID);
					GOR.ISE.dbReader.Read();
					// Stored channels run from 0 to 255 and are scaled to Unity's 0–1 range, so
					// 128 becomes about 0.502. Alpha is fixed at half.
					float R = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorR")) / 255f;
					float G = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorG")) / 255f;
					float B = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorB")) / 255f;
					goGlobalDomain.transform.GetChild(i).GetComponent<Image>().color = new Color(R, G, B, .5f); 
				}
			}
			else
			{
				// Alliance mode uses the same split test, comparing alliance numbers instead of
				// country IDs.
				GOR.ISE.DBCS("SELECT Alliance FROM Map_Mode" + GOR.iGameMode + " where Domain =" + sDomain + " limit 1 ");
				int iAlliance = Convert.ToInt16(GOR.ISE.sqlObj);
				
				GOR.ISE.DBCR("SELECT CityID FROM Map_Mode" + GOR.iGameMode + " where Domain =" + sDomain + " and Alliance !=" + iAlliance + " limit 1");
				
				if (sCountryID=="0" || GOR.ISE.dbReader.Read())
				{
					goGlobalDomain.transform.GetChild(i).GetComponent<Image>().color = new Color(.8f, 1, 1, .5f); 
				}
				else
				{
					// A uniform domain takes colorAlliance[iAlliance] at full strength, so the
					// array needs an entry for every alliance number stored in Map_Mode.
					goGlobalDomain.transform.GetChild(i).GetComponent<Image>().color = colorAlliance[iAlliance]; 
				}
			}

		}
		goGlobalDomain.SetActive(true);
		goGlobalMapBG.SetActive(false);
		
		
		if (GOR.AIComplete.iMapShowType != 1)
		{
			GOR.ISE.DBCS("SELECT count(*) FROM Country_Mode" + GOR.iGameMode );
			if (Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
			{
				text_countryTotal.text = "Surviving region ：" + Convert.ToString(GOR.ISE.sqlObj);
			}
		}
		
		
		// Recounts each country's cities into CityNum, so the CityNum ordering used below reflects
		// the map as it is now.
		GOR.ISE.DBCR("SELECT * FROM Country_Mode" + GOR.iGameMode );
		while(GOR.ISE.dbReader.Read())
		{
			int iCountryID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
			GOR.ISE.DBCS("SELECT count(*) FROM Map_Mode" + GOR.iGameMode + " where CountryID=" +  iCountryID);
			if (Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
			{
				int CityNum = Convert.ToInt16(GOR.ISE.sqlObj);
				GOR.ISE.DBCN("UPDATE Country_Mode" + GOR.iGameMode + " SET CityNum = "+CityNum+" Where CountryID ="+iCountryID);
			}		
		}

		if (this.iDomainType == 0)
		{
			// The name column is picked by language index, so iL 1 reads CountryN1. The limit of 5
			// keeps n within the five UI slots.
			GOR.ISE.DBCR("SELECT CountryID,CountryN" + GOR.iL + ",ColorR,ColorG,ColorB FROM Country_Mode" + GOR.iGameMode + " order by CityNum DESC limit 5");
			int n = 0;
			while(GOR.ISE.dbReader.Read())
			{
				text_countryName[n].text = GOR.ISE.dbReader["CountryN" + GOR.iL].ToString();
				int iCID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
				img_countryFlag[n].sprite = GOR.img_allFlag[iCID];
				float R =  GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorR")) / 255f;
				float G =  GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorG")) / 255f;
				float B =  GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorB")) / 255f;
				goTopColor[n].transform.GetComponent<RawImage>().color = new Color(R, G, B, .5f);
					
				n +=1;
			}
		}
		else
		{
			int ii = 0;
			// Alliances 1 to 8 are checked in order, and each one with at least one member country
			// takes the next free slot ii.
			for (int i=1;i<9;i++)
			{
				GOR.ISE.DBCR("SELECT Alliance FROM Country_Mode" + GOR.iGameMode+" where Alliance=" + i + " limit 1");
				if (GOR.ISE.dbReader.Read())
				{
					GOR.ISE.DBCS("SELECT Name" + GOR.iL + " FROM Alliance where ID=" + i);
					text_countryName[ii].text = Convert.ToString(GOR.ISE.sqlObj);
					img_countryFlag[ii].sprite = GOR.img_allianceFlag[i];
					goTopColor[ii].transform.GetComponent<RawImage>().color = colorAlliance[i];
					ii += 1;
				}
			}
			// Any slots left over get a plain white half-alpha bar. Their names and flags stay as
			// ShowGlobalDomain cleared them.
			for (int i=ii;i<5;i++)
			{
				goTopColor[i].transform.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, .5f);

			}
			

		}
		
		
		
	}

	

}
