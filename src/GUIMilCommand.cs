/*
 * Builds the per-area military summary for the player's country and writes the player's recruit
 * and concentration choices back to the Map_Mode<gameMode> table. IniData walks seven areas. It
 * reads each GOR.ISE.DBCS result from GOR.ISE.sqlObj and each DBCR row set from GOR.ISE.dbReader,
 * then fills labels and dropdowns indexed by area. Each button handler takes a zero-based area
 * index and updates the Recruit or Concentrate column with GOR.ISE.DBCN. It then calls IniData to
 * redraw and GOR.MAP.ReBuildMap. The handlers return early while the shared ini flag marks IniData
 * as running.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIMilCommand : MonoBehaviour
{
    public GOR GOR;
	
	public Text[] text0;
	public Text[] text1;
	public Text[] text2;
	public Text[] text3;
	public Text[] text4;
	public Text[] text5;
	public Text[] text6;
	public Text[] text7;
	public Text[] text8;
	public Text[] text9;
	public Text[] text10;
	public Text[] text11;

	public Dropdown[] dropdown0;
	public Dropdown[] dropdown1;
	public Dropdown[] dropdown_pos0;
	public Dropdown[] dropdown_pos1;

	/// <summary>
	/// Guard flag. IniData sets it to 1 while it rewrites dropdown values and captions, and back to
	/// 0 when done; every Btn handler acts only at 0. Setting Dropdown.value raises onValueChanged
	/// in Unity, so a handler reached that way during a refresh writes nothing.
	/// </summary>
	public int ini;
	
	public void IniData()
	{
		// In game mode 2 nothing is refreshed and ini is left as it was.
		if(GOR.iGameMode!=2)
		{
			ini=1;
            // Array slot n shows the rows where Area = n + 1, so slot 0 is Area 1.
            for (int n = 0; n < 7; n++)
            {
                GOR.ISE.DBCS("SELECT CityID FROM Map_Mode" + GOR.iGameMode + " where Area = " + (n + 1) + " and  CountryID=" + GOR.iPlayerCountryID + " limit 1");
                // An empty result means the player owns no city in this area, and the else branch
                // hides both pos dropdowns and blanks all twelve labels.
                if (System.Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
                {
					dropdown_pos0[n].gameObject.SetActive(true);
					dropdown_pos1[n].gameObject.SetActive(true);
					// Count of the area's cities marked Concentrate=1. After the lists are filled
					// it picks the caption: 0 gives "None", 1 gives that city's name and values,
					// and 2 or more gives ">1".
					int CityNos = 0;

                    GOR.ISE.DBCS("SELECT count(*) FROM Map_Mode" + GOR.iGameMode + " where Area = " + (n + 1) + " and CountryID=" + GOR.iPlayerCountryID + " and Concentrate=1");
                    if (System.Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
                    {
                        CityNos = System.Convert.ToInt16(GOR.ISE.sqlObj);
                    }
                    GOR.ISE.DBCS("SELECT count(*) FROM Map_Mode" + GOR.iGameMode + " where Area = " + (n + 1) + " and CountryID=" + GOR.iPlayerCountryID);

                    text0[n].text = GOR.LangSystem.City[GOR.iL] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);

                    GOR.ISE.DBCS("SELECT Recruit FROM Map_Mode" + GOR.iGameMode + " where Area = " + (n + 1) + " and CountryID=" + GOR.iPlayerCountryID + " and Recruit=0 limit 1");
                    // If no city has Recruit=0, every city in the area has a non-zero Recruit, so
                    // both mode dropdowns show index 1 and income reads +0 in yellow. Otherwise
                    // they show index 0 and income is the Business sum of cities with Recruit!=1,
                    // times 20, times the unassigned policy percent. Business 50 and
                    // GUIPolicy.iPlayerRRatio 30 give 50 * 20 * 30 * 0.01 = 300.
                    if (System.Convert.ToString(GOR.ISE.sqlObj) == string.Empty)
                    {
						dropdown0[n].value=1;
						dropdown_pos0[n].value=1;
						GOR.ISE.DBCS("SELECT sum(Business) FROM Map_Mode" + GOR.iGameMode + " where Area = " + (n + 1) + " and CountryID=" + GOR.iPlayerCountryID);
                        text1[n].text = GOR.LangSystem.Income[GOR.iL] + "+ 0";
						text1[n].color=new Color(1,1,0);
					}
					else
					{
						dropdown0[n].value=0;
						dropdown_pos0[n].value=0;
						GOR.ISE.DBCS("SELECT sum(Business) FROM Map_Mode" + GOR.iGameMode + " where Area = " + (n + 1) + " and CountryID=" + GOR.iPlayerCountryID+" and Recruit!=1");
                        text1[n].text = GOR.LangSystem.Income[GOR.iL] + "+" + System.Convert.ToInt32(GOR.ISE.sqlObj) * 20 * GOR.GUIPolicy.iPlayerRRatio * 0.01;
						text1[n].color=new Color(0,1,0);
					}
					
					// Five service columns from GOR.sServices, summed over cities not marked
					// Concentrate=1, fill text2 to text6. The same string is both column name and
					// label, so sServices needs at least five entries.
					for (int g = 0; g < 5; g++)
					{
						GOR.ISE.DBCS("SELECT sum(" + GOR.sServices[g] + ") FROM Map_Mode" + GOR.iGameMode + " where Area = " + (n + 1) + " and CountryID=" + GOR.iPlayerCountryID+" and Concentrate!=1");
						switch(g)
						{
							case 0:
                                text2[n].text = GOR.sServices[g] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);
								break;
							case 1:
                                text3[n].text = GOR.sServices[g] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);
								break;
							case 2:
                                text4[n].text = GOR.sServices[g] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);
								break;
							case 3:
                                text5[n].text = GOR.sServices[g] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);
								break;
							case 4:
                                text6[n].text = GOR.sServices[g] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);
								break;
						}
					}
					
					// Both city lists are rebuilt as two blank entries, then "None", then the city
					// names sorted by name, so names start at index 3. Entry 0 is later renamed to
					// the concentrated city or ">1".
					dropdown1[n].options.Clear();
					Dropdown.OptionData tmpOptionDatas = new Dropdown.OptionData {
						text = string.Empty    
					};
					dropdown1[n].options.Add(tmpOptionDatas);

					tmpOptionDatas = new Dropdown.OptionData {
						text = string.Empty   
					};
					dropdown1[n].options.Add(tmpOptionDatas);

					tmpOptionDatas = new Dropdown.OptionData {
						text = "None"   
					};
					dropdown1[n].options.Add(tmpOptionDatas);
					
					dropdown_pos1[n].options.Clear();
					tmpOptionDatas = new Dropdown.OptionData {
						text = string.Empty   
					};
					dropdown_pos1[n].options.Add(tmpOptionDatas);
					
					tmpOptionDatas = new Dropdown.OptionData {
						text = string.Empty    
					};
					dropdown_pos1[n].options.Add(tmpOptionDatas);

					tmpOptionDatas = new Dropdown.OptionData {
						text = "None"    
					};
					dropdown_pos1[n].options.Add(tmpOptionDatas);
					
					// The name column follows the language index, e.g. iL = 1 reads CityName1.
					GOR.ISE.DBCR("SELECT CityName"+GOR.iL+" FROM Map_Mode" + GOR.iGameMode + " where Area=" + (n+1) + " and CountryID=" + GOR.iPlayerCountryID+" order by CityName"+GOR.iL);
					while (GOR.ISE.dbReader.Read())
					{
						tmpOptionDatas = new Dropdown.OptionData {
							text = GOR.ISE.dbReader["CityName"+GOR.iL].ToString()  
						};
						dropdown1[n].options.Add(tmpOptionDatas);
						
						tmpOptionDatas = new Dropdown.OptionData {
							text = GOR.ISE.dbReader["CityName"+GOR.iL].ToString()    
						};
						dropdown_pos1[n].options.Add(tmpOptionDatas);
					}
					// Only captions are set, not values. The concentrate handlers decide from the
					// caption and treat "None" and ">1" as clearing concentration.
					if(CityNos==0)
					{
						dropdown1[n].captionText.text="None";
						dropdown_pos1[n].captionText.text="None";
						text7[n].text=string.Empty;
						text8[n].text=string.Empty;
						text9[n].text=string.Empty;
						text10[n].text=string.Empty;
						text11[n].text=string.Empty;
					}
					else if(CityNos==1)
					{
						// With exactly one concentrated city, each scalar query returns that
						// city's own value. Only indices 0 to 4 have a label.
						for (int g = 0; g < GOR.sServices.Length; g++)
						{
							GOR.ISE.DBCS("SELECT " + GOR.sServices[g] + " FROM Map_Mode" + GOR.iGameMode + " where Area=" + (n+1) + " and Concentrate=1 and CountryID="+GOR.iPlayerCountryID);
							switch(g)
							{
								case 0:
									text7[n].text=GOR.sServices[g] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);
									break;
								case 1:
									text8[n].text=GOR.sServices[g] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);
									break;
								case 2:
									text9[n].text=GOR.sServices[g] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);
									break;
								case 3:
									text10[n].text=GOR.sServices[g] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);
									break;
								case 4:
									text11[n].text=GOR.sServices[g] + "：" + System.Convert.ToString(GOR.ISE.sqlObj);
									break;
							}
						}
						GOR.ISE.DBCS("SELECT CityName"+GOR.iL+" FROM Map_Mode" + GOR.iGameMode + " where Area=" + (n+1) + " and Concentrate=1 and CountryID="+GOR.iPlayerCountryID);
						string CityName=System.Convert.ToString(GOR.ISE.sqlObj);
						dropdown1[n].captionText.text=CityName;
						dropdown_pos1[n].captionText.text=CityName;
						// Renaming entry 0 puts the current concentrated city at the top of each
						// list.
						dropdown1[n].options[0].text=CityName;
						dropdown_pos1[n].options[0].text=CityName;
						
					}
					else
					{
						// With several concentrated cities no single value is shown. A ">1"
						// caption makes the concentrate handlers clear the whole area.
						text7[n].text=">1";
						text8[n].text=">1";
						text9[n].text=">1";
						text10[n].text=">1";
						text11[n].text=">1";
						dropdown1[n].captionText.text=">1";
						dropdown_pos1[n].captionText.text=">1";
						dropdown1[n].options[0].text=">1";
						dropdown_pos1[n].options[0].text=">1";
					}
				}
				else
				{
					dropdown_pos0[n].gameObject.SetActive(false);
					dropdown_pos1[n].gameObject.SetActive(false);
					text0[n].text=string.Empty;
					text1[n].text=string.Empty;
					text2[n].text=string.Empty;
					text3[n].text=string.Empty;
					text4[n].text=string.Empty;
					text5[n].text=string.Empty;
					text6[n].text=string.Empty;
					text7[n].text=string.Empty;
					text8[n].text=string.Empty;
					text9[n].text=string.Empty;
					text10[n].text=string.Empty;
					text11[n].text=string.Empty;
				}
			}
			// Re-enables the handlers. An exception earlier in the loop leaves ini at 1, and they
			// keep returning early.
			ini=0;
		}
	}
	
	/// <summary>
	/// Writes the area-wide recruit mode from dropdown0. Value 0 sets Recruit=0 and any other value
	/// sets Recruit=1 on every player city in Area i + 1. Nothing happens while IniData runs or
	/// when the player has no city there. The update runs before IniData so the redrawn labels and
	/// map read the new values.
	/// </summary>
	public void BtnFullConcentrate(int i)
	{
		//i=Area
		if(ini==0)
		{
            GOR.ISE.DBCS("SELECT CityID FROM Map_Mode" + GOR.iGameMode + " where Area = " + (i + 1) + " and  CountryID=" + GOR.iPlayerCountryID + " limit 1");
			if(System.Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
            {
				int iCheck= dropdown0[i].value;
				if(iCheck==0)
				{
					GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Recruit=0 where Area = " + (i + 1) + " and CountryID = " + GOR.iPlayerCountryID);
				}
				else
				{
					GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Recruit=1 where Area = " + (i + 1) + " and CountryID = " + GOR.iPlayerCountryID);
				}
				IniData();
				GOR.MAP.ReBuildMap();
			}
		}
	}
	
	/// <summary>
	/// Reads the chosen city from the dropdown1 caption. A blank, "None" or "&gt;1" caption only
	/// clears Concentrate for the player's cities in the area. A city name first clears the area,
	/// then finds that name's CityID and sets Concentrate=1 on it. The name lookup is not limited
	/// to the area or country. Single quotes are doubled for the SQL literal, so A'B becomes
	/// 'A''B'.
	/// </summary>
	public void BtnConcentrateCity(int i)
	{
		//i=Area
		if(ini==0)
		{
            GOR.ISE.DBCS("SELECT CityID FROM Map_Mode" + GOR.iGameMode + " where Area = " + (i + 1) + " and  CountryID=" + GOR.iPlayerCountryID + " limit 1");
			if(System.Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
            {
				string sCityName=dropdown1[i].captionText.text;
				if(sCityName==string.Empty || sCityName=="None" || sCityName==">1")
				{
					GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Concentrate=0 where Area = " + (i + 1) + " and CountryID = " + GOR.iPlayerCountryID);
				}
				else
				{
					GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Concentrate=0 where Area = " + (i + 1) + " and CountryID = " + GOR.iPlayerCountryID);
					GOR.ISE.DBCS("SELECT CityID FROM  Map_Mode" + GOR.iGameMode + "  where CityName" + GOR.iL + "='" + sCityName.Replace("'", "''") + "'");
					string sCityID=System.Convert.ToString(GOR.ISE.sqlObj);
					GOR.ISE.DBCN("UPDATE Map_Mode"+GOR.iGameMode+" SET Concentrate=1 where CityID = " + sCityID);
				}
				IniData();
				GOR.MAP.ReBuildMap();
			}
		}
	}
	
	//pos
	public void BtnPosFullConcentrate(int i)
	{
		//i=Area
		if(ini==0)
		{
            // Same as BtnFullConcentrate but driven by dropdown_pos0. Both dropdowns write the
            // same Recruit column, and IniData sets them to the same index.
            GOR.ISE.DBCS("SELECT CityID FROM Map_Mode" + GOR.iGameMode + " where Area = " + (i + 1) + " and  CountryID=" + GOR.iPlayerCountryID + " limit 1");
			if(System.Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
            {
				int iCheck= dropdown_pos0[i].value;
				if(iCheck==0)
				{
					GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Recruit=0 where Area = " + (i + 1) + " and CountryID = " + GOR.iPlayerCountryID);
				}
				else
				{
					GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Recruit=1 where Area = " + (i + 1) + " and CountryID = " + GOR.iPlayerCountryID);
				}
				IniData();
				GOR.MAP.ReBuildMap();
			}
		}
	}
	
	/// <summary>
	/// Same as BtnConcentrateCity but reads the dropdown_pos1 caption. Both lists hold the same
	/// entries and write the same Concentrate column.
	/// </summary>
	public void BtnPosConcentrateCity(int i)
	{
		//i=Area
		if(ini==0)
		{
            GOR.ISE.DBCS("SELECT CityID FROM Map_Mode" + GOR.iGameMode + " where Area = " + (i + 1) + " and  CountryID=" + GOR.iPlayerCountryID + " limit 1");
			if(System.Convert.ToString(GOR.ISE.sqlObj) != string.Empty)
            {
				string sCityName=dropdown_pos1[i].captionText.text;
				if(sCityName==string.Empty || sCityName=="None" || sCityName==">1")
				{
					GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Concentrate=0 where Area = " + (i + 1) + " and CountryID = " + GOR.iPlayerCountryID);
				}
				else
				{
					GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Concentrate=0 where Area = " + (i + 1) + " and CountryID = " + GOR.iPlayerCountryID);
					GOR.ISE.DBCS("SELECT CityID FROM  Map_Mode" + GOR.iGameMode + "  where CityName" + GOR.iL + "='" + sCityName.Replace("'", "''") + "'");
					string sCityID=System.Convert.ToString(GOR.ISE.sqlObj);
					GOR.ISE.DBCN("UPDATE Map_Mode"+GOR.iGameMode+" SET Concentrate=1 where CityID = " + sCityID);
				}
				IniData();
				GOR.MAP.ReBuildMap();
			}
		}
	}
}
