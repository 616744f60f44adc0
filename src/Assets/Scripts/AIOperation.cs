/*
 * Runs one turn of numeric game updates, but only when the game status allows it. Operation first
 * shows a progress panel: the observer panel in mode 2, a full-screen overlay otherwise. It then
 * starts OptStart, which passes each working country, map and army table with its mode-specific
 * name to SqlCopy and then runs NumericalUpdata. After that it calls AIWarInitial and sets a
 * PlayerPrefs flag. NumericalUpdata reads the date, pays the player's country, adjusts city stats,
 * adds armament production for every country, and moves part of the player's forces into
 * concentrating cities. All queries go through GOR.ISE.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Data;
using System.Globalization;

public class AIOperation : MonoBehaviour
{

    public GOR GOR;
    public GameObject MessageBtn;
    /// <summary>
    /// Reused for each country row in NumericalUpdata, where slots 0 to 4 hold the A, R, F, N and S
    /// armament columns. It needs at least five elements, and so does AIIndex, whose entries are
    /// inserted into the SQL as multiplier text.
    /// </summary>
    public int[] ArmamentID;
    public string[] AIIndex;
    /// <summary>
    /// Reset to 0 whenever Operation proceeds; nothing else in this class reads it.
    /// </summary>
    public int AIStatus = 0;
    /// <summary>
    /// Month number parsed from the mode's System date, so 1 to 12.
    /// </summary>
    public int DateMonth;

    
    /// <summary>
    /// Created in Operation before the coroutine starts. OptStart yields it between steps so each
    /// status message can be drawn before the next step runs.
    /// </summary>
    private WaitForSeconds WaitTime;


    public void Operation()
    {
        // GameStatus refreshes iGameStatus, and only a value of 0 lets the turn run.
        GOR.SYS.GameStatus();
        if (GOR.SYS.iGameStatus == 0)
        {
            AIStatus = 0;
            if (GOR.iGameMode == 2)
            {
                // Setup runs only if the observer panel is hidden, so repeated turns skip it. The
                // text target is redirected so that OptStart's messages appear in the observer
                // panel.
                if (!GOR.Observe.ui_MsgObserve.activeSelf)
                {
                    GOR.Observe.ui_Menu.SetActive(false);
                    GOR.Observe.ui_MsgObserve.SetActive(true);
                    GOR.Observe.ui_btnBottomOBSStop.SetActive(true);
                    GOR.text_msgPolicyInfo = GOR.Observe.text_OBSPclicy;
                }
            }
            else
            {
                GOR.goColFullScreen.SetActive(true);
                GOR.ui_msgPolicyInfo.SetActive(true);
            }
            WaitTime = new WaitForSeconds(0.1f);
            StartCoroutine(OptStart());
        }
    }

    private IEnumerator OptStart()
    {
        GOR.text_msgPolicyInfo.text = "Start up country mission C1";
        yield return WaitTime;
        // The working tables must be prepared first, because NumericalUpdata reads Country_update
        // and Map_update.
        GOR.ISE.SqlCopy("Country_update", "Country_Mode" + GOR.iGameMode);
        GOR.ISE.SqlCopy("Map_update", "Map_Mode" + GOR.iGameMode);
        GOR.ISE.SqlCopy("MapArmy_update", "MapArmy_Mode" + GOR.iGameMode);
        GOR.text_msgPolicyInfo.text = "Fulfil the region mission U2";
        yield return WaitTime;
        NumericalUpdata();
        GOR.text_msgPolicyInfo.text = "Execute on troops mission W3";
        yield return WaitTime;
        GOR.AI_War.AIWarInitial();
        
        // Set only after AIWarInitial has returned.
        PlayerPrefs.SetInt("AIOptExeStatus", 1);
    }

    public void NumericalUpdata()
    {

        //更新日期
        GOR.ISE.DBCR("SELECT strftime('%m',Date) as d,strftime('%Y - %m',Date) as DD FROM System WHERE ModeID =" + GOR.iGameMode);
        GOR.ISE.dbReader.Read();
        DateMonth = Convert.ToInt16(GOR.ISE.dbReader["D"].ToString());
        GOR.Observe.text_OBSDate.text = GOR.ISE.dbReader["DD"].ToString();
        //更新GDP
        GOR.ISE.DBCR("SELECT LGDP,AGDP,IGDP,BGDP FROM Country_update where  CountryID = " + GOR.iPlayerCountryID);
        // If the player's country row is missing, the money and GDP steps are both skipped.
        if (GOR.ISE.dbReader.Read())
        {
            // Sums Business over the player's cities with Recruit = 0. An empty result converts to
            // an empty string, and then no money is added.
            GOR.ISE.DBCS("SELECT sum(Business) FROM Map_update where Recruit = 0 and CountryID = " + GOR.iPlayerCountryID);
            string Money = Convert.ToString(GOR.ISE.sqlObj);
            if (Money != String.Empty)
            {
                int Mon = Convert.ToInt32(Money);
                // Example: Business sum 50 with shares 10, 20, 30 and 0 adds 1000*(100-60)/100 =
                // 400. The payment applies only while Money is below one billion.
                GOR.ISE.DBCN("UPDATE Country_update SET Money = Money+" + Mon * 20 + "*(100-LGDP-AGDP-IGDP-BGDP)/100 where CountryID = "+GOR.iPlayerCountryID+" and Money<1000000000");
            }
            // The reader is still on the country row. Each GDP share is turned into a per-turn
            // stat change.
            int lg = GDPadd(GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("LGDP")));
            int ag = GDPadd(GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("AGDP")));
            int ig = GDPadd(GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("IGDP")));
            int bg = GDPadd(GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("BGDP")));
            // Rows already at 1000 or more stay unchanged, but a value of 999 plus 3 can pass
            // 1000.
            GOR.ISE.DBCN("UPDATE Map_update SET Livelihood = Livelihood +" + lg + " where CountryID = " + GOR.iPlayerCountryID + " and Livelihood<1000");
            GOR.ISE.DBCN("UPDATE Map_update SET Agriculture = Agriculture +" + ag + " where CountryID = " + GOR.iPlayerCountryID + " and Agriculture<1000");
            GOR.ISE.DBCN("UPDATE Map_update SET Industry = Industry +" + ig + " where CountryID = " + GOR.iPlayerCountryID + " and Industry<1000");
            GOR.ISE.DBCN("UPDATE Map_update SET Business = Business +" + bg + " where CountryID = " + GOR.iPlayerCountryID + " and Business<1000");
        }
        //更新武裝生產
        GOR.ISE.DBCR("SELECT CountryID,AArmamentID,RArmamentID,FArmamentID,NArmamentID,SArmamentID FROM Country_update");
        // Covers every country, not just the player's.
        while (GOR.ISE.dbReader.Read())
        {
            int CountryID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
            ArmamentID[0] = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("AArmamentID"));
            ArmamentID[1] = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("RArmamentID"));
            ArmamentID[2] = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("FArmamentID"));
            ArmamentID[3] = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("NArmamentID"));
            ArmamentID[4] = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("SArmamentID"));
            for (int k = 0; k < 5; k++)
            {
                // A zero ID means that slot has no armament, so it adds nothing.
                if (ArmamentID[k] != 0)
                {
                    GOR.ISE.DBCS("SELECT Production FROM Armament where ID = " + ArmamentID[k]);
                    float Production = Convert.ToSingle(GOR.ISE.sqlObj);
                    // Slots 0 to 2 add to every recruiting city of the country; slots 3 and 4 add
                    // only where Place = 2.
                    switch (k)
                    {
                        case 0:
                        case 1:
                        case 2:
                            // InvariantCulture keeps a '.' decimal point in the SQL text, and the
                            // cast truncates the result. Example: a value of 100 with AIIndex "2"
                            // and Production 1.5 becomes 103.
                            GOR.ISE.DBCN("UPDATE Map_update SET " + GOR.sServices[k] + "=Cast((" + GOR.sServices[k] + "+" + AIIndex[k] + "*" + Production.ToString(CultureInfo.InvariantCulture) + ") as int) where CountryID =" + CountryID + "  and Recruit=1");
                            break;
                        case 3:
                        case 4:
                            GOR.ISE.DBCN("UPDATE Map_update SET " + GOR.sServices[k] + "=Cast((" + GOR.sServices[k] + "+" + AIIndex[k] + "*" + Production.ToString(CultureInfo.InvariantCulture) + ") as int) where CountryID =" + CountryID + " and Recruit=1 and Place=2");
                            break;
                    }

                }
            }
        }
        //更新
        GOR.ISE.DBCR3("SELECT CityID,Area,Army,Armor,Fighter,Warship,Submarine FROM Map_update where CountryID= " + GOR.iPlayerCountryID+ " and Concentrate!=1");
        while (GOR.ISE.dbReader3.Read())
        {
            int CityID = GOR.ISE.dbReader3.GetInt16(GOR.ISE.dbReader3.GetOrdinal("CityID"));
            int Army = GOR.ISE.dbReader3.GetInt32(GOR.ISE.dbReader3.GetOrdinal("Army"));
            int Area = GOR.ISE.dbReader3.GetInt16(GOR.ISE.dbReader3.GetOrdinal("Area"));
            int sum = 0;
            // Counts the player's concentrating cities in the same area; a city whose area has
            // none keeps its forces.
            GOR.ISE.DBCS("SELECT count(*) FROM Map_update where Area = "+Area+" and CountryID="+GOR.iPlayerCountryID+" and Concentrate=1");
            if (Convert.ToString(GOR.ISE.sqlObj) != String.Empty)
            {
                sum = Convert.ToInt16(GOR.ISE.sqlObj);
            }
            if (sum != 0)
            {
                
                // Example: Army 1000 with sum 2 gives each concentrating city 125, and the source
                // loses 250. Truncation can lose units: Army 10 with sum 3 adds 0 to each city
                // while 2 are removed.
                if (Army > 0 && Army < 100000000)
                {
                    GOR.ISE.DBCN("UPDATE Map_update SET Army = Army+"+(long)(Army*0.25/ sum)+" Where CountryID= "+GOR.iPlayerCountryID +" and Area = " + Area + " and Concentrate=1");
                    GOR.ISE.DBCN("UPDATE Map_update SET Army = Army-" + (long)(Army * 0.25) + " Where  CityID = "+CityID);
                }
                // The fraction moved differs by unit type: armor 35%, fighters 80%, warships and
                // submarines 50%. Each type also has its own upper bound.
                int Armor = GOR.ISE.dbReader3.GetInt32(GOR.ISE.dbReader3.GetOrdinal("Armor"));
                if (Armor > 0 && Armor < 10000000)
                {
                    GOR.ISE.DBCN("UPDATE Map_update SET Armor = Armor+" + (long)(Armor * 0.35 / sum) + " Where CountryID= " + GOR.iPlayerCountryID + " and Area = " + Area + " and Concentrate=1");
                    GOR.ISE.DBCN("UPDATE Map_update SET Armor = Armor-" + (long)(Armor * 0.35) + " Where  CityID = " + CityID );
                }
                int Fighter = GOR.ISE.dbReader3.GetInt32(GOR.ISE.dbReader3.GetOrdinal("Fighter"));
                if (Fighter > 0 && Fighter < 10000000)
                {
                    GOR.ISE.DBCN("UPDATE Map_update SET Fighter = Fighter+" + (long)(Fighter*0.8/ sum) + " Where CountryID= " + GOR.iPlayerCountryID + " and Area = " + Area + " and Concentrate=1");
                    GOR.ISE.DBCN("UPDATE Map_update SET Fighter = Fighter-" + (long)(Fighter * 0.8) + " Where  CityID = " + CityID );
                }
                int Warship = GOR.ISE.dbReader3.GetInt32(GOR.ISE.dbReader3.GetOrdinal("Warship"));
                if (Warship > 0 && Warship < 1000000)
                {
                    GOR.ISE.DBCN("UPDATE Map_update SET Warship = Warship+" + (long)(Warship * 0.5 / sum) + " Where CountryID= " + GOR.iPlayerCountryID + " and Area = " + Area + " and Concentrate=1");
                    GOR.ISE.DBCN("UPDATE Map_update SET Warship = Warship-" + (long)(Warship * 0.5) + " Where  CityID = " + CityID );
                }
                int Submarine = GOR.ISE.dbReader3.GetInt32(GOR.ISE.dbReader3.GetOrdinal("Submarine"));
                if (Submarine > 0 && Submarine < 1000000)
                {
                    GOR.ISE.DBCN("UPDATE Map_update SET Submarine = Submarine+" + (long)(Submarine * 0.5 / sum) + " Where CountryID= " + GOR.iPlayerCountryID + " and Area = " + Area + " and Concentrate=1");
                    GOR.ISE.DBCN("UPDATE Map_update SET Submarine = Submarine-" + (long)(Submarine * 0.5) + " Where  CityID = " + CityID );
                }
            }
        }
    }
    /// <summary>
    /// Maps a GDP share of 0, 10, 20, 30 or 40 to -1, 0, 1, 2 or 3; any other value gives 0.
    /// </summary>
    public int GDPadd(int g)
    {
        int gdp = 0;
        switch (g)
        {
            case 0:
                gdp = -1;
                break;
            case 10:
                gdp = 0;
                break;
            case 20:
                gdp = 1;
                break;
            case 30:
                gdp = 2;
                break;
            case 40:
                gdp = 3;
                break;
        }
        
        return gdp;
    }
}
