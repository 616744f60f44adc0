/*
 * A hidden keypad panel: ShowPassBtn toggles the keypad and digit display and clears the code, and
 * SystemClick appends each pressed digit and compares the whole string against fixed codes. Two
 * codes copy one game mode's date and its Country, Map and MapArmy tables into another mode
 * through ISE, and a third sets a PlayerPrefs flag. Each match closes the shared database
 * connection and reloads the Start scene.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CFS : MonoBehaviour
{
    public GOR GOR;

    public GameObject btnPassWord;
    public Text text_pass;


    #region ShowPassBtn****************************************************************************************
    public void ShowPassBtn()
    {
        this.btnPassWord.SetActive(!this.btnPassWord.activeSelf);
        this.text_pass.gameObject.SetActive(!this.text_pass.gameObject.activeSelf);

        // Clearing here is the only reset of the entered code, so digits keep accumulating until
        // the panel is toggled.
        this.text_pass.text = string.Empty;
    }

    #endregion

    #region SystemClick****************************************************************************************
    public void SystemClick(int i)
    {
        this.text_pass.text = this.text_pass.text + i;
        // The whole accumulated string is compared, so a code matches only with no extra digits
        // before it; e.g. in mode 0, 191403 calls ModeChangeObserve(2, 0), copying mode 0 into
        // mode 2.
        switch (this.text_pass.text)
        {
            case "191403":
                if (this.GOR.iGameMode != 2)
                {
                    ModeChangeObserve(2, this.GOR.iGameMode);
                }
                break;
            case "419103":
                if (this.GOR.iGameMode != 2)
                {
                    ModeChangeObserve(this.GOR.iGameMode, 2);
                }
                break;
            case "14150101":
                PlayerPrefs.SetInt("FColonialManage", 1);
                GOR.ISE.db.Close();
                UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
                break;
        }
    }

    private void ModeChangeObserve(int iToMode, int iFromMode)
    {
        this.GOR.goUILoading.SetActive(true);
        string sDate="";
        // Only a switch to mode 2 also resets PlayerCountryID to 0; both branches copy the source
        // mode's date into the target's System row and set PlayerAllianceCredit to 2.
        switch(iToMode)
        {
            case 2://0-1
                GOR.ISE.DBCS("SELECT strftime('%Y-%m-%d',Date) as DD FROM System where ModeID ="+iFromMode);//取得日期
                sDate = Convert.ToString(GOR.ISE.sqlObj);
                GOR.ISE.DBCN("UPDATE System SET Date=date('" + sDate + "'),PlayerAllianceCredit = 2,PlayerCountryID = 0 where ModeID =" + iToMode);
                break;
            default://1-0
                //變更日期
                GOR.ISE.DBCS("SELECT strftime('%Y-%m-%d',Date) as DD FROM System where ModeID =" + iFromMode);//取得日期
                sDate = Convert.ToString(GOR.ISE.sqlObj);
                GOR.ISE.DBCN("UPDATE System SET Date=date('" + sDate + "'),PlayerAllianceCredit = 2 where ModeID =" + iToMode);
                break;
        }

        // SqlCopy deletes every row of the target table before inserting the source rows, so the
        // target mode's previous data is replaced.
        GOR.ISE.SqlCopy("Country_Mode" + iToMode, "Country_Mode" + iFromMode);
        GOR.ISE.SqlCopy("Map_Mode" + iToMode, "Map_Mode" + iFromMode);
        GOR.ISE.SqlCopy("MapArmy_Mode" + iToMode, "MapArmy_Mode" + iFromMode);
        GOR.ISE.db.Close();
        SceneManager.LoadScene("Start");
    }
    #endregion
}
