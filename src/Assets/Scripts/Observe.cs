/*
 * Switches the HUD into observer mode and saves the observer's map position for game mode 2 in the
 * System table, which MAP.IniMapPosPlayer reads back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class Observe : MonoBehaviour {
    public GOR GOR;

    public GameObject ui_flag;
    public GameObject ui_flagAlliance;
    public GameObject ui_textMoney;
    public GameObject ui_textCountry;
    public GameObject ui_btnHeadquarters;
    public Image img_btnGlobalMap;
    public GameObject ui_btnMapCi;
    public GameObject[] ui_btnBottomMenu;

    public GameObject[] ui_GlobalMap;
    public GameObject ui_Menu;
    public GameObject ui_btnBottomOBSStop;
    public GameObject ui_MsgObserve;
    public GameObject ui_GlobalMapFlag;
    public Text text_OBSPclicy;
    public Text text_OBSDate;

    #region 觀察模式時的UI改變
    public void ObserveIni()
    {
        ui_flag.SetActive(false);
        ui_flagAlliance.SetActive(false);
        ui_textMoney.SetActive(false);
        ui_btnHeadquarters.SetActive(false);
        ui_btnMapCi.SetActive(false);
        // Hides only the first four bottom-menu buttons, so the array must hold at least four
        // entries.
        for (int i = 0; i < 4; i++) { ui_btnBottomMenu[i].SetActive(false); }
        ui_textCountry.SetActive(true);
    }
    #endregion

    #region 記憶觀察模式下，地圖坐標
    public void ObserveUIData()
    {
        if (GOR.iGameMode == 2)
        {
            // InvariantCulture writes a '.' decimal point whatever the locale, which keeps the
            // numbers in the SQL valid.
            GOR.ISE.DBCN("UPDATE System SET x_axis =  " + GOR.MAP.fMapX.ToString(CultureInfo.InvariantCulture) + ",y_axis= " + GOR.MAP.fMapY.ToString(CultureInfo.InvariantCulture) + " where ModeID = 2");
        }
    }
    #endregion
}
