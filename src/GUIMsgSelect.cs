/*
 * Runs the action behind the OK button of a confirmation message. ButtonTrue dispatches on e, so
 * the caller must first set e and, for cases 1 and 2, str (an SQL statement run as given) plus
 * iBuyServices or iAlliance. Case 1 runs the purchase and refreshes the armament view. Case 2
 * applies an alliance change. Case 3 resets the event animation type and shows the loading slider.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUIMsgSelect : MonoBehaviour
{
    public GOR GOR;
	public GUIArmament GUIArmament;
	
	public int e; //E=GUI Event(1.執行購買軍備)
	public string str;
	
	public int iBuyServices;
	public int iAlliance;
	
	public void ButtonTrue()
	{
		switch(e)
		{
			case 1:
				BuyArmysUpdate(iBuyServices);
				break;
			case 2:
				AllianceJoinUpdate(iAlliance);
				break;
			case 3:
				GOR.EvenPublicAnim.iType=0;
				GOR.LoadingSlider.SetActive(true);
				break;
		}
	}

	public void BuyArmysUpdate(int iBuyServices)
	{
        GOR.ISE.DBCN(str);

		GOR.text_msg.text=GOR.LangSystem.ArmyBuyOK[GOR.iL];
		GOR.ui_msg.SetActive(true);
        GOR.goColFullScreen.SetActive(true);

        GOR.IniMain.IniDataPlay();
        GUIArmament.IniData();
        GUIArmament.SelectArmamaentData(GUIArmament.iSID);
	}
	
	public void AllianceJoinUpdate(int iAlliance)
	{
        GOR.ISE.DBCN(str);

        GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Alliance=" + iAlliance + " where CountryID =" + GOR.iPlayerCountryID);

        // Countries whose Dominions is the player's country get the same Alliance value.
        GOR.ISE.DBCR("SELECT CountryID FROM Country_Mode" + GOR.iGameMode + " where Dominions = " + GOR.iPlayerCountryID);
		while (GOR.ISE.dbReader.Read())
		{
			int iCountryID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
            GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Alliance=" + iAlliance + " where CountryID =" + iCountryID);
        }

		// Credit defaults to 3 when unset. Quitting (iAlliance 0) lowers it by one, e.g. 3 to 2;
		// joining leaves it unchanged.
		int iCredit=PlayerPrefs.GetInt("PlayerCredit", 3);
		if(iAlliance==0)
        {
			GOR.img_playerAllianceFlag.gameObject.SetActive(false);
			GOR.text_msg.text=GOR.LangSystem.AllianceQuit[GOR.iL];
			PlayerPrefs.SetInt("PlayerCredit", iCredit-1);
		}
		else
        {
			GOR.img_playerAllianceFlag.gameObject.SetActive(true);
			GOR.text_msg.text=GOR.LangSystem.AllianceJoinSuccess[GOR.iL];
			GOR.img_playerAllianceFlag.sprite=GOR.img_allianceFlag[iAlliance];
		}
        GOR.ui_msg.SetActive(true);
        GOR.goColFullScreen.SetActive(true);
	}

}
