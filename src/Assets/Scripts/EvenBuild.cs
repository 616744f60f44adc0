/*
 * Shows a clicked map city's details or prepares an army order against it, depending on the
 * current map mode. OnMouseUp reads the city ID from the parent object's name and stores it in
 * GOR. In mode 0 it calls CityInfoShow, which fills the city panel from the Map_Mode and
 * Country_Mode tables. In mode 2 it calls CityOrderShow, which checks whether the selected army
 * can reach the city and sets the order type. All results are left in shared GOR fields, such as
 * the selected city and country, troop counts, armament IDs and target power, for other scripts to
 * read.
 */
using UnityEngine;

public class EvenBuild : MonoBehaviour
{

	//GOR
	public GOR GOR;

	public void OnMouseUp()
	{
		// The parent object's name is the city ID; an object named "NewCity" is ignored. Any other
		// name must be numeric, or Convert.ToInt16 throws a FormatException.
		string sCityID = transform.parent.name;
		if (sCityID != "NewCity")
		{
			GOR = GameObject.FindWithTag("GameSCR").GetComponent<GOR>();
			GameObject.FindWithTag("Aud_Click").GetComponent<AudioSource>().Play();
			GOR.SYS.MainButtomMenuChildGroup(GOR.goNull);
			// Mode 0 opens the info panel, mode 1 does nothing on a single click, mode 2 opens an
			// order for the selected army, and any other mode only records the city ID.
			switch (GOR.iMapMode)
			{
				case 0:
					GOR.iSelectCityID = System.Convert.ToInt16(sCityID);
					CityInfoShow();
					break;
				case 1: //部署模式鼠標列為空
					break;
				case 2:
					GOR.iSelectCityID = System.Convert.ToInt16(sCityID);
					CityOrderShow();
					break;
				default:
					GOR.iSelectCityID = System.Convert.ToInt16(sCityID);
					break;
			}
		}
	}
	public void CityInfoShow()
	{
		//聯盟圖示歸零
		GOR.GUIMapBuild.img_allianceFlag.color = new Color(0, 0, 0, 0);
		//聯盟名稱歸零
		GOR.GUIMapBuild.text_allaince.text = string.Empty;
		//顯示面板全螢幕阻擋物件
		GOR.goColFullScreen.SetActive(true);
		//城市信息視窗 -------------------------------------------------------------------------------------------
		GOR.ISE.DBCR("SELECT * FROM Map_Mode" + GOR.iGameMode + " where CityID =" + transform.parent.name);
		// If the city has no row, the alliance fields stay cleared and the method skips to
		// ShowArmament and opens the panel.
		if (GOR.ISE.dbReader.Read())
		{
			//-------------------
			GOR.iSelectCountryID = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("CountryID"));
			//國旗圖示
			GOR.GUIMapBuild.img_cityFlag.sprite = GOR.img_allFlag[GOR.iSelectCountryID];
			//城市名稱
			GOR.GUIMapBuild.text_cityName.text = GOR.ISE.dbReader["CityName" + GOR.iL].ToString();
			//生活資料
			//text_cityLivelihood
			int Livelihood = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Livelihood"));
			GOR.GUIMapBuild.text_cityLivelihood.text = GOR.LangSystem.Livelihood[GOR.iL] + Livelihood;
			// Each city statistic is scaled against 1000 for its slider, so a Livelihood of 450
			// gives 0.45.
			GOR.GUIMapBuild.slider_cityData[0].value = Livelihood / 1000f;
			//農漁資料
			//Agriculture
			int Agriculture = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Agriculture"));
			GOR.GUIMapBuild.ia = Agriculture;
			GOR.GUIMapBuild.text_cityAgriculture.text = GOR.LangSystem.Agriculture[GOR.iL] + Agriculture;
			GOR.GUIMapBuild.slider_cityData[1].value = Agriculture / 1000f;
			//工商資料
			//Industry
			int Industry = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Industry"));
			GOR.GUIMapBuild.ii = Industry;
			GOR.GUIMapBuild.text_cityIndustry.text = GOR.LangSystem.Industry[GOR.iL] + Industry;
			GOR.GUIMapBuild.slider_cityData[2].value = Industry / 1000f;
			//商業資料
			//Business
			int Business = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Business"));
			//text_cityBusiness
			GOR.GUIMapBuild.text_cityBusiness.text = GOR.LangSystem.Business[GOR.iL] + Business;
			GOR.GUIMapBuild.slider_cityData[3].value = Business / 1000f;


			//控制台區塊設置---------------------------------------------------------------------------------
			//徵兵狀態
			//收入狀態	
			int Recruit = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Recruit"));
			//聯盟狀態
			int Alliance = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Alliance"));
			// Dominions holds the selected country's overlord country ID, or 0 when there is none.
			// A null query result also converts to 0.
			GOR.ISE.DBCS("SELECT Dominions FROM Country_Mode" + GOR.iGameMode + " where CountryID =" + GOR.iSelectCountryID);
			int Dominions = System.Convert.ToInt16(GOR.ISE.sqlObj);
			// Alliance membership takes precedence over dominion. An alliance ID indexes
			// img_allianceFlag, while a dominion ID is a country ID and indexes img_allFlag.
			if (Alliance != 0)
			{
				//在聯盟內---------------------------------				
				//聯盟圖示設為實色
				GOR.GUIMapBuild.img_allianceFlag.color = new Color(1, 1, 1, 1);
				GOR.GUIMapBuild.img_allianceFlag.sprite = GOR.img_allianceFlag[Alliance];
				GOR.ISE.DBCS("SELECT Name" + GOR.iL + " FROM Alliance where ID =" + Alliance);
				GOR.GUIMapBuild.text_allaince.text = System.Convert.ToString(GOR.ISE.sqlObj);

			}
			else if (Dominions != 0)
			{
				//有屬國---------------------------------
				//聯盟圖示設為實色
				GOR.GUIMapBuild.img_allianceFlag.color = new Color(1, 1, 1, 1);
				GOR.GUIMapBuild.img_allianceFlag.sprite = GOR.img_allFlag[Dominions];
				GOR.ISE.DBCS("SELECT CountryN" + GOR.iL + " FROM Country_Mode" + GOR.iGameMode + " where CountryID =" + Dominions);
				GOR.GUIMapBuild.text_allaince.text = System.Convert.ToString(GOR.ISE.sqlObj);
			}
			//--自己的城市------------------
			if (GOR.iSelectCountryID == GOR.iPlayerCountryID)
			{//城市收入設置
				// For a player city that is not recruiting, income is Business × 20 ×
				// iPlayerRRatio%. For example, 300 × 20 × 50 × 0.01 gives 3000. A recruiting city
				// shows income 0.
				if (Recruit == 0)
				{
					GOR.GUIMapBuild.text_cityIncome.text = GOR.LangSystem.Income[GOR.iL] + "+" + (Business * 20 * GOR.GUIPolicy.iPlayerRRatio * 0.01);
					GOR.GUIMapBuild.toggle_cityRecruit.isOn = false;
				}
				else
				{
					GOR.GUIMapBuild.text_cityIncome.text = GOR.LangSystem.Income[GOR.iL] + 0;
					GOR.GUIMapBuild.toggle_cityRecruit.isOn = true;
				}
				// A player city shows the recruit toggle and order slots 1 and 2. A foreign city
				// shows only slot 0.
				GOR.GUIMapBuild.ui_cityRecruit.SetActive(true);
				GOR.GUIMapBuild.ui_cityOrder[0].SetActive(false);
				GOR.GUIMapBuild.ui_cityOrder[1].SetActive(true);
				GOR.GUIMapBuild.ui_cityOrder[2].SetActive(true);

			}//--別人的城市---------------
			else
			{
				//設置城市收入
				GOR.GUIMapBuild.text_cityIncome.text = GOR.LangSystem.Income[GOR.iL] + "+" + (Business * 20 * 0.3);
				GOR.GUIMapBuild.ui_cityRecruit.SetActive(false);
				GOR.GUIMapBuild.ui_cityOrder[0].SetActive(true);
				GOR.GUIMapBuild.ui_cityOrder[1].SetActive(false);
				GOR.GUIMapBuild.ui_cityOrder[2].SetActive(false);
			}

			//判斷陸地海域--------------------------------
			GOR.iCityArmysNum[0] = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Army"));
			GOR.iCityArmysNum[1] = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Armor"));
			GOR.iCityArmysNum[2] = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Fighter"));
			GOR.iCityArmysNum[3] = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Warship"));
			GOR.iCityArmysNum[4] = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Submarine"));
			GOR.iSelectArmyCityID = System.Convert.ToInt16(transform.parent.name);
			//陸海類型logo
			string Place = GOR.ISE.dbReader["Place"].ToString();
			// The port logo is hidden only when Place is "1" and the city has no warships and no
			// submarines.
			if (Place == "1" && GOR.iCityArmysNum[3] == 0 && GOR.iCityArmysNum[4] == 0)
			{
				GOR.GUIMapBuild.goLogoPort.SetActive(false);
			}
			else
			{
				GOR.GUIMapBuild.goLogoPort.SetActive(true);
			}
			//城市類型
			GOR.ISE.DBCS("SELECT L" + GOR.iL + " FROM TraText where Name = 'Place" + Place + "'");
			GOR.GUIMapBuild.text_cityType.text = System.Convert.ToString(GOR.ISE.sqlObj);

			//事實本国
			GOR.ISE.DBCS("SELECT L" + GOR.iL + " FROM TraText where Name = 'CityType" + GOR.ISE.dbReader["Type"].ToString() + "'");
			GOR.GUIMapBuild.text_cityType.text = GOR.GUIMapBuild.text_cityType.text + " " + System.Convert.ToString(GOR.ISE.sqlObj);

			// These coordinates must be read now, because the query below reuses dbReader for the
			// country row. EvenDblclickMove uses vSelectCity as the range center in deploy mode.
			float selectCityX = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
			float selectCityY = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
			GOR.vSelectCity = new Vector3(selectCityX, selectCityY, 0);

			//主權宣言
			GOR.ISE.DBCR("SELECT CountryN" + GOR.iL + ",AArmamentID,RArmamentID,FArmamentID,NArmamentID,SArmamentID FROM Country_Mode" + GOR.iGameMode + " where CountryID =" + GOR.iSelectCountryID);
			if (GOR.ISE.dbReader.Read())
			{
				GOR.GUIMapBuild.text_cityType.text = GOR.GUIMapBuild.text_cityType.text + " " + GOR.ISE.dbReader["CountryN" + GOR.iL].ToString();


				// Each of the country's five armament IDs is looked up in the Armament table and
				// stored in slot 0–4.
				GOR.ISE.DBCS("SELECT ID FROM Armament where ID = " + GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("AArmamentID")));
				GOR.iSelectCityArmyID[0] = System.Convert.ToInt16(GOR.ISE.sqlObj);

				GOR.ISE.DBCS("SELECT ID FROM Armament where ID = " + GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("RArmamentID")));
				GOR.iSelectCityArmyID[1] = System.Convert.ToInt16(GOR.ISE.sqlObj);

				GOR.ISE.DBCS("SELECT ID FROM Armament where ID = " + GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("FArmamentID")));
				GOR.iSelectCityArmyID[2] = System.Convert.ToInt16(GOR.ISE.sqlObj);

				GOR.ISE.DBCS("SELECT ID FROM Armament where ID = " + GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("NArmamentID")));
				GOR.iSelectCityArmyID[3] = System.Convert.ToInt16(GOR.ISE.sqlObj);

				GOR.ISE.DBCS("SELECT ID FROM Armament where ID = " + GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("SArmamentID")));
				GOR.iSelectCityArmyID[4] = System.Convert.ToInt16(GOR.ISE.sqlObj);


				//-------------------

			}


		}


		// ShowArmament runs and the panel opens even when no city row was found.
		GOR.GUIMapBuild.ShowArmament();
		//秀出城市訊息視窗
		GOR.GUIMapBuild.ui_cityInfo.SetActive(true);

	}

	public void CityOrderShow()
	{
		//尋找選取城市是否在範圍內
		GOR.ISE.DBCR("SELECT * FROM Map_Mode" + GOR.iGameMode + " where CityID =" + GOR.iSelectCityID);
		GOR.ISE.dbReader.Read();
		float selectCityX = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
		float selectCityY = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
		GOR.vSelectCity = new Vector3(selectCityX, selectCityY, 0);

		//邊界檢查準備
		Vector3 vOutLeftPoint = new Vector3(selectCityX - 16384, selectCityY, 0);
		Vector3 vOutRightPoint = new Vector3(selectCityX + 16384, selectCityY, 0);
		//左邊界點距離
		float fDistance = Vector3.Distance(GOR.vSelectCity, GOR.vSelectArmy) / 100;
		float lfDistance = Vector3.Distance(vOutLeftPoint, GOR.vSelectArmy) / 100;
		float rfDistance = Vector3.Distance(vOutRightPoint, GOR.vSelectArmy) / 100;

		// Distances are divided by 100 before they are compared with g_fRadeRange. The order is
		// refused only if all three distances exceed the range.
		if (fDistance > GOR.g_fRadeRange && lfDistance > GOR.g_fRadeRange && rfDistance > GOR.g_fRadeRange)
		{//判斷 軍隊直線要走的距離 > 軍隊總共可移動的距離	
		 //顯示提示視窗文字
			GOR.btn_actEditDBlclickTrue.SetActive(false);
			GOR.text_msg.text = GOR.LangSystem.ArmyMNoWay[GOR.iL];
			//開啟提示視窗
			GOR.ui_msg.SetActive(true);
		}
		else
		{
			//確認玩家國家ID
			GOR.iSelectCityID = System.Convert.ToInt16(transform.parent.name);
			// Finds the owner of the target city, then reads the alliance and overlord of both the
			// player's country and the target's country.
			GOR.ISE.DBCS("SELECT CountryID FROM Map_Mode" + GOR.iGameMode + " where CityID =" + GOR.iSelectCityID);
			GOR.iSelectCountryID = System.Convert.ToInt16(GOR.ISE.sqlObj);

			//取得玩家國家聯盟ID
			GOR.ISE.DBCR2("SELECT Alliance,Dominions FROM Country_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iPlayerCountryID);
			GOR.ISE.dbReader2.Read();
			int iPlayerAlliance = GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("Alliance"));
			int iPlayerDominions = GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("Dominions"));

			//取得聯盟
			GOR.ISE.DBCR2("SELECT Alliance,Dominions FROM Country_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iSelectCountryID);
			GOR.ISE.dbReader2.Read();
			int iSelectAlliance = GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("Alliance"));
			int iSelectDominions = GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("Dominions"));

			// Targeting one of the player's own cities sets action type 1 (garrison).
			if (GOR.iSelectCountryID == GOR.iPlayerCountryID)
			{
				GOR.btn_actEditClickTrue.SetActive(true);
				GOR.goColFullScreen.SetActive(true);
				GOR.text_actEditClickTrue.text = GOR.LangSystem.Garrisoned[GOR.iL];
				GOR.iArmyActType = 1;
				//駐屯城市
			}
			else if ((iPlayerAlliance == 0 || iPlayerAlliance != iSelectAlliance) &&
				iPlayerDominions != GOR.iSelectCountryID && iSelectDominions != GOR.iPlayerCountryID
				)
			{
				GOR.btn_actEditClickTrue.SetActive(true);
				GOR.goColFullScreen.SetActive(true);
				GOR.text_actEditClickTrue.text = GOR.LangSystem.Attack[GOR.iL];
				GOR.iArmyActType = 2;
				//准備攻城
				GOR.iCityArmysNum[0] = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Army"));
				GOR.iCityArmysNum[1] = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Armor"));
				GOR.iCityArmysNum[2] = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Fighter"));
				GOR.iCityArmysNum[3] = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Warship"));
				GOR.iCityArmysNum[4] = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Submarine"));
				//--處理遭攻擊方虛擬軍隊-------------------得到虛擬資料-----------------------------  
				GOR.ISE.DBCR("SELECT AArmamentID,RArmamentID,FArmamentID,NArmamentID,SArmamentID FROM Country_Mode" + GOR.iGameMode + " where CountryID = " + GOR.iSelectCountryID);
				if (GOR.ISE.dbReader.Read())
				{
					//得到威力資料
					GOR.ISE.DBCS("SELECT Power FROM Armament where ID = " + GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("AArmamentID")));
					long PowerA = System.Convert.ToInt64(GOR.ISE.sqlObj);
					GOR.ISE.DBCS("SELECT Power FROM Armament where ID = " + GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("RArmamentID")));
					long PowerR = System.Convert.ToInt64(GOR.ISE.sqlObj);
					GOR.ISE.DBCS("SELECT Power FROM Armament where ID = " + GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("FArmamentID")));
					long PowerF = System.Convert.ToInt64(GOR.ISE.sqlObj);
					GOR.ISE.DBCS("SELECT Power FROM Armament where ID = " + GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("NArmamentID")));
					long PowerN = System.Convert.ToInt64(GOR.ISE.sqlObj);
					GOR.ISE.DBCS("SELECT Power FROM Armament where ID = " + GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("SArmamentID")));
					long PowerS = System.Convert.ToInt64(GOR.ISE.sqlObj);

					// Defender power is the sum of troop count × armament Power over the five unit
					// types, calculated in long. For example, 10 Army at 50 plus 2 Warships at 300
					// gives 1100.
					GOR.iBeSelectArmyPower =
					GOR.iCityArmysNum[0] * PowerA +
					GOR.iCityArmysNum[1] * PowerR +
					GOR.iCityArmysNum[2] * PowerF +
					GOR.iCityArmysNum[3] * PowerN +
					GOR.iCityArmysNum[4] * PowerS;
				}//-----------------------------------------------------------------------------------


				// Child 0's TextMesh and child 1's SpriteRenderer of the target city object are
				// stored on GOR.
				GOR.textBeSelectArmyLoass = transform.parent.GetChild(0).GetComponent<TextMesh>();
				GOR.imageBeSelectCityFlag = transform.parent.GetChild(1).GetComponent<SpriteRenderer>();


			}


		}


	}



}
