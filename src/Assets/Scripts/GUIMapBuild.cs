/*
 * Drives the army part of the city panel for the selected city. It lists up to five armament
 * slots, switches the recruit, capital and concentrate flags in the Map_Mode table of the current
 * game mode, and builds a selection of troops to move. Troops move either as one type with a count
 * slider or as a transport group of up to five rows. UIChange picks the visible sub-window and
 * resets state, and ShowArmament calls it before filling the slots. Transport rows are matched to
 * slots by comparing sprites, and both RangeRaderShow methods copy the final selection into GOR
 * and set GOR.iMapMode to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Data;

/// <summary>
/// Slot-indexed arrays (img_armament, toggle_cityArmament, slider_TransportArmamet, the
/// text_cityArmament* arrays, goArmamentItem) and row-indexed arrays (ui_ArmyTransportChoiced,
/// iTransportNumber, the text_Transport* arrays) are all walked with a fixed bound of 5, so each
/// needs at least five elements assigned.
/// </summary>
public class GUIMapBuild : MonoBehaviour
{
    //Gobal
    public GOR GOR;

    //UI-GUI(管理 GUI_City GUI_CityArmy GUI_CityTrade)
    public GameObject ui_cityInfo; //城市信息
    public GameObject ui_cityRecruit; //掠，商，征UI
    public GameObject[] ui_cityOrder; // 城市部队，城市贸易
    public GameObject[] ui_ArmyTransportChoiced; //UI-运送
    public GameObject ui_cityArmyMoveChoice;//GUI-CityArmy-MoveChoice 移动指定数量
    public GameObject ui_cityArmyTransport; //GUI-CityArmy-Transprt 运送模式窗口
    public GameObject ui_cityArmyMilCommand; //GUI-CityArmy-MilCommand 军事指挥 
    public Toggle toggle_milCommandH; //首都 
    public Toggle toggle_milCommandC; //集中指挥
    public GameObject goLogoPort;

    //UI-Text （管理-GUI_City -GUI_CityInfo）
    public Image img_cityFlag;
    public Text text_cityName;
    public Text text_cityType;
    public Text text_cityLivelihood;
    public Text text_cityAgriculture;
    public Text text_cityIndustry;
    public Slider[] slider_cityData;
    public Text text_cityBusiness;
    public Text text_cityIncome;

    //UI-Text 征兵
    public Toggle toggle_cityRecruit;
    public Image[] img_armament;
    public Text[] text_cityArmamentLevel; //兵种等级
    public Text[] text_cityArmamentName; //兵种名 
    public Text[] text_cityArmamentProduction; //兵种产能
    public Text[] text_cityArmamentNumber; //兵种数量

    //UI-Text 运送兵种数量
    public Slider[] slider_TransportArmamet; //UI-运送 兵种滑动条
    public Toggle[] toggle_cityArmament; // UI-运送 兵种选择
    public Slider slider_cityArmyMoveChoiceNumber; //移动指定数量滑动条
    public Text text_cityArmyMoveChoiceNumber; //移动指定数量滑动条数值
    public Text text_cityArmyChoeceName; //选择兵种名
    public Text text_cityArmyChoeceLevel; //选择兵种等级
    public Text text_cityArmyChoecePower; //选择兵种军事实力
    public Image img_choiceArmament; //选择兵种图片
    public GameObject[] goArmamentItem;

    //运送选择图片
    public Image[] img_TransportArmamet; //UI-运送 已选运送选择部队1-5
    public Text[] text_TransportName; //UI-运送 已选运送选择部队1-5
    public Text[] text_TransportLevel; //UI-运送 已选运送选择部队1-5
    public Text[] text_TransportNumber; //UI-运送 已选运送选择部队1-5
    /// <summary>
    /// Level per slot, filled by ShowArmament and used as an index into GOR.g_sArmyLevel when a
    /// slot is copied into a transport row.
    /// </summary>
    public int[] iCALevel; //兵种等级
    public Text text_TransportTotalNumber; //UI-运送 已选兵种总数

    //盟国信息
    public Image img_allianceFlag;
    public Text text_allaince;

    //《数值存储》 
    public int iSelectArmyNum; //已选定边长部队数量
    /// <summary>
    /// ShowArmament uses ia as the rate for slot 0 and ii for slots 1 to 4, but only while the
    /// city's Recruit column is 1.
    /// </summary>
    public int ia = 0; //城市征兵产量
    public int ii = 0; //国家征兵产量
    /// <summary>
    /// Slot whose count is carried into transport mode on the next switch to it; 999 means nothing
    /// is pending.
    /// </summary>
    public int mt = 0; //兵种滑动条最大值
    public string[] iAPower; //兵种实力
    public string sArmamentName; //兵种名
    /// <summary>
    /// While nonzero, CityArmyTransportSliderNumber ignores slider changes; the code here only
    /// reads it.
    /// </summary>
    public int sliderTChange; //UI-兵种滑动条选择兵种控制开关
    /// <summary>
    /// Per transport row; ToggleArmyTransportAdd and UIChange(3) write 0 when a row is freed.
    /// </summary>
    public int[] iTransportArmamentID; // UI-运送 已选兵种ID
    public int iTransportTotalNumber; //已选运送兵种数量
    public int[] iTransportNumber; //已选运送兵种数量

    /// <summary>
    /// Hides all slots via UIChange(0), then shows only the slots that have both an army ID and a
    /// nonzero count, with the per-turn production worked out from the recruit rate.
    /// </summary>
    public void ShowArmament()
    {
        //关闭对应GUI界面
        UIChange(0);

        //计算兵种新增
        int c = 0;
        int d = 0;

        // The Recruit flag is read back from sqlObj after DBCS runs.
        GOR.ISE.DBCS("SELECT Recruit FROM Map_Mode" + GOR.iGameMode + " where CityID =" + GOR.iSelectCityID);
        int r = Convert.ToInt16(GOR.ISE.sqlObj);
        if (r == 1)
        {
            c = ii;
            d = ia;
        }

        // Slot 0 takes the city rate ia and the other four take ii.
        for (int i = 0; i < 5; i++)
        {
            int n = 0;
            if (i == 0)
            {
                n = d;
            }
            else
            {
                n = c;
            }

            //显示兵种图片、等级、实力、产出、数量
            if (GOR.iSelectCityArmyID[i] != 0)
            {
                if (GOR.iCityArmysNum[i] != 0)
                {
                    // The Name column gets the GOR.iL suffix, so the label follows the current
                    // language.
                    GOR.ISE.DBCR("SELECT Level,Power,Production,Name" + GOR.iL + ",Power" + " FROM Armament where ID = " + GOR.iSelectCityArmyID[i]);
                    if (GOR.ISE.dbReader.Read())
                    {
                        img_armament[i].sprite = GOR.img_armament[GOR.iSelectCityArmyID[i]];
                        iCALevel[i] = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Level"));
                        text_cityArmamentLevel[i].text = GOR.g_sArmyLevel[iCALevel[i]];
                        iAPower[i] = GOR.ISE.dbReader["Power"].ToString();
                        text_cityArmamentName[i].text = GOR.ISE.dbReader["Name" + GOR.iL].ToString();
                        // Rate times Production, truncated by the int cast: with n = 10 and
                        // Production 1.5 this shows +15, and with n = 3 and 0.5 it shows +1.
                        text_cityArmamentProduction[i].text = GOR.LangSystem.Production[GOR.iL] + "：+" + (int)(n * GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("Production")));
                        text_cityArmamentNumber[i].text = GOR.LangSystem.Number[GOR.iL] + "：" + GOR.iCityArmysNum[i];
                        goArmamentItem[i].SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only when the selected country is the player's. It flips the recruit toggle and the
    /// Recruit column together, updates the income label, then rebuilds play data and the map and
    /// reloads the slots.
    /// </summary>
    public void CityArmyRecruit()
    {
        if (GOR.iSelectCountryID == GOR.iPlayerCountryID)
        {
            if (GOR.GUIMapBuild.toggle_cityRecruit.isOn == false)
            {
                GOR.GUIMapBuild.toggle_cityRecruit.isOn = true; //Toggle打开征兵开关
                GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Recruit=1 where CityID=" + GOR.iSelectCityID);
                // While recruiting, the income label shows 0.
                GOR.GUIMapBuild.text_cityIncome.text = GOR.LangSystem.Income[GOR.iL] + 0; //城市windows更新
            }
            else
            {
                GOR.GUIMapBuild.toggle_cityRecruit.isOn = false; //Toggle关闭征兵开关
                GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Recruit=0 where CityID=" + GOR.iSelectCityID);
                //更新City window
                GOR.ISE.DBCR("SELECT Business FROM Map_Mode" + GOR.iGameMode + " where CityID =" + GOR.iSelectCityID);
                GOR.ISE.dbReader.Read();
                int B = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Business"));
                // Income is Business × 20 × iPlayerRRatio × 0.01: with Business 5 and ratio 50
                // this gives 5000 × 0.01 = 50, shown as "+50".
                GOR.GUIMapBuild.text_cityIncome.text = GOR.LangSystem.Income[GOR.iL] + "+" + B * 20 * GOR.GUIPolicy.iPlayerRRatio * 0.01;
            }
            GOR.IniMain.IniDataPlay();
            GOR.MAP.ReBuildMap();
            // Slot production is refreshed last so it reflects the Recruit value just written.
            ShowArmament(); //兵种信息更新
        }
    }
    /// <summary>
    /// UIChange(4) hides the move and transport windows and the slot toggles. The command window is
    /// then shown, with its toggles synced from the city's Capital and Concentrate columns, where 1
    /// means on.
    /// </summary>
    public void CityArmyMilCommand()
    {
        UIChange(4);
        ui_cityArmyMilCommand.SetActive(true);

        //首都toggle更新
        GOR.ISE.DBCR("SELECT Concentrate,Capital FROM Map_Mode" + GOR.iGameMode + " where CityID =" + GOR.iSelectCityID);
        GOR.ISE.dbReader.Read();
        int mc = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Concentrate"));
        int mh = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Capital"));
        if (mh == 1)
        {
            toggle_milCommandH.isOn = true;
        }
        else
        {
            toggle_milCommandH.isOn = false;
        }
        if (mc == 1)
        {
            toggle_milCommandC.isOn = true;
        }
        else
        {
            toggle_milCommandC.isOn = false;
        }
    }
    /// <summary>
    /// Only turns the capital on; there is no path that turns it off. Every player city with
    /// Capital=1 is cleared before the selected city is set, so after both updates the selected
    /// city is the player's only one with Capital=1.
    /// </summary>
    public void CityMilCommandH()
    {
        if (toggle_milCommandH.isOn == false)
        {
            toggle_milCommandH.isOn = true;
            GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Capital=0 where CountryID = " + GOR.iPlayerCountryID + " and Capital=1");
            GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Capital=1 where CityID = " + GOR.iSelectCityID);
        }

    }
    /// <summary>
    /// Flips the concentrate toggle and writes the matching 0 or 1, then rebuilds the map so the
    /// change is redrawn.
    /// </summary>
    public void CityMilCommandC()
    {
        if (toggle_milCommandC.isOn == true)
        {
            toggle_milCommandC.isOn = false;
            GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Concentrate=0 where CityID = " + GOR.iSelectCityID);
        }
        else
        {
            toggle_milCommandC.isOn = true;
            GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Concentrate=1 where CityID = " + GOR.iSelectCityID);
        }
        GOR.MAP.ReBuildMap();
    }
    /// <summary>
    /// Copies the move slider's value into iSelectArmyNum, GOR and transport row 0, so single-type
    /// mode and row 0 stay in step.
    /// </summary>
    public void CityArmyMoveSliderNumber()
    {
        iSelectArmyNum = Convert.ToInt32(slider_cityArmyMoveChoiceNumber.value);
        text_cityArmyMoveChoiceNumber.text = GOR.LangSystem.Number[GOR.iL] + "：" + iSelectArmyNum;
        GOR.iSelectArmyNum = iSelectArmyNum; //部队半径软件部队数量

        iTransportNumber[0] = iSelectArmyNum;
        text_TransportNumber[0].text = GOR.LangSystem.Number[GOR.iL] + "：" + iSelectArmyNum;
    }
    /// <summary>
    /// t is a slot index. The active transport row with the same sprite as slot t takes the slider
    /// value, and the total is recomputed afterwards.
    /// </summary>
    public void CityArmyTransportSliderNumber(int t)
    {
        //UI-运送 某个兵种选择的滑动条开关关闭时可识别更改
        if (sliderTChange == 0)
        {
            //滑动条更改时更新到兵种区域
            for (int i = 0; i < 5; i++)
            {
                if (ui_ArmyTransportChoiced[i].activeSelf)
                {

                    if (img_TransportArmamet[i].sprite == img_armament[t].sprite)
                    {
                        iTransportNumber[i] = (int)slider_TransportArmamet[t].value; //数据保存
                        text_TransportNumber[i].text = GOR.LangSystem.Number[GOR.iL] + "：" + iTransportNumber[i]; //UI更改

                        // Zero is detected by comparing the label text. At zero, the slot is
                        // handed to ToggleArmyTransportAdd, where the result depends on how many
                        // slots are ticked: one ticked clears the selection, two drops back to
                        // single-type mode, and more removes just this row.
                        if (text_TransportNumber[i].text == GOR.LangSystem.Number[GOR.iL] + "：0")
                        {
                            ToggleArmyTransportAdd(t); //模块关闭
                        }
                        break;
                    }
                }
            }
            UpdateTransportTotal();
        }
    }
    /// <summary>
    /// Sums counts of visible rows only, so hidden rows with stale numbers are ignored: visible
    /// rows holding 50 and 30 give a total of 80.
    /// </summary>
    public void UpdateTransportTotal()
    {
        int totalTransport = 0;
        for (int i = 0; i < 5; i++)
        {
            if (ui_ArmyTransportChoiced[i].activeSelf)
            {
                totalTransport += iTransportNumber[i];
            }
        }
        iTransportTotalNumber = totalTransport;
        text_TransportTotalNumber.text = GOR.LangSystem.Total[GOR.iL] + "：" + totalTransport;
    }
    /// <summary>
    /// Handles a click on slot t, judged by how many slots are ticked on entry. If only t is
    /// ticked, the selection is cleared. If exactly two are ticked including t, or nothing is
    /// ticked, it goes to single-type mode. In every other case it goes to transport mode.
    /// </summary>
    public void ToggleArmyTransportAdd(int t)
    {
        //UI-运送 兵种选择模块处理
        int onArmyType = 0;
        // The count is taken before any toggle is changed, so it describes the state on entry.
        for (int i = 0; i < 5; i++)
        {
            if (toggle_cityArmament[i].isOn)
            {
                onArmyType++;
            }
        }

        //选择兵种后访问运管操作
        if (toggle_cityArmament[t].isOn && onArmyType == 1)
        {
            UIChange(3);
        }
        else if ((toggle_cityArmament[t].isOn && onArmyType == 2) || (toggle_cityArmament[t].isOn == false && onArmyType == 0))
        {
            // Trace: with nothing ticked, clicking slot 0 lands here with t unticked and fills row
            // 0 from slot 0. With slots 0 and 2 ticked, clicking slot 2 lands here with t ticked,
            // so slot 2 is dropped and the remaining slot 0 becomes row 0.
            UIChange(1);
            if (toggle_cityArmament[t].isOn)
            {
                toggle_cityArmament[t].isOn = false;
                slider_TransportArmamet[t].gameObject.SetActive(false);
                for (int i = 0; i < 5; i++)
                {
                    if (ui_ArmyTransportChoiced[i].activeSelf == true)
                    {
                        if (img_TransportArmamet[i].sprite == img_armament[t].sprite)
                        {
                            iTransportArmamentID[i] = 0;
                            ui_ArmyTransportChoiced[i].SetActive(false);
                            slider_TransportArmamet[t].gameObject.SetActive(false);
                            break;
                        }
                    }
                }
                //兵种关闭处理
                for (int i = 0; i < 5; i++)
                {
                    if (toggle_cityArmament[i].isOn)
                    {
                        iTransportArmamentID[0] = GOR.iSelectCityArmyID[i]; //已选运送兵种ID保存
                        img_TransportArmamet[0].sprite = img_armament[i].sprite; //已选运送兵种图片
                        text_TransportName[0].text = text_cityArmamentName[i].text; //已选运送兵种名UI更改
                        text_TransportLevel[0].text = GOR.g_sArmyLevel[iCALevel[i]]; //已选运送兵种等级UI更改

                        iTransportNumber[0] = (int)slider_TransportArmamet[i].value; //数值保存
                        text_TransportNumber[0].text = GOR.LangSystem.Number[GOR.iL] + "：" + iTransportNumber[0]; //维持现有状态

                        slider_TransportArmamet[i].gameObject.SetActive(false); //运送滑动关闭

                        slider_cityArmyMoveChoiceNumber.maxValue = GOR.iCityArmysNum[i]; //指定数量上线变更
                        slider_cityArmyMoveChoiceNumber.value = iTransportNumber[0]; //指定滑动数据相互更新
                        iSelectArmyNum = iTransportNumber[0]; //军队半径单位数量更新
                        text_cityArmyChoeceName.text = text_cityArmamentName[i].text; //兵种选择窗口兵种名
                        text_cityArmyChoeceLevel.text = text_cityArmamentLevel[i].text;//兵种选择窗口兵种等级
                        img_choiceArmament.sprite = img_armament[i].sprite;//兵种选择窗口兵种图片
                        text_cityArmyChoecePower.text = "Power：" + iAPower[i]; //兵种选择窗口兵种威力
                        text_cityArmyMoveChoiceNumber.text = GOR.LangSystem.Number[GOR.iL] + "：" + iTransportNumber[0]; //兵种选择窗口兵种数量
                        GOR.sSelectArmyServices = GOR.sServices[i]; //应用前线真实率
                        GOR.iSelectArmyLv = iCALevel[i];
                        GOR.iSelectArmamentID = GOR.iSelectCityArmyID[i];
                        // Remembers this slot so a later switch to transport mode can restore its
                        // slider.
                        mt = i;
                        break;
                    }
                }
            }
            else
            {
                // Starts single-type mode with the full city count for slot t, both on the move
                // slider and on row 0.
                toggle_cityArmament[t].isOn = true; //兵种确认勾选打勾
                slider_cityArmyMoveChoiceNumber.maxValue = GOR.iCityArmysNum[t]; //指定数量上线变更
                slider_cityArmyMoveChoiceNumber.value = GOR.iCityArmysNum[t]; //指定滑动数据相互更新
                slider_TransportArmamet[t].maxValue = GOR.iCityArmysNum[t];
                slider_TransportArmamet[t].value = GOR.iCityArmysNum[t];
                iSelectArmyNum = GOR.iCityArmysNum[t]; //军队半径单位数量更新
                text_cityArmyChoeceName.text = text_cityArmamentName[t].text; //兵种选择窗口兵种名
                text_cityArmyChoeceLevel.text = text_cityArmamentLevel[t].text;//兵种选择窗口兵种等级
                img_choiceArmament.sprite = img_armament[t].sprite;//兵种选择窗口兵种图片
                text_cityArmyChoecePower.text = "Power：" + iAPower[t]; //兵种选择窗口兵种威力
                text_cityArmyMoveChoiceNumber.text = GOR.LangSystem.Number[GOR.iL] + "：" + GOR.iCityArmysNum[t]; //兵种选择窗口兵种数量
                //运送兵种（0）数据写入处理
                ui_ArmyTransportChoiced[0].SetActive(true);
                iTransportArmamentID[0] = GOR.iSelectCityArmyID[t];
                img_TransportArmamet[0].sprite = img_armament[t].sprite;
                text_TransportName[0].text = text_cityArmamentName[t].text;
                text_TransportLevel[0].text = GOR.g_sArmyLevel[iCALevel[t]];
                iTransportNumber[0] = GOR.iCityArmysNum[t];
                text_TransportNumber[0].text = GOR.LangSystem.Number[GOR.iL] + "：" + GOR.iCityArmysNum[t];
                GOR.sSelectArmyServices = GOR.sServices[t]; //应用前线真实率
                GOR.iSelectArmyLv = iCALevel[t];
                GOR.iSelectArmamentID = GOR.iSelectCityArmyID[t];
                mt = t;
            }
        }
        else
        {
            //定数军队转移
            UIChange(2);
            // Coming from single-type mode, the slot's transport slider is shown with row 0's
            // count so that count is kept; mt is then reset to 999 so this runs once.
            if (mt != 999)
            {
                slider_TransportArmamet[mt].gameObject.SetActive(true);
                slider_TransportArmamet[mt].value = iTransportNumber[0];
                mt = 999;
            }

            // Slots whose count label reads 0 cannot be added. A new slot takes the first hidden
            // row, so with row 0 in use the next one goes to row 1.
            if (toggle_cityArmament[t].isOn == false && text_cityArmamentNumber[t].text != GOR.LangSystem.Number[GOR.iL] + "：0")
            {
                for (int i = 0; i < 5; i++)
                {
                    if (ui_ArmyTransportChoiced[i].activeSelf == false)
                    {
                        ui_ArmyTransportChoiced[i].SetActive(true);
                        iTransportArmamentID[i] = GOR.iSelectCityArmyID[t]; //已选运送兵种ID保存
                        img_TransportArmamet[i].sprite = img_armament[t].sprite; //已选运送兵种图片
                        text_TransportName[i].text = text_cityArmamentName[t].text; //已选运送兵种名UI更改
                        text_TransportLevel[i].text = GOR.g_sArmyLevel[iCALevel[t]]; //已选运送兵种等级UI更改
                        iTransportNumber[i] = (int)slider_TransportArmamet[t].maxValue; //已选兵种数量滑动条online
                        text_TransportNumber[i].text = GOR.LangSystem.Number[GOR.iL] + "：" + iTransportNumber[i];
                        //已勾选兵种Toggle on + 已勾选兵种滑动条激活 + 兵种滑动条上限=兵种数量 + (ID,数量)数据写入
                        toggle_cityArmament[t].isOn = true;
                        slider_TransportArmamet[t].gameObject.SetActive(true);
                        slider_TransportArmamet[t].maxValue = GOR.iCityArmysNum[t];
                        slider_TransportArmamet[t].value = GOR.iCityArmysNum[t];
                        break;

                    }
                }
            }
            //运送兵种数值更新（注销）
            else
            {
                // Clicking a slot that is already ticked removes its row, found by sprite.
                if (toggle_cityArmament[t].isOn == true)
                {
                    toggle_cityArmament[t].isOn = false;
                    for (int i = 0; i < 5; i++)
                    {
                        if (ui_ArmyTransportChoiced[i].activeSelf == true)
                        {
                            if (img_TransportArmamet[i].sprite == img_armament[t].sprite)
                            {
                                iTransportArmamentID[i] = 0;
                                ui_ArmyTransportChoiced[i].SetActive(false);
                                slider_TransportArmamet[t].gameObject.SetActive(false);
                                break;
                            }
                        }
                    }
                }

            }
            UpdateTransportTotal();

        }

    }
    /// <summary>
    /// Always hides the command window first. Case 0 also hides the slot items; case 3 clears the
    /// whole transport selection and the count labels; case 4 hides toggles and sliders but keeps
    /// slot items visible.
    /// </summary>
    public void UIChange(int c)
    {
        ui_cityArmyMilCommand.SetActive(false);
        switch (c)
        {
            case 0:
                {
                    ui_cityArmyMoveChoice.SetActive(false);
                    ui_cityArmyTransport.SetActive(false);
                    for (int i = 0; i < 5; i++)
                    {
                        toggle_cityArmament[i].gameObject.SetActive(false);
                        slider_TransportArmamet[i].gameObject.SetActive(false);
                        goArmamentItem[i].SetActive(false);
                    }
                    break;
                }
            case 1:
                {
                    ui_cityArmyMoveChoice.SetActive(true);
                    ui_cityArmyTransport.SetActive(false);
                    break;
                }
            case 2:
                {
                    ui_cityArmyMoveChoice.SetActive(false);
                    ui_cityArmyTransport.SetActive(true);
                    break;
                }
            case 3:
                {
                    ui_cityArmyMoveChoice.SetActive(false);
                    ui_cityArmyTransport.SetActive(false);
                    for (int i = 0; i < 5; i++)
                    {
                        ui_ArmyTransportChoiced[i].SetActive(false);
                        slider_TransportArmamet[i].gameObject.SetActive(false);
                        // Shows the slot toggles, now all unticked, so a new selection can start
                        // from none.
                        toggle_cityArmament[i].gameObject.SetActive(true);
                        toggle_cityArmament[i].isOn = false;
                        iTransportArmamentID[i] = 0;
                    }
                    text_TransportTotalNumber.text = GOR.LangSystem.Total[GOR.iL] + "：0";
                    text_cityArmyMoveChoiceNumber.text = GOR.LangSystem.Number[GOR.iL] + "：0";
                    break;
                }
            case 4:
                {
                    ui_cityArmyMoveChoice.SetActive(false);
                    ui_cityArmyTransport.SetActive(false);
                    for (int i = 0; i < 5; i++)
                    {
                        toggle_cityArmament[i].gameObject.SetActive(false);
                        slider_TransportArmamet[i].gameObject.SetActive(false);
                    }
                    break;
                }
        }
    }
    /// <summary>
    /// Refuses to move when the count label reads 0 and shows the no-armies message instead.
    /// Otherwise it places the range marker and switches the map to mode 1 with the action editor
    /// shown.
    /// </summary>
    public void CityArmyMoveRangeRaderShow()//已选单兵种移动动作
    {
        if (text_cityArmyMoveChoiceNumber.text == GOR.LangSystem.Number[GOR.iL] + "：0")
        {
            GOR.SYS.iMsgColActive = 1;
            GOR.text_msg.text = GOR.LangSystem.ArmysMoveNo[GOR.iL];
            GOR.ui_msg.SetActive(true);
        }
        else
        {
            Vector3 v = new Vector3(GOR.MAP.fMapX, GOR.MAP.fMapY, 0);
            Vector3 v1 = GOR.vSelectCity - v;
            GOR.sp_rangeRader.SetActive(true);
            // The marker sits at the city's offset from the map position divided by 100: a city at
            // (500, 300) with the map at (100, 100) gives (4, 2).
            GOR.sp_rangeRader.transform.localPosition = new Vector3(v1.x / 100, v1.y / 100);
            // The range follows the service string stored for the chosen slot.
            GOR.SYS.IniRangeRader(GOR.sSelectArmyServices);
            ui_cityArmyMoveChoice.SetActive(false);
            GOR.GUIMapBuild.ui_cityInfo.SetActive(false);
            GOR.goColFullScreen.SetActive(false);
            GOR.ui_actEdit.SetActive(true);
            GOR.iMapMode = 1;
        }
    }
    /// <summary>
    /// Same flow as the single-type move, but the zero check uses the transport total label. GOR's
    /// selection is overwritten with a fixed armament ID, level 1, the "Transport" service and the
    /// summed count.
    /// </summary>
    public void CityArmyTransportRangeRaderShow() //已选转移兵种移动动作
    {
        if (text_TransportTotalNumber.text == GOR.LangSystem.Total[GOR.iL] + "：0") //已选兵种数量0
        {
            GOR.SYS.iMsgColActive = 1;
            GOR.text_msg.text = GOR.LangSystem.ArmysMoveNo[GOR.iL];
            GOR.ui_msg.SetActive(true);
        }
        else //已选兵种数量大于0，进行转移
        {
            GOR.iSelectArmamentID = 26;
            GOR.sSelectArmyServices = "Transport";
            GOR.iSelectArmyLv = 1;
            // Uses the stored total, which UpdateTransportTotal kept in step with the label
            // checked above.
            GOR.iSelectArmyNum = iTransportTotalNumber;
            Vector3 v = new Vector3(GOR.MAP.fMapX, GOR.MAP.fMapY, 0);
            Vector3 v1 = GOR.vSelectCity - v;
            GOR.sp_rangeRader.SetActive(true);
            GOR.sp_rangeRader.transform.localPosition = new Vector3(v1.x / 100, v1.y / 100);
            GOR.SYS.IniRangeRader("Transport");
            ui_cityArmyMoveChoice.SetActive(false);
            GOR.GUIMapBuild.ui_cityInfo.SetActive(false);
            GOR.goColFullScreen.SetActive(false);
            GOR.ui_actEdit.SetActive(true);
            GOR.iMapMode = 1;
        }
    }
}
