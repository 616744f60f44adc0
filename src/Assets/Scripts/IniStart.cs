/*
 * Drives the title scene over a local SQLite database reached through ISE. Start copies Data8.db
 * out of the app package on first run, then restores version, music, language, ad-purchase and
 * Conch settings from PlayerPrefs. A new game runs NewGame, then LoadScene, CountryListSelect and
 * NewData. NewData rebuilds the mode's Country_Mode, Map_Mode and MapArmy_Mode tables and finishes
 * either directly (mode 0) or through IniRegion's random map. LoadGameInfo and LoadGame resume a
 * save instead. iL, iGameMode and iSelectCountryID carry state between these steps, and the
 * connection is closed before every scene change.
 */
using System;
using System.Data;       
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using System.IO;
using Mono.Data.Sqlite;
using I2.Loc;

public class IniStart : MonoBehaviour
{    
   
    /// <summary>
    /// Receives the language name picked by SetLAN and applies it.
    /// </summary>
    public SetLanguage IniSetLanguage;  

    public ISE ISE; 
    public DataVerExe DataVerExe;
    //存儲用        
    public SqliteConnection db;
    //string型の SQL格納用 
    public string sqlStr;
    // コマンド格納用
    public SqliteCommand dbCmd;
    // Database 接続用
    public SqliteDataReader dbReader;


    /// <summary>
    /// Indexed by iM, which holds a track index and not the dropdown value; GameMusicSwitch shows
    /// the mapping.
    /// </summary>
    public AudioSource[] BGM;   
    public GameObject ui_loading;    
    public GameObject ui_meassage;
    public GameObject ui_countrySelect;
    public GameObject ui_ConchStatus;
    public Dropdown dropdown_country;
    public Dropdown dropdown_language;
    public Dropdown dropdown_gameMusic;
    public GameObject goBtn_continuance;
    public Text text_debug;
    public Text[] text_LoadGameMode;
    /// <summary>
    /// Shown when ADStatus is 2 and fewer than 7 days have passed; ui_ADBuyedPermanent1 is shown
    /// when ADStatus is 1.
    /// </summary>
    public GameObject ui_ADBuyedWeek;
    public Text text_ADBuyWeekTime;
    public GameObject ui_ADBuyedPermanent1;

    //初始國
    public int iSelectCountryID;
    //記錄GAME 版本
    public int iGameVersion;    
    //記錄現存記錄
    public int iGameMode;    
    //記錄語言參數
    public int iL;
    //紀錄各存檔的國名ＳＱＬ編號
    public int[] iGameModeCountryID;
    //記錄各存檔的自己國家權力
    public int[] iPlayerAllianceCredit;
    //記錄音樂參數參數
    private int iM;
    //LOAD開關
    private int iniS;

    private void Start()
    {
        // Setting dropdown_gameMusic.value below raises its change event; GameMusicSwitch ignores
        // that event while iniS is 1.
        iniS = 1;

        // The working copy lives in persistentDataPath; once it exists it is kept, so the copy
        // inside the package is read only on first run.
        string appDBPath = Application.persistentDataPath + "/Data8.db";             
        if (!System.IO.File.Exists(appDBPath)) 
        {
            //the path to your database within the android .apk     
            WWW loadDB = new WWW("jar:file://" + Application.dataPath + "!/assets/Data8.db");   
            //loop that keeps the code from advancing until your database is fully loaded.     
            bool migthyLooping = true;     
            // Spins on isDone so the bytes written below are the complete download; the frame is
            // blocked until then.
            while (migthyLooping)     
            {       
                if (loadDB.isDone) 
                {         
                    migthyLooping = false;       
                }     
            }     
            //copy the database from the .apk     
            System.IO.File.WriteAllBytes(appDBPath,loadDB.bytes);   
        }       

        //SqliteConnectionで新規にDataSourceを作る
        db = new SqliteConnection("Data Source=" + appDBPath);

        ISE.DBConnection();

        // Example: a fresh install reads 0, hides the continue button and stores 220, so the
        // button shows from the next launch on; any value other than 220 is handled the same way.
        iGameVersion = PlayerPrefs.GetInt("GameVersion", 0);

        //如果現存記錄的版本號[GameVersion]不等於目前遊戲版本號
        if (iGameVersion != 220)
        {
            goBtn_continuance.SetActive(false);
            PlayerPrefs.SetInt("GameVersion",220);
        }
        else
        {
            goBtn_continuance.SetActive(true);
        }  

        // Defaults to 1. Dropdown values 0 and 1 both give track index 0, and values above 1 give
        // value minus 2: a stored 3 gives BGM[1].
        iM = PlayerPrefs.GetInt("GameMusic", 1);
        dropdown_gameMusic.value = iM;

        if (iM == 1) 
        { 
            iM = 0;
        }
        else if(iM>1)
        {
            iM  = iM - 2;
        }

        //讀取現存的語系記錄
        iL = PlayerPrefs.GetInt("Language", 555);

        if (iL==555)
        {

            text_debug.text = Convert.ToString(Application.systemLanguage);

            // Languages not listed fall to 0; Chinese and ChineseTraditional both give 2, and no
            // case gives 18. The result also serves as the dropdown index and the SetLAN case, so
            // all three orders must stay in step.
            switch (Application.systemLanguage)
            {

                default: iL = 0; break;
                case SystemLanguage.ChineseSimplified: iL = 1; break;
                case SystemLanguage.Chinese: iL = 2; break;
                case SystemLanguage.ChineseTraditional: iL = 2; break;
                case SystemLanguage.French: iL = 3; break;
                case SystemLanguage.Spanish: iL = 4; break;
                case SystemLanguage.Portuguese: iL = 5; break;
                case SystemLanguage.Russian: iL = 6; break;
                case SystemLanguage.Arabic: iL = 7; break;
                case SystemLanguage.German: iL = 8; break;
                case SystemLanguage.Japanese: iL = 9; break;
                case SystemLanguage.Turkish: iL = 10; break;
                case SystemLanguage.Korean: iL = 11; break;
                case SystemLanguage.Italian: iL = 12; break;
                case SystemLanguage.Indonesian: iL = 13; break;
                case SystemLanguage.Polish: iL = 14; break;
                case SystemLanguage.Unknown: iL = 15; break;
                case SystemLanguage.Thai: iL = 16; break;
                case SystemLanguage.Vietnamese: iL = 17; break;
                case SystemLanguage.Dutch: iL = 19; break;
                case SystemLanguage.Greek: iL = 20; break;
                case SystemLanguage.Czech: iL = 21; break;
                case SystemLanguage.Bulgarian: iL = 22; break;
                case SystemLanguage.Slovak: iL = 23; break;
            }          

            PlayerPrefs.SetInt("Language", iL);

        }

        // SetLAN and the dropdown get the full index before the clamp below.
        SetLAN(iL);

        dropdown_language.value = iL;

        // Country name columns run from CountryN0 to CountryN12 (see the insert in CountryList),
        // so higher indexes read database text from column 0. Example: Thai is 16, so the UI is
        // Thai but country names come from CountryN0.
        if (iL > 12)
        {
            iL = 0;
        }

       
        int iADStatus;
        iADStatus = PlayerPrefs.GetInt("ADStatus", 0);
        if (iADStatus == 1)
        {
            ui_ADBuyedPermanent1.SetActive(true);
        }
        else if(iADStatus == 2)
        {
            DateTime ADDateF;
            // Parsed with Convert.ToDateTime; if the key is missing, the default string is used.
            ADDateF = Convert.ToDateTime(PlayerPrefs.GetString("ADBuyeDateTime", "2017-11-24"));
            // Days counts whole days. Example: bought 9 days ago gives 9 ≥ 7, so the status drops
            // to 0 and no panel shows; bought 3 days ago shows the purchase date and that date
            // plus 7.
            if (DateTime.Now.Subtract(ADDateF).Days >=7)
            {
                PlayerPrefs.SetInt("ADStatus", 0);
            }
            else
            {
                ui_ADBuyedWeek.SetActive(true);
                text_ADBuyWeekTime.text = ADDateF.ToShortDateString().ToString() + " - " + ADDateF.AddDays(7).ToShortDateString().ToString();
            }

        }

        // Both 1 and 2 show the panel; CountryList and NewData move between these values.
        if (PlayerPrefs.GetInt("ConchStatus", 0) != 0)
        {
            ui_ConchStatus.SetActive(true);
        }
        // From here on, dropdown changes count as user input.
        iniS = 0;
    }  
    
    /// <summary>
    /// m is the save slot; mode 2 has no country choice, so the list is filled only for the other
    /// modes, and the message panel shows in both cases.
    /// </summary>
    public void NewGame(int m)
    {
        
        PlayerPrefs.SetInt("GameMode", m);
        iGameMode = m;
        if (m != 2){  CountryList(); }        
        ui_meassage.SetActive(true);

    }

    public void LoadScene()
    {
        // Mode 2 skips country selection and starts with country 0, which NewData's guard lets
        // through for that mode.
        if (iGameMode == 2)
        {
            iSelectCountryID = 0;        
            NewData();
        }
        else
        {
            ui_countrySelect.SetActive(true);
        }
    }

    public void LoadGameInfo()
    {
        int Num = 0;
        // One System row per save slot, read in order. The row position Num indexes
        // text_LoadGameMode, iGameModeCountryID and iPlayerAllianceCredit and also names the
        // Country_Mode table, so there must be no more rows than those arrays hold.
        ISE.DBCR("SELECT strftime('%Y . %m',StartDate) as SD,strftime('%Y . %m',Date) as DD,strftime('%Y',Date) as D,PlayerCountryID,PlayerAllianceCredit FROM System");
        // SQL（SELECT）実行。結果は DataReader に格納される。
        while (ISE.dbReader.Read())
        {
            //檢查年分是否為開始年,如果是代表不存在
            string sYear = ISE.dbReader["D"].ToString();

            // A save whose year is still 1913 shows "None", and LoadGame then refuses that slot.
            if (sYear != "1913")
            {
                string sDDate = ISE.dbReader["DD"].ToString();
                string sSDate = ISE.dbReader["SD"].ToString();
                string sCountry = string.Empty;
                string sAlliance = string.Empty;
                int iCID = ISE.dbReader.GetInt16(ISE.dbReader.GetOrdinal("PlayerCountryID"));
                iGameModeCountryID[Num] = iCID;
                iPlayerAllianceCredit[Num] = ISE.dbReader.GetInt16(ISE.dbReader.GetOrdinal("PlayerAllianceCredit"));
                // Slot 2 shows only the two dates. The other slots add the country name from the
                // current language column and, when Alliance is not 0, the alliance name.
                if (Num != 2)
                {
                    // Uses the second reader because the outer loop is still reading dbReader.
                    ISE.DBCR2("SELECT CountryN" + iL + ",Alliance" + " FROM  Country_Mode" + Num + " where CountryID=" + iCID);
                    if (ISE.dbReader2.Read())
                    {
                        int aNo = ISE.dbReader2.GetInt16(ISE.dbReader2.GetOrdinal("Alliance"));
                        if (aNo != 0)
                        {
                            // The single value from DBCS is read back from ISE.sqlObj.
                            ISE.DBCS("SELECT Name" + iL + " FROM Alliance WHERE ID = " + aNo);
                            sAlliance = Convert.ToString(ISE.sqlObj);
                        }                       
                        sCountry = ISE.dbReader2["CountryN" + iL].ToString();
                    }
                    // Three lines: the date range, then the country, then the alliance, which
                    // stays empty when Alliance is 0.
                    text_LoadGameMode[Num].text = sSDate + "  >>>  " + sDDate + "\n" + sCountry + "\n" + sAlliance;
                }
                else
                {
                    text_LoadGameMode[Num].text = sSDate + "  >>>  " + sDDate;
                }
            }
            else
            {
                text_LoadGameMode[Num].text = ("None");
            }
            ++Num;         
                   
        }
              
    }

    public void LoadGame(int m)
    {    
        // Relies on LoadGameInfo having filled the text and arrays for slot m.
        if(text_LoadGameMode[m].text != "None")
        {

            // The Main scene gets the mode, country and credit through PlayerPrefs; the connection
            // is closed before the scene loads.
            PlayerPrefs.SetInt("GameMode", m);
            PlayerPrefs.SetInt("PlayerCountryID", iGameModeCountryID[m]);
            PlayerPrefs.SetInt("PlayerCredit", iPlayerAllianceCredit[m]);
            ui_loading.SetActive(true);
            //SQLite を閉じます
            ISE.db.Close();
            SceneManager.LoadScene("Main");
        }
        
    }
   
    public void GameMusicSwitch()
    {
        // Skips the event raised while Start sets the dropdown.
        if (iniS == 0)
        {     
            
            PlayerPrefs.SetInt("GameMusic", dropdown_gameMusic.value);
             
            // Example: 0 stops the current track; 1 and 2 both play BGM[0]; 4 stops BGM[iM] and
            // plays BGM[2]. iM always ends as the index to stop next time.
            int newMusic = dropdown_gameMusic.value;

            //播放音樂    
            if (newMusic == 0)
            {
                BGM[iM].Stop();
            }
            else if (newMusic == 1)
            {
                BGM[iM].Stop();
                BGM[0].Play();
                iM = 0;
            }
            else
            {
                BGM[iM].Stop();
                iM = newMusic - 2;
                BGM[iM].Play();
            }

        }
    }

    public void LanguageSwitch()
    {
        // Saves and applies the full index, then clamps iL for the database columns, as Start
        // does.
        PlayerPrefs.SetInt("Language", dropdown_language.value);
        iL = dropdown_language.value;
        SetLAN(iL);
          

        if (iL > 12)
        {        
            iL = 0;     
        }
    }

    /// <summary>
    /// Maps a language index to the name given to IniSetLanguage; an index outside 0 to 25 leaves
    /// LAN empty.
    /// </summary>
    public void SetLAN(int x)
    {
        string LAN = string.Empty;
        switch (x)
        {
            case 0: LAN = "English"; break;
            case 1: LAN = "Chinese (Simplified)"; break;
            case 2: LAN = "Chinese (Traditional)"; break;
            case 3: LAN = "French"; break;
            case 4: LAN = "Spanish"; break;
            case 5: LAN = "Portuguese"; break;
            case 6: LAN = "Russian"; break;
            case 7: LAN = "Arabic"; break;
            case 8: LAN = "German"; break;
            case 9: LAN = "Japanese"; break;
            case 10: LAN = "Turkish"; break;
            case 11: LAN = "Korean"; break;
            case 12: LAN = "Italian"; break;
            case 13: LAN = "Indonesian"; break;
            case 14: LAN = "Polish"; break;
            case 15: LAN = "Persian"; break;
            case 16: LAN = "Thai"; break;
            case 17: LAN = "Vietnamese"; break;
            case 18: LAN = "Albanian"; break;
            case 19: LAN = "Dutch"; break;
            case 20: LAN = "Greek"; break;
            case 21: LAN = "Czech"; break;
            case 22: LAN = "Bulgariaa"; break;
            case 23: LAN = "Slovak"; break;
            case 24: LAN = "Croatian"; break;
            case 25: LAN = "Bosnian"; break; 
            
        }
        IniSetLanguage._Language = LAN;
        IniSetLanguage.ApplyLanguage();
    }

    public void CountryListSelect()
    { 
        // Matches the shown caption against the current language column. Single quotes are doubled
        // so a name like d'X becomes d''X inside the SQL literal.
        ISE.DBCR("SELECT CountryID FROM Country_Source where CountryN" + iL + "= '"+ dropdown_country.captionText.text.Replace("'", "''") +"'");
        if (ISE.dbReader.Read())
        {
            iSelectCountryID = ISE.dbReader.GetInt16(ISE.dbReader.GetOrdinal("CountryID"));
        }
        else
        {
            // No match, such as for the blank first option, gives 0, which NewData treats as no
            // selection outside mode 2.
            iSelectCountryID = 0;      
        }
    }

    public void CountryList()
    {
        dropdown_country.options.Clear();        
        // A blank first entry keeps any real country from being preselected.
        Dropdown.OptionData _option = new Dropdown.OptionData();
        _option.text = string.Empty;
        dropdown_country.options.Add(_option);

        //如果解鎖海螺國,並且該金鑰資料為未曾使用
        if (PlayerPrefs.GetInt("ConchStatus", 0) == 1)
        {
            // Status 1 adds the CountryID 87 rows to both source tables if they are absent, then
            // moves to status 2; status 0 removes them; status 2 leaves the tables as they are.
            ISE.DBCR("SELECT CountryID FROM Country_Source where CountryID=87");
            //檢查[海螺國]是否存在
            if (!ISE.dbReader.Read())
            {
                ISE.DBCN("INSERT INTO Country_source(CountryID,CountryN0,CountryN1,CountryN2,CountryN3,CountryN4,CountryN5,CountryN6,CountryN7,CountryN8,CountryN9,CountryN10,CountryN11,CountryN12,Policy,Popular,Money,LGDP,AGDP,IGDP,BGDP,AArmamentID,RArmamentID,FArmamentID,NArmamentID,SArmamentID,ColorR,ColorG,ColorB,Alliance) VALUES (87,'Conch International Union','海螺国际联盟','海螺國際聯盟','Union internationale conque','Unión Internacional Concha','União Internacional da Concha','Международный союз Раковин','قوقع الاتحاد الدولي','Conch International Union','巻き貝国際連合','Conch Uluslararası Birliği','조가 비 국제 연합','conchiglia unione internazionale',3,60,0,10,20,20,20,1,6,11,20,25,0,102,204,0)");
                ISE.DBCN("INSERT INTO Map_Source (Alliance,Area,Capital,Domain,x_axis,y_axis,CountryID,CityName0,CityName1,CityName2,CityName3,CityName4,CityName5,CityName6,CityName7,CityName8,CityName9,CityName10,CityName11,CityName12,Place,Livelihood,Agriculture,Industry,Business,Army,Fighter,Warship,Submarine,Recruit) VALUES (0,1,1,112,4417.644,5250.096,87,'Key West','基韦斯特','基韋斯特','Key West','Key West','Key West','Key West','Key West','Key West','Key West','Key West','Key West','Key West',2,60,70,1000,70,30000,50,10,10,0)");
            }
            //更改Status為已經使用海螺金鑰
            PlayerPrefs.SetInt("ConchStatus", 2);
        }
        //如果不解鎖海螺國
        else if (PlayerPrefs.GetInt("ConchStatus", 0) == 0)
        {
            ISE.DBCR("SELECT CountryID FROM Country_Source where CountryID=87");
            //如果[海螺國]存在刪除
            if (ISE.dbReader.Read()) 
            {                
                // These deletes match on the English names, not on CountryID.
                ISE.DBCN(" DELETE FROM Country_source Where CountryN0='Conch International Union'");      
                ISE.DBCN(" DELETE FROM Map_source Where CityName0 ='Key West'");  
            }
        }

        // Same clamp as in Start, since only columns up to CountryN12 are read.
        if (iL > 12)
        {
            iL = 0;
        }

        // The list is ordered by the same language column it shows.
        ISE.DBCR("SELECT CountryN" + iL + " FROM Country_Source order by CountryN"+iL);
        // SQL（SELECT）実行。結果は DataReader に格納される。
        while (ISE.dbReader.Read())
        {       
            _option = new Dropdown.OptionData();
            _option.text = ISE.dbReader["CountryN" + iL].ToString();
            dropdown_country.options.Add(_option);
        }

    }

    public void NewData()
    {
        // Proceeds when a country was picked, or for mode 2, where none is picked.
        if(iSelectCountryID!=0 || iGameMode == 2 )
        {
            // Each mode table is paired with its _source table through ISE.SqlCopy before any
            // change for this mode.
            ISE.SqlCopy("Country_Mode" + iGameMode, "Country_source");
            ISE.SqlCopy("Map_Mode" + iGameMode, "Map_source");
            ISE.SqlCopy("MapArmy_Mode" + iGameMode, "MapArmy_source");

            //把玩家國家屬性寫入資料庫
            ISE.DBCN("UPDATE System SET PlayerAllianceCredit = 2,PlayerCountryID = " + iSelectCountryID + " where ModeID =" + iGameMode);
            PlayerPrefs.SetInt("PlayerCredit", 3);            
            PlayerPrefs.SetInt("PlayerCountryID", iSelectCountryID);    

                   

            //如果現在是解鎖狀態
            if (PlayerPrefs.GetInt("ConchStatus", 0) == 2 && iSelectCountryID != 87)
            {
                //就把OPTION解鎖狀態改為1，並把所選的存檔[任何一個]的海螺國資料刪除。
                PlayerPrefs.SetInt("ConchStatus", 1);
                ISE.DBCN(" DELETE FROM Country_source Where CountryN0='Conch International Union'");
                ISE.DBCN(" DELETE FROM Map_source Where CityName0 ='Key West'");
                ISE.DBCN(" DELETE FROM Country_Mode" + iGameMode + " Where CountryN0='Conch International Union'");
                ISE.DBCN(" DELETE FROM Map_Mode" + iGameMode + " Where CityName0 ='Key West'");
                
            }

            // Mode 0 keeps the copied map; the other modes go through IniRegion, which ends with
            // the same close-and-load steps.
            if (iGameMode != 0)
            {
                IniRegion();
            }
            else
            {
                //把對應的屬性寫入該模式
                ISE.DBCN("UPDATE Country_Mode" + iGameMode + " SET Policy=5 where CountryID=" + iSelectCountryID);
                // The player's country in mode 0 gets Policy 5 and Recruit 0 before the date is
                // set and the scene loads.
                ISE.DBCN("UPDATE Map_Mode" + iGameMode + " SET Recruit=0 where CountryID=" + iSelectCountryID);          
               
                //把開始年份改為1914
                ISE.DBCN("UPDATE System SET Date=date('1914-01-01') where ModeID =" + iGameMode);
                //讀取讀取畫面
                ui_loading.SetActive(true);
                //SQLite を閉じます
                ISE.db.Close();
                //讀取遊戲場景
                SceneManager.LoadScene("Main");
               
            }

        }
    }

    private void IniRegion()
    {
        //把所有國家的聯盟設定為沒有聯盟
        ISE.DBCN("UPDATE Country_Mode" + iGameMode + " SET Alliance=0");
        //把所有國家的敵方國家編號設定為0 無敵方戰爭,把空軍海軍陸軍防守艦隊設定為預設編號
        ISE.DBCN("UPDATE Country_Mode" + iGameMode + " SET Enemy1=0,Enemy2=0,AArmamentID=1,RArmamentID=6,FArmamentID=11,NArmamentID=16,SArmamentID=21 where CountryID!=87");

        // For each city, picks a random CountryID from 1 to 86 (Range excludes its upper int
        // bound) and reads that country's alliance; if no row comes back, Convert.ToInt16 of the
        // null result gives 0.
        ISE.DBCR("SELECT  CityName0,CityID FROM Map_Mode" + iGameMode);
        while (ISE.dbReader.Read())
        {
            int cityID = ISE.dbReader.GetInt16(ISE.dbReader.GetOrdinal("CityID"));
            string cityN = ISE.dbReader["CityName0"].ToString();
            //取得隨機國名編號
            int cID = UnityEngine.Random.Range(1, 87);
            //使用隨機的編號去取得聯盟編號
            ISE.DBCS("SELECT Alliance FROM Country_Mode" + iGameMode + " where CountryID=" + cID);

            int alliance = Convert.ToInt16(ISE.sqlObj);

            //取得隨機兵力      
            int army = UnityEngine.Random.Range(0, 100001);
            //把海螺島嶼的設定為海螺國        
            if (cityN == "Key West")
            {
                cID = 87;
            }
            //把聯盟隨機編號賦予國家
            ISE.DBCN("UPDATE Map_Mode" + iGameMode + " SET CountryID=" + cID + ",Alliance=" + alliance + ",Livelihood=0,Agriculture=0,Industry=0,Business=0,Army=" + army + ",Armor=0,Fighter=0,Warship=0,Submarine=0 where CityName0 !='Key West' and CityID=" + cityID);
        }
        

        // Outside mode 2, a player country left with no city after the shuffle gets city 271, with
        // no capital and no alliance.
        if (iGameMode != 2)
        {
            ISE.DBCR("SELECT CityID FROM Map_Mode"+ iGameMode + " where CountryID="+ iSelectCountryID+ " limit 1");
            if (!ISE.dbReader.Read())
            {
                ISE.DBCN("UPDATE Map_Mode" + iGameMode + " SET CountryID=" + iSelectCountryID + ",Capital=0,Alliance=0 where CityID=271");
            }
            
        }

        // Deletes every country left with no city; the inner query uses dbReader2 so the outer
        // read can go on.
        ISE.DBCR("SELECT CountryID FROM Country_Mode" + iGameMode);
        while (ISE.dbReader.Read())
        {
            int iCID = ISE.dbReader.GetInt16(ISE.dbReader.GetOrdinal("CountryID"));
            //國家裡如果沒有任何城市編號，代表國家不存在
            ISE.DBCR2("SELECT CityID FROM Map_Mode"+ iGameMode + " where CountryID=" + iCID + " limit 1");
            if (!ISE.dbReader2.Read())
            {
                //刪除不存在的國家
                ISE.DBCN(" DELETE FROM Country_Mode" + iGameMode + " Where CountryID =" + iCID);                
            }
        }


        //把政策寫到模式內
        ISE.DBCN("UPDATE Country_Mode" + iGameMode + " SET Policy=0,Alliance=0 where CountryID=" + iSelectCountryID);//政策類別
        // The player's cities also get alliance 0, so they match the country row updated just
        // above.
        ISE.DBCN("UPDATE Map_Mode" + iGameMode + " SET Alliance=0 where CountryID=" + iSelectCountryID);
        //把啟用供兵功置為0
        ISE.DBCN("UPDATE Map_Mode" + iGameMode + " SET Recruit=0 where CountryID=" + iSelectCountryID);
        //把開始年份改為1914
        ISE.DBCN("UPDATE System SET Date=date('1914-01-01') where ModeID =" + iGameMode);

        //讀取讀取畫面
        ui_loading.SetActive(true);
        //SQLite を閉じます
        ISE.db.Close();
        //讀取遊戲場景
        SceneManager.LoadScene("Main");

    }

    public void BtnURLOpen()
    {
        // ChineseSimplified and Chinese open one profile page; every other language,
        // ChineseTraditional included, opens the other.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                Application.OpenURL("http://weibo.com/1000000000");
                break;

            case SystemLanguage.Chinese:
                Application.OpenURL("http://weibo.com/1000000000");
                break;

            default:
                Application.OpenURL("https://twitter.com/ExampleGameDev");
                break;
        }
    }

    public void BtnURLMoreGame(int i)
    {
        // Only 0, 1 and 2 open a store page; any other value does nothing.
        switch (i)
        {
            case 0:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ww");
                break;

            case 1:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sdw");
                break;

            case 2:
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gps");
                break;

        }
    }

    public void GameQuit()
    {
        // Closes the connection before quitting.
        ISE.db.Close();
        Application.Quit();
    }

    public void LoadTutorial()
    {

        // Same close-then-load order as the other scene changes.
        ui_loading.SetActive(true);
        //SQLite を閉じます
        ISE.db.Close();
        //讀取遊戲場景
        SceneManager.LoadScene("Tutorial");

    }


}
