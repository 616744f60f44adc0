/*
 * Ends a month: hands each Country, Map and MapArmy table of the current game mode with its
 * _update table to SqlCopy, moves the System date on one month, and sets Action to 0 on every row
 * of the mode's MapArmy table. It then hides two panels and refreshes status, map and the player
 * panel.
 */
using UnityEngine;

public class AIComplete : MonoBehaviour
{
    public GOR GOR;
    public int iMapShowType;

    //月末結算
    public void OptDoneUpdata()
    {
        GOR.ISE.SqlCopy("Country_Mode" + GOR.iGameMode, "Country_update");
        GOR.ISE.SqlCopy("Map_Mode" + GOR.iGameMode, "Map_update");
        GOR.ISE.SqlCopy("MapArmy_Mode" + GOR.iGameMode, "MapArmy_update");

        //下個月
        GOR.ISE.DBCN("UPDATE System SET Date=date(Date,'+1 month') where ModeID =" + GOR.iGameMode);
        //軍隊重新待命
        GOR.ISE.DBCN("UPDATE MapArmy_Mode" + GOR.iGameMode + " SET Action=0");

        GOR.ui_msgPolicyInfo.SetActive(false);
        GOR.goColFullScreen.SetActive(false);
        GOR.SYS.GameStatus();
        GOR.MAP.ReBuildMap();
        GOR.MAP.ChkPlayerFreeArmy();
        GOR.IniMain.IniDataPlay();

        //觀察模式 連續執行直到停止
        if (GOR.iGameMode == 2 && GOR.Observe.ui_MsgObserve.activeSelf)
        {
            GOR.AIOperation.Operation();
        }
    }
}
