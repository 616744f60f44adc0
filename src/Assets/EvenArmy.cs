/*
 * Handles clicks on an army sprite whose parent object is named after the army's row ID in
 * MapArmy_Mode{iGameMode}. In view mode, clicking one of the player's own armies copies its
 * position, size, city, armament and power into GOR's selection fields, shows the range radar and
 * switches the map to mode 2. In mode 2, clicking another army measures its distance from the
 * stored selection. It then checks that the target is foreign, unallied and not a vassal either
 * way, and prepares an attack. ArmyOrderShow therefore relies on RangeRaderShow having run first.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System;
using UnityEngine.UI;

/// <summary>
/// 玩家陆军军团控制程序
/// </summary>
public class EvenArmy : MonoBehaviour
{
    /// <summary>
    /// Reassigned from the GameSCR-tagged object on every click, before the other methods use it.
    /// </summary>
    public GOR GOR;
    //选中控制
    public virtual void OnMouseUp()
    {
        GameObject.FindWithTag("Aud_Click").GetComponent<AudioSource>().Play();
        GOR = GameObject.FindWithTag("GameSCR").GetComponent<GOR>();
        // The parent is the army object; its name is the ID used in the queries below, or "Over".
        GOR.goSelectObject = transform.parent.gameObject;
        string name = transform.parent.name;
        GOR.SYS.MainButtomMenuChildGroup(GOR.goNull);
        // Mode 1 ignores the click; in mode 2 an army named "Over" is not a target.
        switch (GOR.iMapMode)
        {
            case 0:    //查看模式
                RangeRaderShow(name);
                break;
            case 1:    //  editormode
                
                break;
            case 2:    // 军团选中模式
                if (name != "Over")
                {
                    ArmyOrderShow();
                }
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// sArmyID is spliced into the query as a numeric ID; "Over" is skipped.
    /// </summary>
    public void RangeRaderShow(string sArmyID)
    {
        if (sArmyID!="Over")
        {
            GOR.ISE.DBCR("SELECT * FROM MapArmy_Mode" + GOR.iGameMode + " where ID =" + sArmyID);
            GOR.ISE.dbReader.Read();
            int a_countryID = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("CountryID"));
            // Only the player's own armies can be selected; other view-mode clicks do nothing
            // further.
            if (a_countryID == GOR.iPlayerCountryID)
            {
                float mux = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
                float muy = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
                GOR.vSelectArmy = new Vector3(mux, muy, 0);
                GOR.iSelectArmyID = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("ID"));
                GOR.iSelectArmyNum = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Number"));

                GOR.fSelectXaxis = transform.localPosition.x;
                GOR.fSelectYaxis = transform.localPosition.y;
                // All MapArmy columns are read before the next DBCR, which reuses dbReader for the
                // Armament query.
                GOR.iSelectArmyCityID = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("CityID"));
                GOR.iSelectArmamentID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ArmamentID"));
                GOR.ISE.DBCR("SELECT Services,Level,Power FROM Armament where ID = " + GOR.iSelectArmamentID);
                if(GOR.ISE.dbReader.Read())
                {
                    GOR.sSelectArmyServices = GOR.ISE.dbReader["Services"].ToString();
                    GOR.iSelectArmyLv = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Level"));
                    // Selection power is army size times per-unit Power, as a 64-bit product. If
                    // no Armament row exists, services, level and power keep their earlier values.
                    GOR.iSelectArmyPower = GOR.iSelectArmyNum * GOR.ISE.dbReader.GetInt64(GOR.ISE.dbReader.GetOrdinal("Power"));
                }
                GOR.sp_rangeRader.SetActive(true);
                // The radar is placed at the army's world position divided by the map scale.
                GOR.sp_rangeRader.transform.localPosition = new Vector3(transform.parent.position.x / GOR.MAP.iScale, transform.parent.position.y / GOR.MAP.iScale, 0);
                // The grandparent is the map-unit object, whose name is its numeric tile.
                GOR.iSelectArmyMapUnit = Convert.ToInt32(transform.parent.parent.name);
                GOR.SYS.IniRangeRader(GOR.sSelectArmyServices);
                GOR.SYS.MainButtomMenuGroup(GOR.goNull);
                GOR.GUIMapBuild.ui_cityInfo.SetActive(false);
                GOR.goColFullScreen.SetActive(false);
                GOR.ui_actEdit.SetActive(true);
                // Mode 2 sends the next army click to ArmyOrderShow.
                GOR.iMapMode = 2;
                GOR.ui_actEdit.SetActive(true);
                GOR.ui_actEditClick.SetActive(true);
            }
        }
    }
    
    //军团战斗
    public void ArmyOrderShow()
    {
        // Reads the clicked target's row. Country and armament lookups use DBCR2 and dbReader2, so
        // dbReader stays on this row and Number and ArmamentID can still be read later.
        GOR.ISE.DBCR("SELECT * FROM MapArmy_Mode"+GOR.iGameMode+" where ID = " + transform.parent.name);
        GOR.ISE.dbReader.Read();
        float mux = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
        float muy = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
        GOR.vBeSelectArmy = new Vector3(mux, muy, 0);

        // Copies of the target shifted one map width left and right cover the horizontal wrap.
        // E.g. selected x = 100 and target x = 16200 are 161 apart directly but only 2.84 through
        // the left copy.
        Vector3 vOutLeftPoint = new Vector3(GOR.vBeSelectArmy.x - 16384, GOR.vBeSelectArmy.y, 0);
        Vector3 vOutRightPoint = new Vector3(GOR.vBeSelectArmy.x + 16384, GOR.vBeSelectArmy.y, 0);
        float fDistance = Vector3.Distance(GOR.vSelectArmy, GOR.vBeSelectArmy) / 100;
        float lfDistance = Vector3.Distance(GOR.vSelectArmy, vOutLeftPoint) / 100;
        float rfDistance = Vector3.Distance(GOR.vSelectArmy, vOutRightPoint) / 100;
        // The target is out of range only if all three distances exceed g_fRadeRange.
        if(fDistance> GOR.g_fRadeRange && lfDistance> GOR.g_fRadeRange && rfDistance> GOR.g_fRadeRange)
        {
            GOR.btn_actEditDBlclickTrue.SetActive(false);
            GOR.text_msg.text= GOR.LangSystem.ArmyMNoWay[GOR.iL];
            GOR.ui_msg.SetActive(true);
        }
        else
        {
            int a_countryID = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("CountryID"));
            GOR.ISE.DBCR2("SELECT Alliance,Dominions FROM Country_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iPlayerCountryID);
            GOR.ISE.dbReader2.Read();
            // The player's alliance and overlord are read first, then the target country's, for
            // the checks below.
            int r_alliance = GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("Alliance"));
            int r_dominions = GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("Dominions"));
            GOR.ISE.DBCR2("SELECT Alliance,Dominions FROM Country_Mode" + GOR.iGameMode + " where CountryID=" + a_countryID);
            GOR.ISE.dbReader2.Read();
            int beA_alliance = GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("Alliance"));
            int beA_dominions = GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("Dominions"));
            if (a_countryID!= GOR.iPlayerCountryID)  //非本国军队
            {
                // Alliance 0 counts as none, so a player without an alliance treats every foreign
                // army as hostile, even one whose alliance is also 0.
                if (beA_alliance != r_alliance || r_alliance == 0)  //非友邦
                {
                    // Neither side may be the other's overlord: the player's Dominions must not be
                    // the target country, nor the target's Dominions the player.
                    if (r_dominions != a_countryID && beA_dominions != GOR.iPlayerCountryID) //非附庸
                    {
                        GOR.iBeSelectArmyID = Convert.ToInt16(transform.parent.name);
                        GOR.iBeSelectArmyNum= GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Number"));                   
                        int r_armamentID= GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ArmamentID"));
                        GOR.ISE.DBCR2("SELECT Services,Level,Power FROM Armament where ID = " + r_armamentID);
                        // Stays 0 if no Armament row exists, giving the target zero power.
                        int BeSAP=0;
                        if (GOR.ISE.dbReader2.Read())
                        {
                            GOR.sBeSelectArmyServices = GOR.ISE.dbReader2["Services"].ToString();
                            GOR.iBeSelectArmyLv = GOR.ISE.dbReader2.GetInt16(GOR.ISE.dbReader2.GetOrdinal("Level"));
                            BeSAP = GOR.ISE.dbReader2.GetInt32(GOR.ISE.dbReader2.GetOrdinal("Power"));
                        }
                        GOR.btn_actEditClickTrue.SetActive(true);
                        GOR.text_actEditClickTrue.text = GOR.LangSystem.Attack[GOR.iL];
                        GOR.goColFullScreen.SetActive(true);
                        // Action type 3 is set for the attack, and slot 0 of iCityArmysNum carries
                        // the target's size; e.g. 500 units with Power 4 gives 2000.
                        GOR.iArmyActType = 3;   
                        GOR.iCityArmysNum[0] = GOR.iBeSelectArmyNum;
                        GOR.iBeSelectArmyPower = GOR.iCityArmysNum[0] * BeSAP;
                    }
                  
                }
            }
        
            
        }

        // Text meshes under child 0 and child 3 of the target are cached whatever the outcome of
        // the checks above.
        GOR.textBeSelectArmyLoass = transform.parent.GetChild(0).GetComponent<TextMesh>();
        GOR.textBeSelectArmyNum = transform.parent.GetChild(3).GetComponent<TextMesh>();
    }

   
}
