/*
 * Handles scene changes and quitting, simple UI show and hide actions meant for button events, and
 * end-of-game detection. Before loading another scene or quitting, it may close the database held
 * by GOR.ISE. GameStatus queries the Country_Mode table for the current mode, then records win or
 * loss in iGameStatus and shows the matching panel. Two flags let a click on the full-screen
 * overlay either close it or be consumed once. IniRangeRader sizes the range marker for a service
 * type.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SYS : MonoBehaviour
{

    public GOR GOR;
    public int iGameStatus;
    public int iMsgColActive;
    public int iColActive;
    public GameObject ui_loading;
    public GameObject[] ui_mainButtomMenuGroup;
    public GameObject[] ui_mainButtomMenuChildGroup;

    /// <summary>
    /// The database is closed only when s is 1. The loading panel is enabled before the synchronous
    /// LoadScene call.
    /// </summary>
    public void LoadMenu(int s)
    {
        ui_loading.SetActive(true);
        if (s == 1)
        {
            GOR.ISE.db.Close();
        }
        
        SceneManager.LoadScene("Start"); //载入指定
    }

    /// <summary>
    /// The database is closed on every call before the Main scene is loaded.
    /// </summary>
    public void LoadMain()
    {
        ui_loading.SetActive(true);
        GOR.ISE.db.Close();
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Application.Quit has no effect in the editor.
    /// </summary>
    public void GameQuit(int s )
    {
        if(s==1)
        {
            GOR.ISE.db.Close();
        }
        
        Application.Quit();
    }

    public void GSetTrue(GameObject GO)
    {
        GO.SetActive(true);
    }
    public void GSetFalse(GameObject GO)
    {
        GO.SetActive(false);
    }

    /// <summary>
    /// This toggles from activeSelf, so an object hidden only by an inactive parent still flips its
    /// own flag.
    /// </summary>
    public void GSetActive(GameObject GO)
    {
        GO.SetActive(!GO.activeSelf);
    }

    /// <summary>
    /// Only direct children are hidden, and GO itself stays active.
    /// </summary>
    public void GSetFalseALL(GameObject GO)
    {
        for (int i=0;i<GO.transform.childCount;i++)
        {
            GameObject childGO = GO.transform.GetChild(i).gameObject;
            childGO.SetActive(false);
        }
    }

    /// <summary>
    /// GO is activated after the loop, so it ends up visible even when it belongs to the group just
    /// hidden.
    /// </summary>
    public void MainButtomMenuGroup(GameObject GO)
    {
        for (int i = 0; i < ui_mainButtomMenuGroup.Length; i++)
        {
            ui_mainButtomMenuGroup[i].SetActive(false);
        }
        GO.SetActive(true);
    }

    public void MainButtomMenuChildGroup(GameObject GO)
    {
        for (int i = 0; i < ui_mainButtomMenuChildGroup.Length; i++)
        {
            ui_mainButtomMenuChildGroup[i].SetActive(false);
        }
        GO.SetActive(true);
    }

    //GameStatus
    public void GameStatus()
    {
        if (GOR.iGameMode == 2)
        {
            iGameStatus = 0;

            //检查玩家是否存在满足胜利条件、失败条件
            GOR.ISE.DBCR("SELECT CountryID,Alliance,Dominions FROM Country_Mode" + GOR.iGameMode + " limit 1");
            GOR.ISE.dbReader.Read();
            int iPlayerID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
            int iAlliance = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Alliance"));
            int iDominions = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Dominions"));
            //Dominions != PlayerID and CountryID != PlayerID
            GOR.ISE.DBCR("SELECT CountryID FROM Country_Mode" + GOR.iGameMode + " Where CountryID!=" + iPlayerID + " and CountryID!=" + iDominions + " and Dominions!=" + iPlayerID + "  limit 1");
            if (!GOR.ISE.dbReader.Read())
            {
                iGameStatus = 2;
            }
            else if (iAlliance != 0)
            {
                //查看是否存在同一个同盟，存在的话不显示胜利游戏
                GOR.ISE.DBCR("SELECT Alliance FROM Country_Mode" + GOR.iGameMode + " Where Alliance!=" + iAlliance + " limit 1");
                if (!GOR.ISE.dbReader.Read())
                {
                    iGameStatus = 2;
                }
            }
        }
        else
        {
            iGameStatus = 0;

            //检查玩家是否存在满足胜利条件、失败条件
            GOR.ISE.DBCR("SELECT Alliance,Dominions FROM Country_Mode" + GOR.iGameMode + " Where CountryID=" + GOR.iPlayerCountryID);

            // A player country missing from the table counts as a loss.
            if (!GOR.ISE.dbReader.Read())
            {
                iGameStatus = 1;
            }
            else
            {
                //玩家控制的国家自主国、支配地
                int iAlliance = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Alliance"));
                int iDominions = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Dominions"));

                //Dominions != PlayerID and CountryID != PlayerID
                GOR.ISE.DBCR("SELECT CountryID FROM Country_Mode" + GOR.iGameMode + " Where CountryID!=" + GOR.iPlayerCountryID + " and CountryID!=" + iDominions + " and Dominions!=" + GOR.iPlayerCountryID + "  limit 1");
                if (!GOR.ISE.dbReader.Read())
                {
                    iGameStatus = 2;
                }
                else if (iAlliance != 0)
                {
                    //查看是否存在同一个同盟，存在的话不显示胜利游戏
                    GOR.ISE.DBCR("SELECT Alliance FROM Country_Mode" + GOR.iGameMode + " Where Alliance!=" + iAlliance + " limit 1");
                    if (!GOR.ISE.dbReader.Read())
                    {
                        iGameStatus = 2;
                    }
                }
            }
        }

        switch (iGameStatus)
        {
            // On a loss the saved and in-memory player country are both cleared to 0. Both
            // outcomes raise the full-screen overlay with their panel.
            case 1:
                PlayerPrefs.SetInt("PlayerCountryID", 0);
                GOR.iPlayerCountryID = 0;
                GOR.ui_gameOver.SetActive(true);
                GOR.goColFullScreen.SetActive(true);
                break;
            case 2:
                GOR.ui_gameWin.SetActive(true);
                GOR.goColFullScreen.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Any nonzero argument sets the flag to 1.
    /// </summary>
    public void FullColSet(int x)
    {
        if(x==0)
        {
            iMsgColActive = 0;
        }
        else 
        {
            iMsgColActive = 1;
        }
    }

    /// <summary>
    /// When the flag is 0 the overlay is hidden. Otherwise the flag is cleared and the overlay
    /// stays, so one click is absorbed.
    /// </summary>
    public void MsgBtnFullColActive()
    {
        if(iMsgColActive==0)
        {
            GOR.goColFullScreen.SetActive(false);
        }
        else
        {
            iMsgColActive = 0;
        }
        
    }

    /// <summary>
    /// This uses the same one-click-absorbing logic as MsgBtnFullColActive, but reads the separate
    /// iColActive flag.
    /// </summary>
    public void BtnFullColActive()
    {
        if (iColActive == 0)
        {
            GOR.goColFullScreen.SetActive(false);
        }
        else
        {
            iColActive = 0;
        }
    }

    /// <summary>
    /// The match is case-sensitive. An unknown service name returns an empty string.
    /// </summary>
    public string sGetSer(string s)
    {
        string sGetSer=string.Empty;
        switch (s)
        {
            case "Army":
                sGetSer = "A";
                break;
            case "Armor":
                sGetSer = "R";
                break;
            case "Fighter":
                sGetSer = "F";
                break;
            case "Warship":
                sGetSer = "N";
                break;
            case "Submarine":
                sGetSer = "S";
                break;
            case "Transport":
                sGetSer = "T";
                break;
        }
        return sGetSer;
    }

    /// <summary>
    /// The marker scale and g_fRadeRange are kept proportional. Army and Armor give 2.04 × 0.5 =
    /// 1.02, Fighter and Transport give 3.06, and any other service gives 2.04.
    /// </summary>
    public void IniRangeRader(string s)
    {
        float fBaseRange = 2.04f;
        float fArmyRange = 0.5f;
        float fFighterRange= 1.5f;
        float fTransportRange = 1.5f;

        if (s == "Army" || s == "Armor")
        {
            GOR.sp_rangeRader.transform.localScale = new Vector3(fArmyRange, fArmyRange, 1);
            GOR.g_fRadeRange = fBaseRange * fArmyRange;
        }
        else if (s == "Fighter")
        {
            GOR.sp_rangeRader.transform.localScale = new Vector3(fFighterRange, fFighterRange, 1);
            GOR.g_fRadeRange = fBaseRange * fFighterRange;
        }
        else if (s == "Transport")
        {
            GOR.sp_rangeRader.transform.localScale = new Vector3(fTransportRange, fTransportRange, 1);
            GOR.g_fRadeRange = fBaseRange * fTransportRange;
        }
        else 
        {
            GOR.sp_rangeRader.transform.localScale= new Vector3(1, 1,1);
            GOR.g_fRadeRange = fBaseRange;
        }
    }


}
