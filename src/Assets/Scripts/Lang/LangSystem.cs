/*
 * Holds the game's message and label text as public string arrays, with no methods of its own. The
 * arrays cover loading messages, titles, names and notes for five kinds of policy, army purchase,
 * movement and combat messages, city figures, and alliance messages. Other code reads entries from
 * these arrays.
 */
using UnityEngine;

public class LangSystem : MonoBehaviour {

    //讀取線程的訊息
    public string[] MsgGDP1;
    /// <summary>
    /// Paired with MsgGDP1 under the same loading-message comment.
    /// </summary>
    public string[] MsgGDP2;
    //長期法規
    public string[] PolicyLTitle;
   //軍事法規
    public string[] PolicyATitle;
    //工業法規
    public string[] PolicyITitle;
    //其他法規
    public string[] PolicyBTitle;
    //海軍法規
    public string[] PolicySTitle;
	//長期法規
    public string[] PolicyL;
    //軍事法規
    public string[] PolicyA;
    //工業法規
    public string[] PolicyI;
    //其他法規
    public string[] PolicyB;
    //海軍法規
    public string[] PolicyS;
    //長期法規
    public string[] PolicyLNote;
    //軍事法規
    public string[] PolicyANote;
    //工業法規
    public string[] PolicyINote;
    //其他法規
    public string[] PolicyBNote;
    //海軍法規
    public string[] PolicySNote;
    //兵種購買成功訊息
    public string[] ArmyBuyOK;
    //兵種購買借錢訊息
    public string[] ArmyBuyNoMoney;
    //兵種購買訊息1
    public string[] ArmyBuy1;
    //兵種購買訊息2
    public string[] ArmyBuy2;
    /// <summary>
    /// These labels share their names with the Map_Source columns that IniStart fills, such as
    /// Livelihood, Agriculture, Industry and Business.
    /// </summary>
    public string[] Popularity;
    public string[] Livelihood;
    public string[] Agriculture;
    public string[] Industry;
    public string[] Business;
    public string[] Income;
    public string[] CityAlliance;
    public string[] Number;
    public string[] Production;
    //兵種移動，此路不通提示
    public string[] ArmysMoveNo;
    //陸軍路線不通提示
    public string[] ArmysMoveNoLand;
    //海軍路線不通提示
    public string[] NavyMoveNoSea;
    //沒有路線
    public string[] ArmyMNoWay;
    //目標地離意太近
    public string[] ArmyMToClose;
    //離意太目標地遠
    public string[] ArmyMTooFar;
    //攻擊
    public string[] Attack;
    //防衛
    public string[] Garrisoned;
    //攻擊勝利,佔領目標地
    public string[] AttackCityWin;
    //總計
    public string[] Total;
    //找不到聯盟顯示
    public string[] NoAlliance;
    /// <summary>
    /// Listed beside NoAlliance; no comment of its own.
    /// </summary>
    public string[] HaveAlliance;
    //當前戰爭中，無法申請加盟。
    public string[] AllianceJoinWarring;
    //目標國拒絕加盟。
    public string[] AllianceJoinFail;
    /// <summary>
    /// Listed between the join-failure and cooldown messages; no comment of its own.
    /// </summary>
    public string[] AllianceJoinSuccess;
    //申請加盟冷卻中。
    public string[] AllianceCooling;
    //退出聯盟，將失去％的權利。
    public string[] AllianceQuit;
    //無加盟物件。
    public string[] NoMoreAlliance;
    //財政赤字，無法退出同盟。
    public string[] AllianceMoneyEd;
    //配置兵力失敗・地點
    public string[] AIOperation;
    //駐軍兵上限。
    public string[] CityArmyFull;
    //繼續佔領まちは順調
    public string[] ColonysResumeSuccess;
    //無法退出聯盟
    public string[] BanAlliance;
    //地區價值
    public string[] TakeOver;
    //都市ら
    public string[] City;
}
