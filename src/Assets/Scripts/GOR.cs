/*
 * Holds the scene-wide references and shared game state that other components reach through one
 * object. GORInitialize fills the game mode, the player's country and the language from
 * PlayerPrefs, resets the production table and loads the map-unit prefab. SYS reads iGameMode and
 * iPlayerCountryID from here to build its win and loss queries. SYS also drives the win, loss and
 * full-screen overlay objects held here. It writes the radar scale and g_fRadeRange. The many
 * selection fields form shared scratch state that components read and overwrite.
 */
using UnityEngine;
using UnityEngine.UI;

public class GOR : MonoBehaviour
{
    /// <summary>
    /// Public component references are serialized by Unity, so they can be wired in the Inspector
    /// instead of looked up at runtime.
    /// </summary>
    public ISE ISE;
    public SYS SYS;
    public MAP MAP;
    public POL POL;
    public HistoryMain HistoryMain;
    public History1914 History1914;
    public IniMain IniMain;
    public GUIPolicy GUIPolicy;
    public LangSystem LangSystem;
    public LangHistory LangHistory;
    public AIWar AI_War;
    public ADUnity ADU;
    public ADGoogle ADG;
    public GUIMsgSelect GUIMsgSelect;
    public GUIMapBuild GUIMapBuild;
    public GUIGlobalMap GUIGlobalMap;
    public AIOperation AIOperation;
    public AIComplete AIComplete;
    public GUIListItem GUIListItem;
    public GUITextGroup GUITextGroup;
    public Observe Observe;
    public GUIArmament GUIArmament;
    public EvenPublicAnim EvenPublicAnim;

    /// <summary>
    /// SYS.GameStatus branches on the value 2 and appends this number to "Country_Mode" to pick the
    /// table it queries, so mode 1 reads Country_Mode1.
    /// </summary>
    public int iGameMode;
    /// <summary>
    /// This is forced to 0 in mode 2. SYS.GameStatus also sets it back to 0 when the player's
    /// country is gone.
    /// </summary>
    public int iPlayerCountryID;
    public int iL;
    public AudioSource[] BGM;
    public AudioSource audio_explode;
    public Texture2D mapTopographic;
    public GameObject pre_spriteMapUnit, pre_spriteArmy, pre_spriteBuild;
    public Sprite[] img_map_worldX6;
    /// <summary>
    /// SYS.IniRangeRader rescales this object and keeps g_fRadeRange in step with the new scale.
    /// </summary>
    public GameObject sp_rangeRader;
    public GameObject goPtc_explode_01;
    public Sprite[] img_allianceFlag;
    public Sprite[] img_allFlag;
    public GameObject LoadingSlider;
    public GameObject goNull;
    /// <summary>
    /// This object is shown together with the win and loss panels. It is hidden again through
    /// SYS.MsgBtnFullColActive or SYS.BtnFullColActive, depending on their flags.
    /// </summary>
    public GameObject goColFullScreen;
    public GameObject goUILoading;
    public GameObject[] btnHelpPoint;
    public GameObject ui_msg;
    public Text text_msg;
    public GameObject ui_msgSelect;
    public Text text_msgSelect;
    public GameObject ui_gameWin, ui_gameOver;
    public GameObject ui_msgPolicyInfo;
    public Text text_msgPolicyInfo;
    public GameObject ui_PanelText;
    public GameObject goRewardedADBtn;
    public Image img_playerFlag, img_playerAllianceFlag;
    public Text text_playerDate, text_playerMoney;
    public GameObject ui_actEdit;
    public GameObject btn_actEditDBlclickTrue;
    public GameObject ui_actEditClick;
    public GameObject btn_actEditClickTrue;
    public Text text_actEditClickTrue;
    public GameObject ui_situation;
    public GameObject ui_situation_main;
    public RectTransform ui_situation_mainRectT;
    public GameObject pre_situation_con;

    public Sprite[] img_armament;

    public string[] g_sArmyLevel;
    public float g_fRadeRange;
    public string[] sServices;
    public string[] sSer;
    public float[] cFProduction;
    public int[] ArmamentID;
    public int iMapMode;

    public int iSelectCountryID;
    public int iSelectArmyLv;
    public int iSelectArmyID;
    public int iSelectArmamentID;
    public int iSelectArmyCityID;
    public long iSelectArmyPower;
    public int iSelectArmyNum;
    public int iSelectArmyMapUnit;
    public string sSelectArmyServices;
    public Vector3 vSelectArmy;

    public int iBeSelectArmyID;
    public int iBeSelectArmyLv;
    public long iBeSelectArmyPower;
    public int iBeSelectArmyNum;
    public string sBeSelectArmyServices;
    public Vector3 vBeSelectArmy;
    public TextMesh textBeSelectArmyNum;
    public TextMesh textBeSelectArmyLoass;

    public int iSelectCityID;
    public int[] iCityArmysNum;
    public int[] iSelectCityArmyID;
    public Vector3 vSelectCity;

    public SpriteRenderer imageBeSelectCityFlag;
    public GameObject goSelectObject;
    public GameObject goNewArmy;
    public float fSelectXaxis;
    public float fSelectYaxis;
    public int iArmyActType;
    public int iPlayerFreeArmy;

    public void GORInitialize()
    {
        // Replaces the whole array on every call, so values set in the Inspector are discarded.
        cFProduction = new float[] { 10f, 0.05f, 0.1f, 0.01f, 0.01f };
        // Falls back to 0 when the key has never been saved.
        iGameMode = PlayerPrefs.GetInt("GameMode", 0);

        //0标准模式、1自由模式有玩家国家、2无玩家国家
        if (iGameMode == 2)
        {
            // In mode 2 the stored PlayerCountryID is ignored rather than read.
            iPlayerCountryID = 0;
        }
        else
        {
            iPlayerCountryID = PlayerPrefs.GetInt("PlayerCountryID", 0);
        }

        //0CN，1KR，2EN，3ES,4FR,5DE,6IT,7JP,8KZ,9MN,10NL,11PT,12RU
        iL = PlayerPrefs.GetInt("Language", 0);
        // A stored value above 12, for example 15, is reset to 0. Smaller values pass through
        // unchanged.
        if (iL > 12)
        {
            iL = 0;
        }

        // Loads from a Resources folder path and overwrites any prefab assigned in the Inspector.
        pre_spriteMapUnit = Resources.Load("Prefabs/SpriteMapUnit", typeof(GameObject)) as GameObject;
    }
}
