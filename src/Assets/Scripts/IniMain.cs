/*
 * On scene start, sets up GOR and its database connection, the observe UI in mode 2, policy
 * counts, game status and the player's map position, then fills the player panel. IniDataPlay,
 * which AIComplete also calls after each month, reads the player's Money and Alliance to set the
 * flag, alliance flag and money text, and shows the mode's date.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IniMain : MonoBehaviour
{
    public GOR GOR;

    //主場景開始
    private void Start()
    {
        // These two calls must come first, because IniDataPlay below runs its queries through
        // GOR.ISE.
        GOR.GORInitialize();
        GOR.ISE.DBConnection();

        //觀察模式的UI
        if (GOR.iGameMode == 2)
        {
            GOR.Observe.ObserveIni();
        }

        //稅收比例
        GOR.GUIPolicy.IniCount();
        GOR.SYS.GameStatus();
        GOR.MAP.IniMapPosPlayer();
        IniDataPlay();
    }

    //玩家資料欄
    public void IniDataPlay()
    {
        GOR.ISE.DBCR("SELECT Money,Alliance FROM Country_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iPlayerCountryID);
        if (GOR.ISE.dbReader.Read())
        {
            GOR.img_playerFlag.sprite = GOR.img_allFlag[GOR.iPlayerCountryID];
            // An Alliance of 0 means none and hides the alliance flag; any other value is an index
            // into img_allianceFlag.
            int iAlliance = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Alliance"));
            if (iAlliance != 0)
            {
                GOR.img_playerAllianceFlag.sprite = GOR.img_allianceFlag[iAlliance];
                GOR.img_playerAllianceFlag.gameObject.SetActive(true);
            }
            else
            {
                GOR.img_playerAllianceFlag.gameObject.SetActive(false);
            }
            GOR.text_playerMoney.text = GOR.ISE.dbReader["Money"].ToString();
        }

        // strftime turns the Date column into the four-digit year, a spaced dot, and the two-digit
        // month.
        GOR.ISE.DBCS("SELECT strftime('%Y . %m',Date) FROM System where ModeID =" + GOR.iGameMode);
        GOR.text_playerDate.text = Convert.ToString(GOR.ISE.sqlObj);
    }
}
