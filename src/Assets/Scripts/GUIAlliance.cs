/*
 * Drives the alliance panel and the colony-restore panel, reading and writing per-mode tables
 * whose names end in GOR.iGameMode. ShowAlliance lists alliance IDs that have members and
 * ShowCAlliance lists the IDs in iCAlliance that have none; both record each slot's alliance in
 * iAlliance, which AllianceJoin reads. Joining and leaving only stage an UPDATE string on
 * GOR.GUIMsgSelect and open its prompt, so no alliance change is written here. For restoring a
 * colony, CountryList fills the dropdown, CountryListSelect turns the caption into
 * iSelectCountryID, and ColoniesRenew then recreates that country as the player's dominion and
 * refreshes map, data and list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUIAlliance : MonoBehaviour
{
	//==================================
	// GOR
	//==================================
	public GOR GOR;
	
	public GameObject goCountrySelect;
	/// <summary>
	/// Opened together with the full-screen cover by AllianceInvitation.
	/// </summary>
	public GameObject goCountryListAI;
	
	//==================================
	// Alliance
	//==================================
	public GameObject [] goAlliances;
	/// <summary>
	/// Parallel arrays indexed by display slot, not by alliance ID; the code uses five slots.
	/// </summary>
	public Text [] text_allianceName;
	public Text [] text_allianceInfo;
	public Image [] img_allianceFlag;

	public GameObject [] goCAlliances;
	public Text [] text_cAllianceName;
	public Text [] text_cAllianceInfo;
	public Image [] img_cAllianceFlag;
	
	public Dropdown dropdown_country;
	/// <summary>
	/// Maps display slot to alliance ID for AllianceJoin(a); written by both ShowAlliance and
	/// ShowCAlliance, so the panel filled last decides what slot a means.
	/// </summary>
	public int [] iAlliance;
	/// <summary>
	/// Candidate alliance IDs; ShowCAlliance reads five entries.
	/// </summary>
	public int [] iCAlliance;
	/// <summary>
	/// Zero means no country chosen, and ColoniesRenew then does nothing.
	/// </summary>
	public int iSelectCountryID;
	
	//==================================
	// BanAlliance
	//==================================
	public void BanAlliance(GameObject go)
	{
		// The player's Dominions value; only zero lets the group passed in go open, any other
		// value shows the BanAlliance message.
		GOR.ISE.DBCS("SELECT Dominions FROM Country_Mode"+GOR.iGameMode+" where CountryID="+GOR.iPlayerCountryID);
		Int16 iDominions=Convert.ToInt16(GOR.ISE.sqlObj);
		if(iDominions==0)
		{
			GOR.SYS.MainButtomMenuChildGroup(go);
		}
		else
		{
			GOR.SYS.iMsgColActive=1;
			GOR.text_msg.text=GOR.LangSystem.BanAlliance[GOR.iL];
			GOR.ui_msg.SetActive(true);	
		}
	}
	//==================================
	// Alliance
	//==================================
	public void ShowAlliance()
	{
		int ia=0;
		// All five slots are hidden first, so slots left over from an earlier call stay off when
		// fewer alliances are found.
		for(int i=ia;i<5;i++){
			goAlliances[i].SetActive(false);
		}
		// Alliance IDs 1 to 8 are tested in turn and each one with at least one member country
		// fills the next free slot; if only 2 and 5 have members, slot 0 gets 2, slot 1 gets 5,
		// and slots 2 to 4 stay hidden.
		for(int i=1;i<9;i++)
		{
			GOR.ISE.DBCR("SELECT Alliance FROM Country_Mode"+GOR.iGameMode+" where Alliance="+i+" limit 1");
			if(GOR.ISE.dbReader.Read())
			{
				// Columns are chosen by language index, so iL = 3 reads Name3 and Info3.
				GOR.ISE.DBCR("SELECT Name"+GOR.iL+",Info"+GOR.iL+" FROM Alliance where ID="+i);
				GOR.ISE.dbReader.Read();
				text_allianceName[ia].text=GOR.ISE.dbReader["Name"+GOR.iL].ToString();
				text_allianceInfo[ia].text=GOR.ISE.dbReader["Info"+GOR.iL].ToString();
				// The flag sprite array is indexed by alliance ID, while the text and object
				// arrays use the slot.
				img_allianceFlag[ia].sprite=GOR.img_allianceFlag[i];
				goAlliances[ia].SetActive(true);
				iAlliance[ia]=i;
				ia++;
			}
		}
	}
	//==================================
	// Calliance
	//==================================
	public void ShowCAlliance()
	{
		int ia=0;
		for(int i=ia;i<5;i++){
			goCAlliances[i].SetActive(false);
		}
		for(int i=0;i<5;i++)
		{
			// The test is inverted here: a candidate is shown only when no country row carries
			// that alliance ID.
			GOR.ISE.DBCR("SELECT Alliance FROM Country_Mode"+GOR.iGameMode+" where Alliance="+iCAlliance[i]+" limit 1");
			if(!GOR.ISE.dbReader.Read())
			{
				GOR.ISE.DBCR("SELECT Name"+GOR.iL+",Info"+GOR.iL+" FROM Alliance where ID="+iCAlliance[i]);
				GOR.ISE.dbReader.Read();
				text_cAllianceName[ia].text=GOR.ISE.dbReader["Name"+GOR.iL].ToString();
				text_cAllianceInfo[ia].text=GOR.ISE.dbReader["Info"+GOR.iL].ToString();
				img_cAllianceFlag[ia].sprite=GOR.img_allianceFlag[iCAlliance[i]];
				goCAlliances[ia].SetActive(true);
				// Stored in iAlliance rather than iCAlliance, so AllianceJoin(a) afterwards
				// resolves slot a against these IDs.
				iAlliance[ia]=iCAlliance[i];
				ia++;
			}
		}
	}
	//==================================
	// AllianceJoin
	//==================================
	public void AllianceJoin(int a)
	{
		GOR.ISE.DBCS("SELECT Alliance FROM Country_Mode"+GOR.iGameMode+" where CountryID="+GOR.iPlayerCountryID);
		Int16 i16Alliance=Convert.ToInt16(GOR.ISE.sqlObj);
		// Zero means the player belongs to no alliance.
		if(i16Alliance==0)
		{
			// Credit defaults to 3 when the key is missing; it is only checked here, not reduced.
			int iCredit=PlayerPrefs.GetInt("PlayerCredit",3);
			if(iCredit>0)
			{
				// No write happens here: the alliance ID, e = 2 and the UPDATE text are handed to
				// GUIMsgSelect and its prompt is shown.
				GOR.GUIMsgSelect.iAlliance=iAlliance[a];
				GOR.GUIMsgSelect.e=2;
				// The WHERE clause covers the player's row and every row whose Dominions is the
				// player's ID, so dominions join along with the player.
				GOR.GUIMsgSelect.str="UPDATE Country_Mode"+GOR.iGameMode+" SET Alliance = "+
				iAlliance[a]+" where Dominions="+GOR.iPlayerCountryID+" or CountryID = "+GOR.iPlayerCountryID;
				GOR.text_msgSelect.text=GOR.LangSystem.AllianceJoinWarring[GOR.iL];
				GOR.ui_msgSelect.SetActive(true);	
			}
			else
			{
				GOR.text_msg.text=GOR.LangSystem.AllianceJoinFail[GOR.iL];
				GOR.ui_msg.SetActive(true);	
			}
		}
		else
		{
			GOR.text_msg.text=GOR.LangSystem.HaveAlliance[GOR.iL];
			GOR.ui_msg.SetActive(true);	
		}
	}
	//==================================
	// AllianceOut
	//==================================
	public void AllianceOut()
	{
		GOR.ISE.DBCS("SELECT Alliance FROM Country_Mode"+GOR.iGameMode+" where CountryID="+GOR.iPlayerCountryID);
		Int16 i16Alliance=Convert.ToInt16(GOR.ISE.sqlObj);
		if(i16Alliance==0)
		{
			GOR.text_msg.text=GOR.LangSystem.NoAlliance[GOR.iL];
			GOR.ui_msg.SetActive(true);	
		}
		else
		{
			// Leaving stages the same clause with alliance 0, so the player's dominions leave too;
			// the prompt reuses the AllianceJoinWarring text.
			GOR.GUIMsgSelect.iAlliance=0;
			GOR.GUIMsgSelect.e=2;
			GOR.GUIMsgSelect.str="UPDATE Country_Mode"+GOR.iGameMode+" SET Alliance = 0 where Dominions="+
			GOR.iPlayerCountryID+" or CountryID = "+GOR.iPlayerCountryID;
			GOR.text_msgSelect.text=GOR.LangSystem.AllianceJoinWarring[GOR.iL];
			GOR.ui_msgSelect.SetActive(true);	
		}
	}
	//==================================
	// AllianceInvitation
	//==================================
	public void AllianceInvitation()
	{
		GOR.ISE.DBCS("SELECT Alliance FROM Country_Mode"+GOR.iGameMode+" where CountryID="+GOR.iPlayerCountryID);
		Int16 i16Alliance=Convert.ToInt16(GOR.ISE.sqlObj);
		if(i16Alliance==0)
		{
			GOR.text_msg.text=GOR.LangSystem.NoAlliance[GOR.iL];
			GOR.ui_msg.SetActive(true);	
		}else{
			GOR.goColFullScreen.SetActive(true);
			goCountryListAI.SetActive(true);
			// The list is opened only while the player is in an alliance.
			GOR.GUIListItem.ReadListContent(1);
		}
	}
	//==================================
	// CountryListSelect
	//==================================
	public void CountryListSelect()
	{
		// The country is found by its localized name equal to the dropdown caption, with single
		// quotes doubled for the SQL literal.
		GOR.ISE.DBCR("SELECT CountryID FROM Country_Source where CountryN"+GOR.iL+"= '"+dropdown_country.captionText.text.Replace("'","''")+"'");
		if(GOR.ISE.dbReader.Read())
		{
			iSelectCountryID=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
		}else{
			// No matching name resets the selection to zero.
			iSelectCountryID=0;
		}
	}
	//==================================
	// CountryList
	//==================================
	public void CountryList()
	{
		// The list is rebuilt from scratch with an empty first option selected and the selection
		// reset, so an earlier choice cannot carry over.
		dropdown_country.options.Clear();
		Dropdown.OptionData op_data = new Dropdown.OptionData();
		op_data.text = string.Empty;
		dropdown_country.options.Add(op_data);
		dropdown_country.value = 0;
		dropdown_country.captionText.text=string.Empty;
		iSelectCountryID=0;
		GOR.ISE.DBCR("SELECT CountryID,CountryN"+GOR.iL+" FROM Country_Source order by CountryN"+GOR.iL);
		while(GOR.ISE.dbReader.Read())
		{
			int iCountryID=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
			GOR.ISE.DBCS("SELECT CountryID FROM Country_Mode"+GOR.iGameMode+" where CountryID="+iCountryID);
			if(Convert.ToInt16(GOR.ISE.sqlObj)==0){  // 已存在的國家不會被選取
				// dbReader2 is used because dbReader is still stepping through the country query;
				// single values come back through sqlObj.
				GOR.ISE.DBCR2("SELECT CityID FROM Map_Source where CountryID="+iCountryID);
				while(GOR.ISE.dbReader2.Read())
				{
					int iCityID=GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("CityID"));
					GOR.ISE.DBCS("SELECT CityID FROM Map_Mode"+GOR.iGameMode+" where CityID="+iCityID+" and CountryID="+GOR.iPlayerCountryID);
					if(Convert.ToInt16(GOR.ISE.sqlObj)!=0){ // 勢力範圍沒有該城市不會被選取
						op_data = new Dropdown.OptionData();
						// The name comes from the outer reader's current country row.
						op_data.text = GOR.ISE.dbReader["CountryN"+GOR.iL].ToString();
						dropdown_country.options.Add(op_data);
						// Stops at the first held city so each country is added once.
						break;
					}
				}
			}
		}
	}
	//==================================
	// ColoniesRenew
	//==================================
	public void ColoniesRenew()
	{
		if(iSelectCountryID!=0)
		{
			// The new country inherits the player's alliance and starts from the player's five
			// armament IDs.
			GOR.ISE.DBCR("SELECT Alliance,AArmamentID,RArmamentID,FArmamentID,NArmamentID,SArmamentID FROM Country_Mode"+GOR.iGameMode+" where CountryID="+GOR.iPlayerCountryID);
			GOR.ISE.dbReader.Read();
			int iAlliance=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Alliance"));
			GOR.ArmamentID[0]=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("AArmamentID"));
			GOR.ArmamentID[1]=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("RArmamentID"));
			GOR.ArmamentID[2]=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("FArmamentID"));
			GOR.ArmamentID[3]=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("NArmamentID"));
			GOR.ArmamentID[4]=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("SArmamentID"));
			// 計算裝備ID
			for(int i=1;i<5;i++){
				int iLowPower=0;
				int iLowM=0;
				GOR.ISE.DBCR2("SELECT Power,Price,ManufacturerID FROM Armament where ID="+GOR.ArmamentID[i]);
				if(GOR.ISE.dbReader2.Read()){
					iLowPower=GOR.ISE.dbReader2.GetInt32(GOR.ISE.dbReader2.GetOrdinal("Power"));
					iLowM=GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("ManufacturerID"));
				}
				GOR.ISE.DBCR2("SELECT ID FROM Armament where "+
				" ManufacturerID="+iLowM+
				" and Services='"+GOR.sServices[i]+"'"+
				" and Power<"+iLowPower+" limit 1");
				if(GOR.ISE.dbReader2.Read()){
					GOR.ArmamentID[i]=GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("ID"));
				}
			}
			// 取出殖民國家資訊
			GOR.ISE.DBCR("SELECT * FROM Country_Source where CountryID="+iSelectCountryID);
			GOR.ISE.dbReader.Read();
			// Every localized name, CountryN0 to CountryN12, is copied with single quotes doubled
			// for the INSERT.
			string CountryN0=GOR.ISE.dbReader["CountryN0"].ToString().Replace("'","''");
			string CountryN1=GOR.ISE.dbReader["CountryN1"].ToString().Replace("'","''");
			string CountryN2=GOR.ISE.dbReader["CountryN2"].ToString().Replace("'","''");
			string CountryN3=GOR.ISE.dbReader["CountryN3"].ToString().Replace("'","''");
			string CountryN4=GOR.ISE.dbReader["CountryN4"].ToString().Replace("'","''");
			string CountryN5=GOR.ISE.dbReader["CountryN5"].ToString().Replace("'","''");
			string CountryN6=GOR.ISE.dbReader["CountryN6"].ToString().Replace("'","''");
			string CountryN7=GOR.ISE.dbReader["CountryN7"].ToString().Replace("'","''");
			string CountryN8=GOR.ISE.dbReader["CountryN8"].ToString().Replace("'","''");
			string CountryN9=GOR.ISE.dbReader["CountryN9"].ToString().Replace("'","''");
			string CountryN10=GOR.ISE.dbReader["CountryN10"].ToString().Replace("'","''");
			string CountryN11=GOR.ISE.dbReader["CountryN11"].ToString().Replace("'","''");
			string CountryN12=GOR.ISE.dbReader["CountryN12"].ToString().Replace("'","''");
			int iColorR=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorR"));
			int iColorG=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorG"));
			int iColorB=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorB"));
			// Starts with Policy 5, Money 0, LGDP 10, AGDP 20, IGDP 20 and BGDP 10; Dominions is
			// set to the player's ID, which is the value BanAlliance checks on a country's own
			// row.
			GOR.ISE.DBCN("INSERT INTO Country_Mode"+GOR.iGameMode+
			"(CountryID,CountryN0,CountryN1,CountryN2,CountryN3,CountryN4,CountryN5,CountryN6,CountryN7,CountryN8,CountryN9,CountryN10,CountryN11,CountryN12,"+
			"Policy,Money,LGDP,AGDP,IGDP,BGDP,AArmamentID,RArmamentID,FArmamentID,NArmamentID,SArmamentID,ColorR,ColorG,ColorB,Alliance,Dominions"+
			")"+
			" VALUES"+" ("+
			iSelectCountryID+",'"+
			CountryN0+"','"+
			CountryN1+"','"+
			CountryN2+"','"+
			CountryN3+"','"+
			CountryN4+"','"+
			CountryN5+"','"+
			CountryN6+"','"+
			CountryN7+"','"+
			CountryN8+"','"+
			CountryN9+"','"+
			CountryN10+"','"+
			CountryN11+"','"+
			CountryN12+"'"+
			",5,0,10,20,20,10,"+
			GOR.ArmamentID[0]+","+
			GOR.ArmamentID[1]+","+
			GOR.ArmamentID[2]+","+
			GOR.ArmamentID[3]+","+
			GOR.ArmamentID[4]+","+
			iColorR+","+iColorG+","+iColorB+","+iAlliance+","+GOR.iPlayerCountryID+")");
			// 復原城市
			GOR.ISE.DBCR2("SELECT CityID FROM Map_Source where CountryID="+iSelectCountryID);
			// Only the colony's source cities the player now holds change owner; each one gets
			// Capital 0, Recruit 1 and Concentrate 0.
			while(GOR.ISE.dbReader2.Read())
			{
				Int16 iCityID=GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("CityID"));
				GOR.ISE.DBCS("SELECT CityID FROM Map_Mode"+GOR.iGameMode+" where CityID="+iCityID+" and CountryID="+GOR.iPlayerCountryID);
				if(Convert.ToInt16(GOR.ISE.sqlObj)!=0){ // 勢力範圍有該城市
					GOR.ISE.DBCN("UPDATE Map_Mode"+GOR.iGameMode+" SET "+
					"CountryID = "+iSelectCountryID+
					",Capital=0"+
					",Recruit=1"+
					",Concentrate=0"+
					" where CityID="+iCityID);
				}
			}
			// The map and play data are rebuilt after the writes, and CountryList runs again so
			// the restored country, which now has a mode row, drops out of the dropdown and the
			// selection returns to zero.
			GOR.MAP.ReBuildMap();
			GOR.IniMain.IniDataPlay();
			CountryList();
			GOR.SYS.iMsgColActive=1;
			GOR.text_msg.text=GOR.LangSystem.ColonysResumeSuccess[GOR.iL];
			GOR.ui_msg.SetActive(true);
		}
	}
}
