/*
 * Handles a double-click on the map that chooses where a new or moving army goes. In deploy mode
 * (1), range is measured from the selected city; in army-order mode (2), it is measured from the
 * selected army. ArmyShow converts the click to map coordinates and tests the range with
 * horizontal wrap. It then places a pooled army icon as a preview and records the target in
 * fSelectXaxis/fSelectYaxis. LandCheck samples the terrain texture to decide whether the unit type
 * may stand there. ReCheck then rejects targets near an existing city or army, or shows the
 * confirm button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class EvenDblclickMove : MonoBehaviour
{

	//GOR
	public GOR GOR;
	/// <summary>
	/// Index of the pooled icon used for the current preview. LandCheck reuses it to update the
	/// icon.
	/// </summary>
	public int ipool;

	void OnGUI()
	{
		//雙點滑鼠軍隊隊駐紮點

		Event currentEvent = Event.current;
		if (currentEvent.isMouse && currentEvent.clickCount == 2)
		{
			// A previous preview icon is hidden before each new double-click is handled.
			if (GOR.goNewArmy != null)
			{
				GOR.goNewArmy.SetActive(false);
			}
			//部屬模式
			switch (GOR.iMapMode)
			{//地圖模式
				case 0: //一般模式鼠標雙擊為空
					break;
				case 1: //部屬模式選 城市為中心
					ArmyShow(GOR.vSelectCity);
					break;
				case 2: //軍隊命令模式
					//軍隊命令模式選 軍隊為中心
					ArmyShow(GOR.vSelectArmy);
					break;
				default:
					break;
			}


		}

	}
	public void ArmyShow(Vector3 vSelectObject)
	{
		//驗證雙點擊地點是否在射線(以城市或軍隊為中心的圓範圍)內
		//地圖偏移位置
		Vector3 vMapiPos = new Vector3(GOR.MAP.fMapX, GOR.MAP.fMapY, 0);

		//雙擊點
		Vector3 vClickMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		//地圖偏移點
		Vector3 vMouseDblclickPos = new Vector3(vClickMousePos.x * 100 / GOR.MAP.iScale, vClickMousePos.y * 100 / GOR.MAP.iScale, 0);
		//地圖偏移位置+地圖偏移點
		Vector3 vMousePos = vMapiPos + vMouseDblclickPos;

		// As in EvenBuild.CityOrderShow, the click is also tested one map width (16384) to the
		// left and right, so targets across the wrap edge count as in range.
		Vector3 vOutLeftPoint = new Vector3(vMousePos.x - 16384, vMousePos.y, 0);
		Vector3 vOutRightPoint = new Vector3(vMousePos.x + 16384, vMousePos.y, 0);

		//鼠標點擊-目標點距離
		float fMDistance = Vector3.Distance(vMousePos, vSelectObject) / 100;
		//左螢幕點-目標點距離
		float lfDistance = Vector3.Distance(vOutLeftPoint, vSelectObject) / 100;
		//右螢幕點-目標點距離
		float rfDistance = Vector3.Distance(vOutRightPoint, vSelectObject) / 100;
		if (fMDistance > GOR.g_fRadeRange && lfDistance > GOR.g_fRadeRange && rfDistance > GOR.g_fRadeRange)
		{//判斷 目標直線要走的距離 > 可以前往的最遠距離	
			//顯示提示視窗文字
			GOR.btn_actEditDBlclickTrue.SetActive(false);
			GOR.text_msg.text = GOR.LangSystem.ArmyMNoWay[GOR.iL];
			//開啟提示視窗
			GOR.ui_msg.SetActive(true);
			GOR.goColFullScreen.SetActive(false);
			return;
		}


		//左右方位判斷
		if (vMousePos.x < 0)
		{//屏幕左邊
			vMousePos.x = vMousePos.x + 16384;
		}
		else if (vMousePos.x > 16384)
		{//屏幕右邊
			vMousePos.x = vMousePos.x - 16384;
		}

		//找出軍隊在mapunit[]的位置   
		int iMapUnit = (int)(vMousePos.x / 2048) + (int)(vMousePos.y / 2048) * 8;//目前4個基礎底圖單位				

		for (int n = 0; n < 4; n++)
		{
			if (GOR.MAP.iMapUnit[n] == iMapUnit)
			{
				iMapUnit = n;//把iMapUnit變成陣列位置
				break;
			}
		}
		//換算XY軸 座標(Y/8=整數) 
		int iChangeY = GOR.MAP.iMapUnit[iMapUnit] / 8;
		Vector3 mapUnitCenterPoint = new Vector3(((GOR.MAP.iMapUnit[iMapUnit] - (iChangeY * 8)) * 2048) + 1024, (iChangeY * 2048) + 1024, 0);

		//城市軍隊位置-unit中心的距離
		Vector3 outCenterDistance = vMousePos - mapUnitCenterPoint;

		// The pool type is set before an index is requested. The returned index addresses all of
		// the parallel poolArmy arrays.
		GOR.POL.iSetPoolType = 1;
		ipool = GOR.POL.iGetPoolNum(GOR.POL.poolArmyIcon, GOR.pre_spriteArmy);
		//旗幟
		GOR.POL.poolArmyFlagSpriteR[ipool].sprite = GOR.img_allFlag[GOR.iPlayerCountryID];//這裡的國旗必須要轉換
																						  //兵種圖示
		GOR.POL.poolArmyDotSpriteR[ipool].color = new Color(1, 1, 1, 1);
		//兵種類型軍隊數量
		GOR.POL.poolArmyNameText[ipool].text = GOR.SYS.sGetSer(GOR.sSelectArmyServices) + GOR.iSelectArmyNum + "\n" + GOR.g_sArmyLevel[GOR.iSelectArmyLv];
		//武器圖示
		GOR.POL.poolArmyArmamentSpriteR[ipool].sprite = GOR.img_armament[GOR.iSelectArmamentID];


		GOR.goNewArmy = GOR.POL.poolArmyIcon[ipool];
		GOR.goNewArmy.transform.SetParent(GOR.MAP.go_mapUnit[iMapUnit].transform);
		GOR.goNewArmy.transform.localRotation = Quaternion.identity;
		GOR.goNewArmy.transform.localPosition = new Vector3(outCenterDistance.x / 100, outCenterDistance.y / 100, 0);
		GOR.goNewArmy.transform.localScale = new Vector3(1, 1, 1);
		GOR.goNewArmy.name = "Over";
		//紀錄新點座標
		GOR.fSelectXaxis = vMousePos.x;
		GOR.fSelectYaxis = vMousePos.y;
		GOR.btn_actEditClickTrue.SetActive(false);

		LandCheck(vMousePos);
	}
	public void LandCheck(Vector3 vArmyPos)
	{
		//陸海檢查
		int x = (int)(vArmyPos.x * 0.05);
		int y = (int)(vArmyPos.y * 0.05);
		Color pixcolor = GOR.mapTopographic.GetPixel(x, y);

		if (Mathf.Round(pixcolor.b) == 1)
		{//海洋處理

			//不能部屬陸上單位
			if (GOR.sSelectArmyServices == "Transport" ||
				GOR.sSelectArmyServices == "Fighter" ||
				GOR.sSelectArmyServices == "Warship" ||
				GOR.sSelectArmyServices == "Submarine")
			{
				if (GOR.iMapMode != 2)
				{
					// Outside order mode, a Transport switches to its sea form (armament 27, level
					// 2) and its label is rebuilt.
					if (GOR.sSelectArmyServices == "Transport")
					{
						GOR.iSelectArmamentID = 27;
						GOR.iSelectArmyLv = 2;
						GOR.POL.poolArmyArmamentSpriteR[ipool].sprite = GOR.img_armament[27];
						GOR.POL.poolArmyNameText[ipool].text = GOR.SYS.sGetSer(GOR.sSelectArmyServices) + GOR.iSelectArmyNum + "\n" + GOR.g_sArmyLevel[GOR.iSelectArmyLv];
					}
					ReCheck();

				}//軍隊模型切換--------------------------------------------------------------
				else
				{//軍隊命令模式
					//軍隊部屬到海 陸軍不能跑
					if (GOR.iSelectArmyLv == 1 && GOR.sSelectArmyServices == "Transport")
					{//如果 不能跑 但是選中軍隊的等級1電影兵                      
						//刪除了我的original軍
						if (GOR.goNewArmy != null)
						{
							GOR.goNewArmy.SetActive(false);
						}
						GOR.btn_actEditDBlclickTrue.SetActive(false);
						GOR.goColFullScreen.SetActive(false);
						//顯示提示視窗文字
						GOR.text_msg.text = GOR.LangSystem.ArmysMoveNoLand[GOR.iL];
						//開啟提示視窗
						GOR.ui_msg.SetActive(true);
					}
					else
					{
						ReCheck();
					}
				}
				return;
			}

		}

		// On land, Transport, Fighter, Army and Armor are accepted. A Transport outside order mode
		// switches to armament 26, level 1. In order mode, a level-2 Transport is refused.
		if (Mathf.Round(pixcolor.g) == 1)
		{//陸地處理

			//不能部屬海上單位
			if (GOR.sSelectArmyServices == "Transport" ||
				GOR.sSelectArmyServices == "Fighter" ||
				GOR.sSelectArmyServices == "Army" ||
				GOR.sSelectArmyServices == "Armor")
			{
				if (GOR.iMapMode != 2)
				{
					if (GOR.sSelectArmyServices == "Transport")
					{
						GOR.iSelectArmamentID = 26;
						GOR.iSelectArmyLv = 1;
						GOR.POL.poolArmyArmamentSpriteR[ipool].sprite = GOR.img_armament[26];
						GOR.POL.poolArmyNameText[ipool].text = GOR.SYS.sGetSer(GOR.sSelectArmyServices) + GOR.iSelectArmyNum + "\n" + GOR.g_sArmyLevel[GOR.iSelectArmyLv];
					}
					ReCheck();

				}//軍隊模型切換--------------------------------------------------------------
				else
				{//軍隊命令模式
					if (GOR.iSelectArmyLv == 2 && GOR.sSelectArmyServices == "Transport")
					{
						//刪除了我的original軍
						if (GOR.goNewArmy != null)
						{
							GOR.goNewArmy.SetActive(false);
						}
						GOR.btn_actEditDBlclickTrue.SetActive(false);
						GOR.goColFullScreen.SetActive(false);
						//顯示提示視窗文字
						GOR.text_msg.text = GOR.LangSystem.NavyMoveNoSea[GOR.iL];
						//開啟提示視窗
						GOR.ui_msg.SetActive(true);
					}
					else
					{
						ReCheck();
					}
				}
				return;
			}
		}

		//刪除original軍中心命令物件
		if (GOR.goNewArmy != null)
		{
			GOR.goNewArmy.SetActive(false);
		}
		GOR.btn_actEditDBlclickTrue.SetActive(false);
		GOR.goColFullScreen.SetActive(false);

		if (GOR.sSelectArmyServices == "Army" || GOR.sSelectArmyServices == "Armor")
		{
			//顯示提示視窗文字
			GOR.text_msg.text = GOR.LangSystem.ArmysMoveNoLand[GOR.iL];
		}
		else
		{
			//顯示提示視窗文字
			GOR.text_msg.text = GOR.LangSystem.NavyMoveNoSea[GOR.iL];
		}
		//開啟提示視窗
		GOR.ui_msg.SetActive(true);
	}
	public void ReCheck()
	{
		//找到目標附近的城市有無其他城市
		float fSXaxis = GOR.fSelectXaxis + 20;
		float fBXaxis = GOR.fSelectXaxis - 20;
		float fSYaxis = GOR.fSelectYaxis + 20;
		float fBYaxis = GOR.fSelectYaxis - 20;

		GOR.ISE.DBCR("SELECT x_axis FROM Map_Mode" + GOR.iGameMode + " Where " + fSXaxis.ToString(CultureInfo.InvariantCulture) + ">x_axis and x_axis>" + fBXaxis.ToString(CultureInfo.InvariantCulture) + " and " + fSYaxis.ToString(CultureInfo.InvariantCulture) + ">y_axis and y_axis>" + fBYaxis.ToString(CultureInfo.InvariantCulture) + " limit 1");
		GOR.ISE.DBCR2("SELECT x_axis FROM MapArmy_Mode" + GOR.iGameMode + " Where " + fSXaxis.ToString(CultureInfo.InvariantCulture) + ">x_axis and x_axis>" + fBXaxis.ToString(CultureInfo.InvariantCulture) + " and " + fSYaxis.ToString(CultureInfo.InvariantCulture) + ">y_axis and y_axis>" + fBYaxis.ToString(CultureInfo.InvariantCulture) + " limit 1");

		// If a city is found, dbReader2.Read() is skipped by short-circuit. Either kind of hit
		// rejects the target with ArmyMToClose.
		if (GOR.ISE.dbReader.Read() || GOR.ISE.dbReader2.Read())
		{//如果 有則顯示隊伍無法打帶目標城市附近
		 //刪除original軍
			if (GOR.goNewArmy != null)
			{
				GOR.goNewArmy.SetActive(false);
			}
			GOR.btn_actEditDBlclickTrue.SetActive(false);
			GOR.goColFullScreen.SetActive(false);
			//顯示提示視窗文字
			GOR.text_msg.text = GOR.LangSystem.ArmyMToClose[GOR.iL];
			//開啟提示視窗
			GOR.ui_msg.SetActive(true);
		}
		else
		{//如果 沒有則顯示命令按鈕
			// An empty surrounding area shows the confirm button and the full-screen blocker.
			GOR.btn_actEditDBlclickTrue.SetActive(true);
			GOR.goColFullScreen.SetActive(true);
		}
	}

}
