/*
 * Keeps a wrap-around world map of 2048-unit tiles on screen by holding at most four tile slots
 * around the camera point fMapX/fMapY, and fills each tile with pooled city and army icons read
 * from the game database. MapRefresh works out which tiles the view corners need, frees slots that
 * are no longer needed, and hands each new tile to CheckRepeatToAdd, then MapUnitAdd, then
 * IniMapChildUnit. Every camera jump (player capital, idle army, city cycling, fixed areas) sets
 * fMapX/fMapY and the scale, then calls ReBuildMap and ActEditQuit. An optional overlay tints land
 * regions by owning country. Loop counters and query results live in shared fields, so these
 * methods are not reentrant.
 */
using UnityEngine;
using UnityEngine.UI;
public class MAP : MonoBehaviour {
    public GOR GOR;

    /// <summary>
    /// Slot g of go_mapUnit, spr_mapUnitSprite and iMapUnit together describe one loaded tile; all
    /// three arrays are indexed 0 to 3.
    /// </summary>
    public GameObject[] go_mapUnit;             //地圖拼圖容器
    public SpriteRenderer[] spr_mapUnitSprite;  //畫圖拼圖資料

    public Text textScale;                      //地圖縮放比大小文字
    public GameObject goPlayerFreeArmy;         //地圖閒置部隊提示符號

    public GameObject[] MapLand;                //地圖上色容器改成國土方式
    public GameObject MapLandColor;             //地圖上色小美化容器

    /// <summary>
    /// Tile index held by each slot, or 999 when the slot is free; index = column + row * 8.
    /// </summary>
    public int[] iMapUnit;                      //地圖拼圖編號
    /// <summary>
    /// Tiles needed by the current view, in the order left-upper, right-upper, left-lower,
    /// right-lower; two or all four entries can be the same tile.
    /// </summary>
    public int[] iMapNewU;                      //地圖拼圖的編號重新檢查容器

    /// <summary>
    /// Half the view width in scaled map units, with the half height fixed at 500; at 1920x1080 the
    /// integer sum gives 1920*500/1080 = 888.
    /// </summary>
    public int iW;                              //地圖單位偏移量

    /// <summary>
    /// 1 when the left view edge crosses x = 0, so the left tiles wrap to column 7. iRSide is -1
    /// when the right edge passes the far end, so the right tiles wrap to column 0. These values
    /// are also passed to MapUnitAdd as the world-width shift.
    /// </summary>
    public int iLSide;                          //地圖左側
    public int iRSide;                          //地圖右側

    /// <summary>
    /// Current zoom factor; world positions are multiplied by it, while database and tile-local
    /// coordinates stay unscaled.
    /// </summary>
    public float iScale;                        //地圖縮放比
    public int iScaleVar;                       //地圖縮放比觸發量
    public int iScaleMax;                       //地圖縮放比最大值
    public int iScaleMin;                       //地圖縮放比最小值

    /// <summary>
    /// Camera centre in unscaled map units; MapRefresh wraps X into the range 0 to 16384 (8 columns
    /// * 2048).
    /// </summary>
    public float fMapX;
    public float fMapY;

    /// <summary>
    /// Shared loop counter: CheckRepeatToAdd loops on it, and so do the MapRefresh loops that run
    /// before it, so any new callee of these loops must not touch i.
    /// </summary>
    int i;                      //for
    int x;                      //for
    int re;                     //repeat幫助了
    int iURow;                  //地圖橫軸編號
    float fRight;               //取得右牆標
    float fLeft;                //取得左牆標
    float fTop;                 //取得上牆標
    float fBottom;              //取得下牆標
    int place;
    float xa;
    float ya;
    int countryID;
    string cityID;
    string cityName;
    int iRecruit;
    int iConcentrate;
    int ipool;
    int MCountryID;
    string AID;
    string Services;
    string Number;
    int Level;
    string act;
    int Action;
    int iArmament;
    int imap;
    string domainNum;
    string domainCountryID;
    float domainCR;
    float domainCG;
    float domainCB;
    /// <summary>
    /// Reused scratch vectors: uCenter is scaled in MapUnitAdd but unscaled in IniMapChildUnit, so
    /// each method sets it again before use.
    /// </summary>
    Vector3 uCenter;
    Vector3 sCenter;
    Vector3 vOffset;
    Vector3 cCenter;
    public GameObject ColliderFullScreen;

    /// <summary>
    /// When true, ReBuildMap recolours the land overlay and MapRefresh moves it along with the
    /// camera.
    /// </summary>
    public bool boolMapBigColor;                //開啟國家勢力分布
    public GameObject goMapBigColoer;

    /// <summary>
    /// Upper bound for the next CCityPosPlayer search; each successful call lowers it to the city
    /// it found.
    /// </summary>
    public int iCCityPosID;                     //轉換城市檢索編號

    #region 國土上色
    /// <summary>
    /// Goes through the children of the first 48 MapLand containers; each child's name is used as a
    /// DomainBig value. The first city in that region gives the reference country. If any city in
    /// the region belongs to another country, the region is drawn faint white (alpha 0.14).
    /// Otherwise it takes the country's RGB, converted from 0-255 to 0-1 (255 gives 1.0, 128 about
    /// 0.502), at alpha 0.31.
    /// </summary>
    public void MapColorRefresh()
    {
        if(boolMapBigColor==true)
        {
            for (imap = 0; imap < 48; imap++)
            {
                for (i = 0; i < MapLand[imap].transform.childCount; i++)
                {
                    domainNum = MapLand[imap].transform.GetChild(i).name;
                    //查詢此部分國土是否有同國以外的城市
                    GOR.ISE.DBCS("SELECT CountryID FROM Map_Mode" + GOR.iGameMode + " where DomainBig =" + domainNum + " limit 1 ");
                    // The second query depends on this country ID, so these two queries must run
                    // in this order.
                    domainCountryID = System.Convert.ToString(GOR.ISE.sqlObj);
                    GOR.ISE.DBCR("SELECT CityID FROM Map_Mode" + GOR.iGameMode + " where DomainBig =" + domainNum + " and CountryID !=" + domainCountryID + " limit 1");
                    if (GOR.ISE.dbReader.Read() == true)
                    {
                        MapLand[imap].transform.GetChild(i).GetComponent<SpriteRenderer>().color = new UnityEngine.Color(1, 1, 1, 0.14f);
                    }
                    //沒有通通上色
                    else
                    {
                        GOR.ISE.DBCR("SELECT ColorR,ColorG,ColorB FROM Country_Mode" + GOR.iGameMode + " where CountryID =" + domainCountryID);
                        GOR.ISE.dbReader.Read();
                        domainCR = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorR")) / 255f;
                        domainCG = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorG")) / 255f;
                        domainCB = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ColorB")) / 255f;
                        MapLand[imap].transform.GetChild(i).GetComponent<SpriteRenderer>().color = new UnityEngine.Color(domainCR, domainCG, domainCB, 0.31f);
                    }
                }
            }
        }
    }
    #endregion

    #region 初始化或改變解析度、縮放比重整地圖位置
    public void MapRefresh()
    {
        // Integer arithmetic, so the result is truncated before it is stored.
        iW = (Screen.width * 500 / Screen.height);//依照螢幕解析度判定單位偏移量

        //判定X地圖座標位置
        if (fMapX < 0)
        {
            // Wraps the camera around the 16384-unit world width, so that scrolling past either
            // edge continues on the other side.
            fMapX += 16384;
        }
        else if (fMapX > 16384)
        {
            fMapX -= 16384;
        }

        //左右兩側設為顯示中心模式
        if (fMapX * iScale < iW)
        {
            iLSide = 1;
            iRSide = 0;
        }
        else if (fMapX * iScale > 16384 * iScale - iW)
        {
            iLSide = 0;
            iRSide = -1;
        }
        else
        {
            iLSide = 0;
            iRSide = 0;
        }
        //地圖新編號
        iMapNewU[0] = (int)((fMapX * iScale - iW) / (2048 * iScale)) + (int)((fMapY * iScale + 500) / (2048 * iScale)) * 8 + iLSide * 7;
        iMapNewU[1] = (int)((fMapX * iScale + iW) / (2048 * iScale)) + (int)((fMapY * iScale + 500) / (2048 * iScale)) * 8 + iRSide * 8;
        iMapNewU[2] = (int)((fMapX * iScale - iW) / (2048 * iScale)) + (int)((fMapY * iScale - 500) / (2048 * iScale)) * 8 + iLSide * 7;
        iMapNewU[3] = (int)((fMapX * iScale + iW) / (2048 * iScale)) + (int)((fMapY * iScale - 500) / (2048 * iScale)) * 8 + iRSide * 8;

        //清空編號不吻合的地圖拼圖
        for (i = 0; i < 4; i++)
        {
            // re stays 1 unless this slot's tile is still among the four needed tiles.
            re = 1;
            if (iMapUnit[i] != 999)
            {
                for (x = 0; x < 4; x++)
                {
                    if (iMapUnit[i] == iMapNewU[x])
                    { re = 0; }
                }
                if (re == 1)
                {
                    // The slot's tile is no longer needed: its objects go to GSetFalseALL, the
                    // slot is parked at a fixed x to the right, and it is marked free.
                    GOR.SYS.GSetFalseALL(go_mapUnit[i]);
                    go_mapUnit[i].transform.position = new Vector3((10240 + iW) / 100f, 0, 0);
                    iMapUnit[i] = 999;
                }
            }
        }

        //重新排序國土外框
        if(boolMapBigColor==true)
        {
            // Moves the overlay opposite to the scaled camera, in the same /100 units that the
            // tiles use.
            MapLandColor.transform.position = new Vector3((-fMapX * iScale / 100), (-fMapY * iScale / 100), 0f);
        }
        
        // The matching side flag goes with each corner so that a wrapped tile is drawn one world
        // width to the left or right. Duplicate tiles are skipped inside CheckRepeatToAdd.
        CheckRepeatToAdd(iMapNewU[0], iLSide);
        CheckRepeatToAdd(iMapNewU[1], iRSide);
        CheckRepeatToAdd(iMapNewU[2], iLSide);
        CheckRepeatToAdd(iMapNewU[3], iRSide);
    }
    #endregion

    #region 檢查地圖的更新狀態
    /// <summary>
    /// Loads tile iM only if no slot already holds it, and uses the first free (999) slot. If all
    /// four slots are taken, the tile is silently not loaded. The break after MapUnitAdd stops one
    /// tile from filling several slots.
    /// </summary>
    public void CheckRepeatToAdd(int iM, int iSide)
    {
        re = 0;
        for (i = 0; i < 4; i++)
        {
            if (iMapUnit[i] == iM)
            {
                re = 1;
                break;
            }
        }
        if (re == 0)
        {
            for (i = 0; i < 4; i++)
            {
                if (iMapUnit[i] == 999)
                {
                    iMapUnit[i] = iM;
                    MapUnitAdd(i, iSide);
                    break;
                }
            }
        }
    }
    #endregion

    #region 新增地圖拼圖
    /// <summary>
    /// Gives slot g its sprite from GOR.img_map_worldX6 and names it after the tile index. It
    /// places the tile at its scaled centre minus the scaled camera, divided by 100. An iSide of 1
    /// shifts the tile left by one scaled world width and -1 shifts it right. For tile 27 at scale
    /// 2 with iSide 0, the centre is (3*4096+2048, 3*4096+2048).
    /// </summary>
    public void MapUnitAdd(int g, int iSide)
    {
        spr_mapUnitSprite[g].sprite = GOR.img_map_worldX6[iMapUnit[g]];
        go_mapUnit[g].name = System.Convert.ToString(iMapUnit[g]);
        iURow = (iMapUnit[g] / 8);//算出地圖橫列編號
        //拼圖中心座標
        uCenter = new Vector3((iMapUnit[g] - iURow * 8) * 2048 * iScale + 1024 * iScale - iSide * 16384 * iScale, iURow * 2048 * iScale + 1024 * iScale, 0);
        sCenter = new Vector3(fMapX * iScale, fMapY * iScale, 0);
        vOffset = uCenter - sCenter;
        go_mapUnit[g].transform.position = new Vector3(vOffset.x / 100, vOffset.y / 100, 0);
        IniMapChildUnit(g);//開啟子容器物件
    }
    #endregion

    #region 子物件(模型/城市)的地圖繋結法則與設定法
    /// <summary>
    /// Fills slot u with one pooled icon per city and per army whose unscaled coordinates lie
    /// strictly inside the tile's 2048-unit square. Each icon is parented to the tile and given a
    /// local offset of (position - tile centre)/100. Objects sitting exactly on a tile edge match
    /// neither neighbouring tile.
    /// </summary>
    public void IniMapChildUnit(int u)
    {
        iURow = (iMapUnit[u] / 8);//算出地圖橫列編號

        //城市
        //拼圖中心座標
        uCenter = new Vector3((iMapUnit[u] - iURow * 8) * 2048 + 1024, iURow * 2048 + 1024, 0);
        //拼圖座標邊界設定
        fRight = uCenter.x + 1024;
        fLeft = uCenter.x - 1024;
        fTop = uCenter.y + 1024;
        fBottom = uCenter.y - 1024;

        // The column CityName plus GOR.iL picks the localized name column, and the same suffix is
        // used when reading it below.
        GOR.ISE.DBCR("SELECT x_axis,y_axis,Place,CountryID,CityID,Recruit,Concentrate,CityName" + GOR.iL + " FROM Map_Mode" + GOR.iGameMode + " where " + fRight + ">x_axis and x_axis>" + fLeft + " and " + fTop + ">y_axis and y_axis>" + fBottom);
        while (GOR.ISE.dbReader.Read())
        {
            //取得基礎屬性
            place = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Place"));
            xa = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
            ya = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
            countryID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CountryID"));
            cityID = GOR.ISE.dbReader["CityID"].ToString();
            cityName = GOR.ISE.dbReader["CityName" + GOR.iL].ToString();
            iRecruit = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Recruit"));
            iConcentrate = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Concentrate"));

            cCenter = new Vector3(xa, ya, 0);
            vOffset = cCenter - uCenter;

            //開啟城市物件物件
            GOR.POL.iSetPoolType = 2;
            // iSetPoolType must be set before iGetPoolNum; cities use type 2 and armies type 1.
            ipool = GOR.POL.iGetPoolNum(GOR.POL.poolCityIcon, GOR.pre_spriteBuild);

            //城市屬性顏色判定
            if (iConcentrate == 1)
            {
                // The checks run in order, so a concentration city shows a red dot even if it is
                // also the player's recruiting city. Green is only for the player's own recruiting
                // cities. Place 1 hides child 4 entirely, and all other cities get a white dot.
                GOR.POL.poolCityIcon[ipool].transform.GetChild(4).gameObject.SetActive(true);
                GOR.POL.poolCityDotSpriteR[ipool].color = new UnityEngine.Color(1, 0, 0, 1);
            }
            else if (countryID == GOR.iPlayerCountryID && iRecruit == 1)
            {
                GOR.POL.poolCityIcon[ipool].transform.GetChild(4).gameObject.SetActive(true);
                GOR.POL.poolCityDotSpriteR[ipool].color = new UnityEngine.Color(0, 1, 0, 1);
            }
            else if (place == 1)
            {
                GOR.POL.poolCityIcon[ipool].transform.GetChild(4).gameObject.SetActive(false);
            }
            else
            {
                GOR.POL.poolCityIcon[ipool].transform.GetChild(4).gameObject.SetActive(true);
                GOR.POL.poolCityDotSpriteR[ipool].color = new UnityEngine.Color(1, 1, 1, 1);
            }
            GOR.POL.poolCityFlagSpriteR[ipool].sprite = GOR.img_allFlag[countryID];
            GOR.POL.poolCityNameText[ipool].text = cityName;
            GOR.POL.poolCityIcon[ipool].transform.SetParent(go_mapUnit[u].transform);
            GOR.POL.poolCityIcon[ipool].transform.localRotation = Quaternion.identity;
            GOR.POL.poolCityIcon[ipool].transform.localPosition = new Vector3(vOffset.x / 100, vOffset.y / 100, 0f);
            GOR.POL.poolCityIcon[ipool].transform.localScale = new Vector3(1, 1, 1);
            GOR.POL.poolCityIcon[ipool].transform.name = cityID;
        }

        //軍隊
        GOR.ISE.DBCR("SELECT * FROM MapArmy_Mode" + GOR.iGameMode + " where " + fRight + ">x_axis and x_axis>" + fLeft + " and " + fTop + ">y_axis and y_axis>" + fBottom);
        while (GOR.ISE.dbReader.Read())
        {
            //取得基礎屬性
            xa = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
            ya = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
            MCountryID = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("CountryID"));
            AID = GOR.ISE.dbReader["ID"].ToString();                                            //編號
            Number = GOR.ISE.dbReader["Number"].ToString();                                     //軍力
            // The same Action column is read as a string for the naming below and as a number for
            // the dot colour.
            act = GOR.ISE.dbReader["Action"].ToString();                                        //部隊是否在行動
            Action = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Action"));          //行動狀態
            //兵種編號
            iArmament = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("ArmamentID"));
            // This lookup uses the second reader so that the army rows open on dbReader are not
            // disturbed. If no Armament row matches, Services and Level keep the values from the
            // previous army.
            GOR.ISE.DBCR2("SELECT Services,Level FROM Armament where ID=" + iArmament);
            if (GOR.ISE.dbReader2.Read() == true)
            {
                Services = GOR.ISE.dbReader2["Services"].ToString();                                //軍種
                Level = GOR.ISE.dbReader2.GetInt32(GOR.ISE.dbReader2.GetOrdinal("Level"));          //陸達等級
            }

            //確認目前地圖拼圖中心座標
            cCenter = new Vector3(xa, ya, 0);
            vOffset = cCenter - uCenter;

            //開啟軍隊物件
            GOR.POL.iSetPoolType = 1;
            ipool = GOR.POL.iGetPoolNum(GOR.POL.poolArmyIcon, GOR.pre_spriteArmy);
            GOR.POL.poolArmyNameText[ipool].text = GOR.SYS.sGetSer(Services) + Number + "\n" + GOR.g_sArmyLevel[Level];
            GOR.POL.poolArmyFlagSpriteR[ipool].sprite = GOR.img_allFlag[MCountryID];
            GOR.POL.poolArmyArmamentSpriteR[ipool].sprite = GOR.img_armament[iArmament];
            if (Action == 1)
            {
                GOR.POL.poolArmyDotSpriteR[ipool].color = new UnityEngine.Color(1, 1, 1, 1);
            }
            else
            {
                GOR.POL.poolArmyDotSpriteR[ipool].color = new UnityEngine.Color(0, 1, 0, 1);
            }
            GOR.POL.poolArmyIcon[ipool].transform.SetParent(go_mapUnit[u].transform);
            GOR.POL.poolArmyIcon[ipool].transform.localRotation = Quaternion.identity;
            GOR.POL.poolArmyIcon[ipool].transform.localPosition = new Vector3(vOffset.x / 100, vOffset.y / 100, 0f);
            GOR.POL.poolArmyIcon[ipool].transform.localScale = new Vector3(1, 1, 1);
            // Idle armies (Action "0") are named with their ID; armies that are acting are all
            // named "Over".
            if (act == "0") { GOR.POL.poolArmyIcon[ipool].transform.name = AID; }
            else { GOR.POL.poolArmyIcon[ipool].transform.name = "Over"; }
        }
    }
    #endregion

    #region 重建地圖拼圖
    /// <summary>
    /// Frees all four slots, then MapRefresh reloads the needed tiles from scratch, so every icon
    /// is created again from current database rows.
    /// </summary>
    public void ReBuildMap()
    {
        for (i = 0; i < 4; i++)
        {
            GOR.SYS.GSetFalseALL(go_mapUnit[i]);
            go_mapUnit[i].transform.position = new UnityEngine.Vector3((10240 + iW) / 100f, 0, 0);
            iMapUnit[i] = 999;
        }
        MapRefresh();
        if(boolMapBigColor==true)
        {
            MapColorRefresh();
        }
    }
    #endregion

    #region 放大縮小地圖
    /// <summary>
    /// s = 0 zooms out and s = 1 zooms in by iScaleVar, clamped to [iScaleMin, iScaleMax]. For
    /// example, scale 2 with step 1 and min 1 gives 1, and a further zoom out does nothing. Any
    /// other s is ignored.
    /// </summary>
    public void MapScale(int s)
    {
        if (s == 0 && iScaleMin < iScale)
        {
            iScale -= iScaleVar;
            iScale = Mathf.Clamp(iScale, iScaleMin, iScaleMax);
            transform.localScale = new Vector3(iScale, iScale, 1);
            textScale.text = "x" + iScale;
            MapRefresh();
        }
        else if (s == 1 && iScale < iScaleMax)
        {
            iScale += iScaleVar;
            iScale = Mathf.Clamp(iScale, iScaleMin, iScaleMax);
            transform.localScale = new Vector3(iScale, iScale, 1);
            textScale.text = "x" + iScale;
            MapRefresh();
        }
    }
    #endregion

    #region 初始化地圖座標置戰場起始點
    public void IniMapPosPlayer()
    {
        // Starting zoom is 2 unless a saved observer position is restored below.
        float fScale = 2;
        //1.觀察者或者戰場 2.玩家國
        if(GOR.iPlayerCountryID==0)
        {
            if(GOR.iGameMode==2)
            {
                // Reads the observer position stored by Observe.ObserveUIData.
                GOR.ISE.DBCR("SELECT x_axis,y_axis FROM System  where ModeID=2 ");
                if (GOR.ISE.dbReader.Read() == true)
                {
                    fMapX = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
                    fMapY = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
                }
                // (0, 0) is taken to mean no saved position. A restored position opens at scale 1
                // with the overlay flag on, and ReBuildMap then recolours it, though
                // goMapBigColoer is not activated here.
                if(fMapX==0&&fMapY==0)
                {
                    fMapX = 8467.709f;
                    fMapY = 6470.147f;
                }
                else
                {
                    fScale = 1;
                    boolMapBigColor = true;
                }
            }
            else
            {
                //觀察者起始位置 亞洲中國
                fMapX = 8467.709f;
                fMapY = 6470.147f;
            }
        }
        else
        {
            //首都座標
            GOR.ISE.DBCR("SELECT x_axis,y_axis FROM Map_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iPlayerCountryID + " and Capital=1 ");
            if (GOR.ISE.dbReader.Read() == true)
            {
                fMapX = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
                fMapY = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
            }
            //首都異動時找第一個城市當作首都設定
            else
            {
                // The player has no city flagged as capital, so the first city returned is used
                // and written back as the capital.
                GOR.ISE.DBCR("SELECT CityID,x_axis,y_axis FROM Map_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iPlayerCountryID + " limit 1 ");
                GOR.ISE.dbReader.Read();
                fMapX = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
                fMapY = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
                string cityID = GOR.ISE.dbReader["CityID"].ToString();
                GOR.ISE.DBCN("UPDATE Map_Mode" + GOR.iGameMode + " SET Capital=1 Where CityID=" + cityID);
            }
        }
        //強制縮放到指定倍率
        if (iScale != fScale)
        {
            iScale = fScale;
            textScale.text = "x" + fScale;
            transform.localScale = new Vector3(fScale, fScale, 1);
        }

        // Repositioning always ends with a full rebuild and ActEditQuit, which also refreshes the
        // idle-army indicator.
        ReBuildMap();
        ActEditQuit();
    }
    #endregion

    #region 確認玩家是否有閒置軍隊
    public void ChkPlayerFreeArmy()
    {
        if (GOR.iPlayerCountryID != 0)
        {
            // Action = 0 marks an army that has no order yet; one such row is enough to show the
            // indicator.
            GOR.ISE.DBCR("SELECT x_axis FROM MapArmy_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iPlayerCountryID + " and Action = 0 limit 1");
            if (GOR.ISE.dbReader.Read() == true)
            {
                GOR.iPlayerFreeArmy = 1;
                goPlayerFreeArmy.SetActive(true);
            }
            else
            {
                GOR.iPlayerFreeArmy = 0;
                goPlayerFreeArmy.SetActive(false);
            }
        }
    }
    #endregion

    #region 讀取玩家第1支未執行動的軍隊定位
    public void IniArmyPosPlayer()
    {
        // Relies on GOR.iPlayerFreeArmy from the last ChkPlayerFreeArmy call; it jumps to the
        // first idle army at scale 2.
        if (GOR.iPlayerFreeArmy == 1 && GOR.iPlayerCountryID != 0)
        {
            GOR.ISE.DBCR("SELECT x_axis,y_axis FROM MapArmy_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iPlayerCountryID + " and Action = 0 limit 1");
            GOR.ISE.dbReader.Read();
            fMapX = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
            fMapY = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
            if (iScale != 2)
            {
                iScale = 2;
                textScale.text = "x2";
                transform.localScale = new Vector3(2, 2, 1);
            }
            ReBuildMap();
            ActEditQuit();
        }
    }
    #endregion

    #region 首都轉移 從大到小編號尋找
    /// <summary>
    /// Cycles through the player's cities in descending CityID, one per call, starting below
    /// iCCityPosID. When no lower ID is left, the bound is reset to 1000 and the search is
    /// repeated, which wraps to the highest ID below 1000.
    /// </summary>
    public void CCityPosPlayer()
    {
        GOR.ISE.DBCR("SELECT CityID,x_axis,y_axis FROM Map_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iPlayerCountryID + " and CityID<" + iCCityPosID +" order by CityID DESC limit 1");
        if (GOR.ISE.dbReader.Read() == true)
        {
            iCCityPosID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("CityID"));
            fMapX = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("x_axis"));
            fMapY = GOR.ISE.dbReader.GetFloat(GOR.ISE.dbReader.GetOrdinal("y_axis"));
            if (iScale != 2)
            {
                iScale = 2;
                textScale.text = "x2";
                transform.localScale = new Vector3(2, 2, 1);
            }

            ReBuildMap();
            ActEditQuit();
        }
        else
        {
            iCCityPosID = 1000;
            CCityPosPlayer();
        }
    }
    #endregion

    #region CityMAP到軍隊操作模式的終極釋放
    /// <summary>
    /// Closes the range radar and the action-editing UI and resets GOR.iMapMode to 0. goNewArmy is
    /// hidden only when a mode was active and the object exists. The idle-army indicator is then
    /// refreshed.
    /// </summary>
    public void ActEditQuit()
    {
        GOR.sp_rangeRader.SetActive(false);
        if (GOR.iMapMode != 0 && GOR.goNewArmy != null)
        {
            GOR.goNewArmy.SetActive(false);
        }
        GOR.ui_actEdit.SetActive(false);
        GOR.btn_actEditDBlclickTrue.SetActive(false);
        GOR.btn_actEditClickTrue.SetActive(false);
        GOR.goColFullScreen.SetActive(false);
        GOR.iMapMode = 0;
        GOR.MAP.ChkPlayerFreeArmy();
    }
    #endregion

    #region 地圖物件要求用觀察者模式 依照SH的編輯座標進行
    /// <summary>
    /// Moves the camera to the fixed coordinates of cases 1 to 7. Any other value keeps the current
    /// position but still forces scale 1 and rebuilds.
    /// </summary>
    public void PosMapArea(int a)
    {
        switch (a)
        {
            case 1:
                #region 苻類平原
                fMapX = 4351.197f;
                fMapY = 5728.925f;
                break;
            #endregion
            case 2:
                #region 圖阿讀公國
                fMapX = 5461.076f;
                fMapY = 3956.972f;
                break;
            #endregion
            case 3:
                #region 安捷共和國
                fMapX = 14155.4f;
                fMapY = 3514.853f;
                break;
            #endregion
            case 4:
                #region 可爾斯國
                fMapX = 9030.601f;
                fMapY = 4300.958f;
                break;
            #endregion
            case 5:
                #region 拉高帝國
                fMapX = 8588.525f;
                fMapY = 6742.62f;
                break;
            #endregion
            case 6:
                #region 赫古爾邦聯
                fMapX = 10843;
                fMapY = 5575;
                break;
            #endregion
            case 7:
                #region 歐姆薩爾合眾國
                fMapX = 13721.15f;
                fMapY = 5597.892f;
                break;
                #endregion
        }
        //強制你縮放到1倍
        if (iScale != 1)
        {
            iScale = 1;
            textScale.text = "x1";
            transform.localScale = new Vector3(1, 1, 1);
        }
        ReBuildMap();
        ActEditQuit();
    }
    #endregion

    #region 地圖國家勢力分布開關
    /// <summary>
    /// Turning the overlay off only hides it and clears the flag, without any rebuild. Turning it
    /// on shows the loading screen and delays the work.
    /// </summary>
    public void SetBoolMapColor()
    {
        //若已經打開後動作
        if (boolMapBigColor == true)
        {
            boolMapBigColor = false;
            goMapBigColoer.SetActive(false);
        }
        //尚未打開動作
        else
        {
            GOR.goUILoading.SetActive(true);
            // The string must match the method name. The 0.1 s delay gives the loading overlay
            // time to appear before the database-heavy recolouring runs.
            Invoke("ToShowBigMapColor",0.1f);
        }
    }
    public void ToShowBigMapColor()
    {
        boolMapBigColor = true;
        goMapBigColoer.SetActive(true);
        MapColorRefresh();
        // The rebuild runs after the colouring so that MapRefresh places the overlay under the
        // current camera.
        ReBuildMap();
        GOR.goUILoading.SetActive(false);
    }
    #endregion
}
