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

        this.text_pass.text = string.Empty;
    }

    #endregion

    #region SystemClick****************************************************************************************
    public void SystemClick(int i)
    {
        this.text_pass.text = this.text_pass.text + i;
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

    private void ModeChangeObserve(int iData, int iGoTo)
    {
        this.GOR.goUILoading.SetActive(true);
        string data="";
        switch(iData)
        {
            case 2://0-1
                GOR.ISE.DBCS("SELECT strftime('%Y-%m-%d',Date) as DD FROM System where ModeID ="+iGoTo);//取得日期
                data = Convert.ToString(GOR.ISE.sqlObj);
                GOR.ISE.DBCN("UPDATE System SET Date=date('" + data + "'),PlayerAllianceCredit = 2,PlayerCountryID = 0 where ModeID =" + iData);
                break;
            default://1-0
                //變更日期
                GOR.ISE.DBCS("SELECT strftime('%Y-%m-%d',Date) as DD FROM System where ModeID =" + iGoTo);//取得日期
                data = Convert.ToString(GOR.ISE.sqlObj);
                GOR.ISE.DBCN("UPDATE System SET Date=date('" + data + "'),PlayerAllianceCredit = 2 where ModeID =" + iData);
                break;
        }

        GOR.ISE.SqlCopy("Country_Mode" + iData, "Country_Mode" + iGoTo);
        GOR.ISE.SqlCopy("Map_Mode" + iData, "Map_Mode" + iGoTo);
        GOR.ISE.SqlCopy("MapArmy_Mode" + iData, "MapArmy_Mode" + iGoTo);
        GOR.ISE.db.Close();
        SceneManager.LoadScene("Start");
    }
    #endregion
}
