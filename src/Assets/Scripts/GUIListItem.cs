/*
 * Builds paged lists of countries, ten rows per page, sorted by city count. ReadListContent(t)
 * must run first: it sets the filter sWhere and the list type, works out iPageAll, refreshes every
 * CityNum and loads page 1. Type 1 is the invitation list, limited to countries with no alliance
 * and no Dominions, and goes through ReadDataAI. Any other type shows all countries through
 * ReadData. ReadDataAI stores each row's country ID and success chance under its pool slot index,
 * and that same index is the button ID later passed to AInviteExe. After an attempt, AInviteExe
 * updates the database and redraws the current page through PagaRefresh, the same path PagaChange
 * takes when it steps between pages.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Data;
using Mono.Data.Sqlite;
using Random = UnityEngine.Random;
using Hashtable = System.Collections.Hashtable;

public class GUIListItem : MonoBehaviour
{
	public GOR GOR;
	public GameObject ui_goCountryList_main;
	public GameObject pre_countryListItem;
	public Text text_page;
	public GameObject ui_goCountryListAI_main;
	public GameObject pre_countryListItemAI;
	public Text text_pageAI;
	
	
	/// <summary>
	/// Content height in pixels. It grows by 30 for each row shown.
	/// </summary>
	public int iPanelHeight;
	public int iPageAll;
	public int iPageNow;
	/// <summary>
	/// WHERE clause kept from ReadListContent and reused by every page query.
	/// </summary>
	string sWhere;
	int iListType;
	/// <summary>
	/// Both arrays are indexed by pool slot z, which also serves as the invite button's iBtnID.
	/// </summary>
	public int[] iAInviteCountryID;
	public int[] iAInviteSuccess;
	/// <summary>
	/// AInviteExe only rolls when this is non-zero, and it sets the value back to 0 after every
	/// attempt.
	/// </summary>
	public int iAInviteExe;

	public void ReadListContent(int t)
	{
		iListType =t;
		iPageNow = 1;
		if (t == 1)
		{
			this.sWhere = " where Alliance=0 and Dominions=0";
		}
		else
		{
			this.sWhere = string.Empty;
		}
		
		
		GOR.ISE.DBCS("SELECT count(*) FROM Country_Mode" + GOR.iGameMode+this.sWhere);
		// If the count comes back empty, iPageAll keeps its previous value.
		if (Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
		{
			
			int alldata = Convert.ToInt16(GOR.ISE.sqlObj);
			// Ceiling division: 23 rows gives 23/10+1 = 3 pages, while 20 rows hits the n10 == 0
			// case and gives 2. Zero rows gives 0 pages.
			iPageAll = alldata/10+1;
			int n10 = alldata%10;
			if (n10 == 0)
			{
				iPageAll = alldata / 10;
			}
		}


		// Rewrites CityNum before the sorted page query, so the ranking reflects current city
		// ownership.
		GOR.ISE.DBCR("SELECT * FROM Country_Mode" + GOR.iGameMode+ this.sWhere);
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


		string sqlstr = "SELECT * FROM Country_Mode" + GOR.iGameMode +this.sWhere+ " order by CityNum DESC limit 10";
		if (t == 1)
		{
			ReadDataAI(sqlstr);
		}
		else
		{
			ReadData(sqlstr);
		}
	}
	
	public void ReadData(string sqlstr)
	{
		iPanelHeight=0;
		GOR.SYS.GSetFalseALL(ui_goCountryList_main);
		
		
		GOR.ISE.DBCR(sqlstr);
		while(GOR.ISE.dbReader.Read())
		{
			// Ten rows make the container 300 high. The size is updated inside the loop as each
			// row is added.
			iPanelHeight = iPanelHeight+30;

			GOR.POL.iSetPoolType = 0;
			// z is the pool index for this row, and all later child lookups go through
			// poolCountryInfoItem[z].
			int z = GOR.POL.iGetPoolNum(GOR.POL.poolCountryInfoItem, pre_countryListItem);
			GOR.POL.poolCountryInfoItem[z].transform.SetParent(ui_goCountryList_main.GetComponent <RectTransform>() );
			GOR.POL.poolCountryInfoItem[z].transform.localScale = new Vector3(1f, 1f, 1f);
			
			ui_goCountryList_main.GetComponent<RectTransform>().sizeDelta = new Vector2(0, iPanelHeight);
			GOR.POL.poolCountryInfoItem[z].transform.localPosition = new Vector3(0,0,0);
			
			int iCID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
			int iAllianceID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Alliance"));
			// Alliance 0 means the country has no alliance. The flag image is made fully
			// transparent instead of being deactivated. Children 8 to 15 are addressed by their
			// position in the prefab, so reordering the prefab's children breaks these lookups.
			if (iAllianceID == 0)
			{
				GOR.POL.poolCountryInfoItem[z].transform.GetChild(8).GetComponent<Image>().color = new Color(0, 0, 0, 0);
			}
			else
			{
				GOR.POL.poolCountryInfoItem[z].transform.GetChild(8).GetComponent<Image>().color = new Color(1, 1, 1, 1);
				GOR.POL.poolCountryInfoItem[z].transform.GetChild(8).GetComponent<Image>().sprite = GOR.img_allianceFlag[iAllianceID];
			}
			GOR.POL.poolCountryInfoItem[z].transform.GetChild(9).GetComponent<Image>().sprite = GOR.img_allFlag[iCID];
			GOR.POL.poolCountryInfoItem[z].transform.GetChild(10).GetComponent<Text>().text = GOR.ISE.dbReader["CountryN" + GOR.iL].ToString();
			GOR.POL.poolCountryInfoItem[z].transform.GetChild(11).GetComponent<Text>().text = GOR.ISE.dbReader["CityNum"].ToString();
			
			// Each unit total adds the garrison column summed over the country's cities to map
			// army entries that carry the country's armament ID for that category. For example,
			// 1200 army in cities plus 300 on the map displays 1500.
			long armyCity = GetArmyDataCity("Army", iCID);
			long armorCity = GetArmyDataCity("Armor", iCID);
			long fighterCity = GetArmyDataCity("Fighter", iCID);
			long warshipCity = GetArmyDataCity("Warship", iCID);
			long armyMap = GetArmyDataMap(GOR.ISE.dbReader["AArmamentID"].ToString(), iCID);
			long armorMap = GetArmyDataMap(GOR.ISE.dbReader["RArmamentID"].ToString(), iCID);
			long fighterMap = GetArmyDataMap(GOR.ISE.dbReader["FArmamentID"].ToString(), iCID);
			long warshipMap = GetArmyDataMap(GOR.ISE.dbReader["NArmamentID"].ToString(), iCID);
			
			GOR.POL.poolCountryInfoItem[z].transform.GetChild(12).GetComponent<Text>().text = Convert.ToString(armyCity + armyMap);
			GOR.POL.poolCountryInfoItem[z].transform.GetChild(13).GetComponent<Text>().text = Convert.ToString(armorCity + armorMap);
			GOR.POL.poolCountryInfoItem[z].transform.GetChild(14).GetComponent<Text>().text = Convert.ToString(fighterCity + fighterMap);
			GOR.POL.poolCountryInfoItem[z].transform.GetChild(15).GetComponent<Text>().text = Convert.ToString(warshipCity + warshipMap);
			
		}
		
		text_page.text = iPageNow+"/"+ iPageAll;
	}
	
	
	public void ReadDataAI(string sqlstr)
	{
		iPanelHeight = 0;
		GOR.SYS.GSetFalseALL(ui_goCountryListAI_main);

		//MyCountry 
		GOR.ISE.DBCR(sqlstr);
		GOR.ISE.DBCR2("SELECT * FROM Country_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iPlayerCountryID);
		GOR.ISE.dbReader2.Read();
		long armyCity = GetArmyDataCity("Army", GOR.iPlayerCountryID);
		long armorCity = GetArmyDataCity("Armor", GOR.iPlayerCountryID);
		long fighterCity = GetArmyDataCity("Fighter", GOR.iPlayerCountryID);
		long warshipCity = GetArmyDataCity("Warship", GOR.iPlayerCountryID);
		long submarineCity = GetArmyDataCity("Submarine", GOR.iPlayerCountryID);
		long armyMap = GetArmyDataMap(GOR.ISE.dbReader2["AArmamentID"].ToString(), GOR.iPlayerCountryID);
		long armorMap = GetArmyDataMap(GOR.ISE.dbReader2["RArmamentID"].ToString(), GOR.iPlayerCountryID);
		long fighterMap = GetArmyDataMap(GOR.ISE.dbReader2["FArmamentID"].ToString(), GOR.iPlayerCountryID);
		long warshipMap = GetArmyDataMap(GOR.ISE.dbReader2["NArmamentID"].ToString(), GOR.iPlayerCountryID);
		long submarineMap = GetArmyDataMap(GOR.ISE.dbReader2["SArmamentID"].ToString(), GOR.iPlayerCountryID);
		
		// Strength score with weights 1, 10, 100, 1000 and 1000, scaled by 0.00001 and rounded to
		// 2 places. For example, 50000 army, 2000 armor, 100 fighters and 10 warships give 90000,
		// which becomes 0.9.
		double dMY = Math.Round((armyCity+armyMap+(armorCity+armorMap)*10+(fighterCity+fighterMap)*100+(warshipCity+warshipMap)*1000+(submarineCity+submarineMap)*1000)*0.00001, 2);
		GOR.ISE.DBCS("SELECT count(*) FROM Map_Mode" + GOR.iGameMode + " where CountryID="+ GOR.iPlayerCountryID);
		// The player's city count divided by 200, rounded to one decimal, times 10. For example,
		// 100 cities gives 0.5, which gives 5. This is the bonus added to a capped success chance.
		double iMyCity = Math.Round( Convert.ToInt16(GOR.ISE.sqlObj)/200f, 1)*10;
		
		
		while(GOR.ISE.dbReader.Read())
		{
			iPanelHeight = iPanelHeight + 30;

			GOR.POL.iSetPoolType = 0;
			int z = GOR.POL.iGetPoolNum(GOR.POL.poolCountryInfoItemAI, pre_countryListItemAI);
			GOR.POL.poolCountryInfoItemAI[z].transform.SetParent(ui_goCountryListAI_main.GetComponent <RectTransform>() );
			GOR.POL.poolCountryInfoItemAI[z].transform.localScale = new Vector3(1f, 1f, 1f);
			
			ui_goCountryListAI_main.GetComponent<RectTransform>().sizeDelta = new Vector2(0, iPanelHeight);
			GOR.POL.poolCountryInfoItemAI[z].transform.localPosition = new Vector3(0,0,0);
			
			int iCID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
			int iRelation = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Relation"));
			GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(6).GetComponent<Image>().sprite = GOR.img_allFlag[iCID];
			GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(7).GetComponent<Text>().text = GOR.ISE.dbReader["CountryN" + GOR.iL].ToString();
			GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(8).GetComponent<Text>().text = GOR.ISE.dbReader["CityNum"].ToString();
			
			GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(11).GetComponent<EvenPublicBtn>().iType = 0;
			// Tying the button ID to z lets AInviteExe find this row's country and chance in the
			// arrays.
			GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(11).GetComponent<EvenPublicBtn>().iBtnID = z;
			iAInviteCountryID[z] = iCID;
			// Relation holds the game year of the country's last refused invitation. The invite
			// button appears once five years have passed since then. Otherwise the label shows the
			// year it becomes available, so Relation 100 in year 103 shows 105. Relation 0, which
			// is set on joining, always allows an invite.
			GOR.ISE.DBCS("SELECT strftime('%Y',Date) as DD FROM System where ModeID ="+GOR.iGameMode);
			int iYear=Convert.ToInt16(GOR.ISE.sqlObj);
			
			if(iYear>=iRelation+5)
			{
				GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(11).gameObject.SetActive(true);
				GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(12).gameObject.SetActive(false);
			}
			else
			{
				GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(11).gameObject.SetActive(false);
				GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(12).gameObject.SetActive(true);
				GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(12).GetComponent<Text>().text=Convert.ToString(iRelation+5);
			}
			
			armyCity = GetArmyDataCity("Army", iCID);
			armorCity = GetArmyDataCity("Armor", iCID);
			fighterCity = GetArmyDataCity("Fighter", iCID);
			warshipCity = GetArmyDataCity("Warship", iCID);
			submarineCity = GetArmyDataCity("Submarine", iCID);
			armyMap = GetArmyDataMap(GOR.ISE.dbReader["AArmamentID"].ToString(), iCID);
			armorMap = GetArmyDataMap(GOR.ISE.dbReader["RArmamentID"].ToString(), iCID);
			fighterMap = GetArmyDataMap(GOR.ISE.dbReader["FArmamentID"].ToString(), iCID);
			warshipMap = GetArmyDataMap(GOR.ISE.dbReader["NArmamentID"].ToString(), iCID);
			submarineMap = GetArmyDataMap(GOR.ISE.dbReader["SArmamentID"].ToString(), iCID);
			// Same weighted score as dMY, computed for this row's country and shown in child 9.
			double dAI= Math.Round((armyCity+armyMap+(armorCity+armorMap)*10+(fighterCity+fighterMap)*100+(warshipCity+warshipMap)*1000+(submarineCity+submarineMap)*1000)*0.00001, 2);
			GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(9).GetComponent<Text>().text = Convert.ToString(dAI);
			
			
			// Country 72 always shows 1%, and this branch leaves iAInviteSuccess[z] as it was.
			if (iCID != 72)
			{
				// The strength ratio is rounded to one decimal and multiplied by 10, so dMY 1.2
				// against dAI 0.8 gives 1.5, which becomes 15%. Any result above 20 is replaced by
				// 20 plus the city bonus, for example 25. A dAI of 0 with a positive dMY gives
				// infinity, which also takes this cap.
				double Success = Math.Round(dMY/dAI, 1)*10;
				if (Success>20)
				{
					Success = 20 + iMyCity;
				}
				iAInviteSuccess[z] = (int) Success;
				GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(10).GetComponent<Text>().text = Success + "%";
			}
			else
			{
				GOR.POL.poolCountryInfoItemAI[z].transform.GetChild(10).GetComponent<Text>().text = "1%";
			}
		}
		
		text_pageAI.text = iPageNow+"/"+ iPageAll;
	}

/// <summary>
/// Sums one Map_Mode column over the country's cities. type is inserted as a column name, so it has
/// to match an existing column. With no matching rows the SUM is NULL, its string form is empty,
/// and the method returns 0.
/// </summary>
long GetArmyDataCity(string type, int cid)
	{
		long num = 0;
		
		GOR.ISE.DBCS("SELECT sum(" + type + ") FROM Map_Mode" + GOR.iGameMode + " where CountryID=" +  cid);
		if (Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
		{
			num = Convert.ToInt64(GOR.ISE.sqlObj);
		}
		return num;
	}
	
	/// <summary>
	/// Sums Number over map army entries that have the quoted armament ID and the country. It
	/// returns 0 when nothing matches.
	/// </summary>
	long GetArmyDataMap(string aid, int cid)
	{
		long num = 0;
		
		GOR.ISE.DBCS("SELECT sum(Number) FROM MapArmy_Mode" + GOR.iGameMode + " where ArmamentID='" + aid + "' and CountryID=" + cid);
		if (Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
		{
			num = Convert.ToInt64(GOR.ISE.sqlObj);
		}
		return num;
	}

	public void AInviteExe(int iBtnID)
	{
		// Records the clicked row for the animation before either path runs.
		GOR.EvenPublicAnim.iAnimID = iBtnID;
		// With the gate at 0, the method shows the cooling prompt and returns without changing any
		// data.
		if (iAInviteExe == 0)
		{
			GOR.GUIMsgSelect.e = 3;
			GOR.text_msgSelect.text = GOR.LangSystem.AllianceCooling[GOR.iL];
			GOR.ui_msgSelect.SetActive(true);
			return;
		}
		
		
		// Random.Range with integers excludes the upper bound, so the roll falls between 0 and
		// 100. A chance of 25 succeeds on rolls 76 to 100, which is 25 of 101 values. A chance of
		// 0 never succeeds.
		int iRoll = Random.Range(0, 101);
		if (iRoll > 100 - iAInviteSuccess[iBtnID])
		{
			GOR.text_msg.text = GOR.LangSystem.AllianceJoinSuccess[GOR.iL];
			
			GOR.ISE.DBCS("SELECT Alliance FROM Country_Mode" + GOR.iGameMode + " where CountryID =" + GOR.iPlayerCountryID);
			int iPlayerAlliance = Convert.ToInt16(GOR.ISE.sqlObj);
			
			// The invited country and every country whose Dominions points at it take the player's
			// alliance, and their Relation is reset to 0. Map rows are updated for the country
			// here and for each of those dominions in the loop below.
			GOR.ISE.DBCN("UPDATE Country_Mode" + GOR.iGameMode +" SET Alliance = " + iPlayerAlliance +",Relation = 0 where CountryID = "+iAInviteCountryID[iBtnID]+" or Dominions ="+iAInviteCountryID[iBtnID]);
			GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode +" SET Alliance=" + iPlayerAlliance +" where CountryID ="+iAInviteCountryID[iBtnID]);
			GOR.ISE.DBCR("SELECT CountryID FROM Country_Mode" + GOR.iGameMode +" where Dominions = " +iAInviteCountryID[iBtnID]);
			while(GOR.ISE.dbReader.Read())
			{
				int iBeDomID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
				GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode +" SET Alliance=" + iPlayerAlliance +" where CountryID ="+iBeDomID);
			}
		}
		else
		{
			GOR.text_msg.text = GOR.LangSystem.NoAlliance[GOR.iL];
			
			// On refusal, the current game year is stored in Relation, which starts the five-year
			// wait checked in ReadDataAI.
			GOR.ISE.DBCS("SELECT strftime('%Y',Date) as DD FROM System where ModeID ="+GOR.iGameMode);
			string sYear=Convert.ToString(GOR.ISE.sqlObj);
			GOR.ISE.DBCN("UPDATE Country_Mode" + GOR.iGameMode +" SET Relation = "+sYear+" where CountryID = "+iAInviteCountryID[iBtnID]);
		}
		
		
		
		iAInviteExe=0;
		GOR.LoadingSlider.SetActive(false);
		GOR.SYS.iMsgColActive = 1;
		GOR.ui_msg.SetActive(true);
		
		// Redraws the same page, so under the invitation filter a country that just joined no
		// longer appears.
		PagaRefresh();
	}
	
	public void PagaRefresh()
	{
		// Page 3 gives offset 20, which shows rows 21 to 30 of the CityNum ordering.
		string sqlstr = "SELECT * FROM Country_Mode" + GOR.iGameMode + this.sWhere + " order by CityNum DESC limit 10 offset " + (iPageNow - 1)*10;
		if (iListType == 1)
		{
			ReadDataAI(sqlstr);
		}
		else
		{
			ReadData(sqlstr);
		}
	}

	/// <summary>
	/// 1 steps back and 2 steps forward. Both stop at the first page and at iPageAll, and any other
	/// value does nothing.
	/// </summary>
	public void PagaChange(int ipageType)
	{
		switch (ipageType)
		{
			case 1:
				if (iPageNow != 1)
				{
					this.iPageNow--;
					string sqlstr = "SELECT * FROM Country_Mode" + GOR.iGameMode + this.sWhere + " order by CityNum DESC limit 10 offset " + (iPageNow - 1)*10;
					if (iListType == 1)
					{
						ReadDataAI(sqlstr);
					}
					else
					{
						ReadData(sqlstr);
					}
				}
				break;
			case 2:
				if (iPageNow != iPageAll)
				{
					this.iPageNow++;
					string sqlstr = "SELECT * FROM Country_Mode" + GOR.iGameMode + this.sWhere + " order by CityNum DESC limit 10 offset " + (iPageNow - 1)*10;
					if (iListType == 1)
					{
						ReadDataAI(sqlstr);
					}
					else
					{
						ReadData(sqlstr);
					}
				}
				break;
		}
		
	}


}
