// The host's scene builders: what Unity would load from the scene files "Start" and "Main", built in
// code in their plainest working form (shared/SCENES.md). Serialized fields are filled as the scene
// would fill them; art is a blank placeholder. Public, so that the tests build the same scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using I2.Loc;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code and keeps a registry with one component per script type,
/// which Get, Find and the field filling use.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The assembly holding the game's scripts; FillAll and Make use it to tell game types from
    /// engine types.
    /// </summary>
    static readonly Assembly game = typeof(GOR).Assembly;
    /// <summary>
    /// One component per type: Script overwrites the entry, so when two objects carry the same
    /// script, Get returns the one added last.
    /// </summary>
    static readonly Dictionary<Type, Component> scripts = new Dictionary<Type, Component>();

    // Array sizes: the highest index the game uses + 1; 5 where neither the field nor its script is named here.
    static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
    {
        { "GOR.BGM", 3 }, { "GOR.img_allFlag", 88 }, { "GOR.img_allianceFlag", 9 }, { "GOR.img_armament", 31 },
        { "GOR.img_map_worldX6", 48 }, { "MAP.go_mapUnit", 4 }, { "MAP.spr_mapUnitSprite", 4 }, { "MAP.MapLand", 48 },
        { "MAP.iMapUnit", 4 }, { "MAP.iMapNewU", 4 }, { "GUIArmament.text_armamentInfoUP", 7 },
        { "GUIArmament.iBuyArmamentID", 10 }, { "GUIListItem.iAInviteCountryID", 10 }, { "GUIListItem.iAInviteSuccess", 10 },
        { "GUIPolicy.imgMenu", 4 }, { "GUIPolicy.imgInsertGroup", 4 }, { "Observe.ui_btnBottomMenu", 4 },
        { "SYS.ui_mainButtomMenuGroup", 4 }, { "SYS.ui_mainButtomMenuChildGroup", 4 }, { "GUIGlobalMap.colorAlliance", 9 },
        { "IniStart.BGM", 3 }, { "IniStart.text_LoadGameMode", 3 }, { "IniStart.iGameModeCountryID", 3 },
        { "IniStart.iPlayerAllianceCredit", 3 }, { "LangHistory", 0 }, { "GUIMilCommand", 7 },
    };

    // Fields the game assigns at run time: unassigned (null) in the scene.
    static readonly HashSet<string> runtime = new HashSet<string>
    {
        "GOR.pre_spriteMapUnit", "GOR.goSelectObject", "GOR.goNewArmy", "GOR.textBeSelectArmyNum",
        "GOR.textBeSelectArmyLoass", "GOR.imageBeSelectCityFlag", "GUIArmyAct.goSelectArmy", "EditGameCity.goNewCity",
    };

    /// <summary>
    /// Field names, whatever their type: Make builds these objects inactive, as it does those whose
    /// names start with "ui_" or "btn_actEdit".
    /// </summary>
    static readonly HashSet<string> inactive = new HashSet<string>
    {
        "goColFullScreen", "goUILoading", "LoadingSlider", "sp_rangeRader", "goPtc_explode_01",
        "btnPassWord", "text_pass", // CFS's code panel, hidden until ShowPassBtn shows it
    };

    // The objects the scene holds hidden, before its scripts wake.
    public static readonly HashSet<GameObject> Hidden = new HashSet<GameObject>();

    public static string SaveFolder
    {
        // Values reads Data8.db from this folder, not the copy Pack writes under the data folder.
        get { return Application.persistentDataPath; }
    }

    // Unity packs StreamingAssets into the apk's assets/: the host packs Data8.sql into <dataPath>/assets/Data8.db.
    public static void Pack()
    {
        Application.dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
        string db = Path.Combine(Application.dataPath, "assets", "Data8.db");
        string sql = Path.Combine(AppContext.BaseDirectory, "Data8.sql");
        if (File.Exists(db) && File.GetLastWriteTimeUtc(db) >= File.GetLastWriteTimeUtc(sql))
        {
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(db));
        string tmp = db + ".tmp";
        // File.Delete does not throw when the file is absent, so a fresh build starts from
        // nothing.
        File.Delete(tmp);
        using (SqliteConnection c = new SqliteConnection("Data Source=" + tmp))
        {
            c.Open();
            using (SqliteCommand cmd = c.CreateCommand())
            {
                cmd.CommandText = File.ReadAllText(sql);
                cmd.ExecuteNonQuery();
            }
        }
        // Pooled connections would keep the temporary file open; clearing them lets the move below
        // replace the target.
        SqliteConnection.ClearAllPools();
        File.Move(tmp, db, true);
    }

    // Loads a scene as Unity does: the old one unloaded, objects created, fields filled, then Awake and Start.
    public static bool Load(string scene)
    {
        // Any other name returns false before the current scene is touched, and Follow reports it
        // as missing.
        if (scene != "Start" && scene != "Main")
        {
            return false;
        }
        GameObject.ClearScene();
        scripts.Clear();
        GameObject.loading = true;
        if (scene == "Start")
        {
            BuildStart();
        }
        else
        {
            BuildMain();
        }
        GameObject.loading = false;
        Hidden.Clear();
        // Taken after the build and before the roots are activated, so it holds exactly the
        // objects built inactive.
        Hidden.UnionWith(GameObject.SceneObjects().Where(go => !go.activeSelf));
        foreach (GameObject go in GameObject.SceneObjects())
        {
            // Only root objects are activated; their children follow through the hierarchy.
            if (go.transform.parent == null)
            {
                go.Activate();
            }
        }
        // A Start that throws here reaches the caller, where Commands.LoadScene prints it and its
        // RunStarts pass retries until a pass completes.
        Clock.RunStarts();
        return true;
    }

    // Loads the scene the game asked for, if any; false when there is none or the build lacks it.
    public static string Follow()
    {
        string next = SceneManager.requested;
        // The request is cleared before loading, so a request made while the new scene starts
        // stays pending for the next command.
        SceneManager.requested = null;
        if (next != null && !Load(next))
        {
            return "missing " + next;
        }
        return next;
    }

    public static T Get<T>() where T : Component
    {
        // Exact type only: a script registered under a derived type is not returned for its base
        // type.
        return scripts.TryGetValue(typeof(T), out Component c) ? (T)c : null;
    }

    public static Component Get(string typeName)
    {
        // Matches the simple type name; with two types of the same name, the first one in the
        // dictionary's order is returned.
        foreach (KeyValuePair<Type, Component> kv in scripts)
        {
            if (kv.Key.Name == typeName)
            {
                return kv.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on the display name from Display.Name; the first active match is returned at once,
    /// otherwise the first inactive one, otherwise null.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject go in GameObject.SceneObjects())
        {
            if (go.InScene && Display.Name(go) == name)
            {
                if (go.activeInHierarchy)
                {
                    return go;
                }
                found = found ?? go;
            }
        }
        return found;
    }

    /// <summary>
    /// The four Start scripts share one root object. FillAll runs before SetLAN is called, so the
    /// fields SetLAN uses exist.
    /// </summary>
    public static void BuildStart()
    {
        GameObject root = new GameObject("IniStart");
        IniStart ini = Script<IniStart>(root);
        Script<ISE>(root);
        Script<DataVerExe>(root);
        Script<SetLanguage>(root);
        FillAll();
        string[] languages = new string[26];
        // The language dropdown lists what SetLanguage.Current holds after SetLAN(i) for i = 0 to
        // 25, in that order; Current is then set back to English.
        for (int i = 0; i < 26; i++)
        {
            ini.SetLAN(i);
            languages[i] = SetLanguage.Current;
        }
        SetLanguage.Current = "English";
        Options(ini.dropdown_language, languages);
        Options(ini.dropdown_gameMusic, "Off", "On", "Music 1", "Music 2", "Music 3");
    }

    public static void BuildMain()
    {
        GameObject gorObject = new GameObject("GOR");
        gorObject.tag = "GameSCR";
        GOR gor = Script<GOR>(gorObject);
        // Each public field of GOR typed as a game script, except EvenPublicAnim, gets an object
        // named after the type carrying that script. FillAll later points those fields at these
        // registered scripts.
        foreach (FieldInfo f in typeof(GOR).GetFields())
        {
            if (f.FieldType.Assembly == game && f.FieldType != typeof(EvenPublicAnim))
            {
                Script(new GameObject(f.FieldType.Name), f.FieldType);
            }
        }
        // Scripts that no field of GOR reaches are added by name here.
        foreach (Type t in new[] { typeof(GUIArmyAct), typeof(GUIColony), typeof(GUIAlliance), typeof(GUIMilCommand), typeof(CFS), typeof(EvenDblclickMove) })
        {
            Script(new GameObject(t.Name), t);
        }
        GameObject editor = new GameObject("EditGameCity");
        editor.SetActive(false);
        Script<EditGameCity>(editor);
        // An object tagged "Aud_Click" holding an AudioSource.
        new GameObject("Aud_Click") { tag = "Aud_Click" }.AddComponent<AudioSource>();

        // The loading animation: EvenPublicAnim on LoadingSlider, its end event 1 s after it shows.
        gor.LoadingSlider = new GameObject("GOR.LoadingSlider", true);
        // Built before FillAll, which leaves fields that are already set alone, so this object is
        // kept.
        gor.LoadingSlider.SetActive(false);
        Script<EvenPublicAnim>(gor.LoadingSlider);
        gor.LoadingSlider.AddComponent<LoadingAnimation>();

        // MAP is available here because the loop over GOR's fields registered it.
        BuildMap(gor, Get<MAP>());
        BuildPrefabs(gor);
        gor.ui_situation = Ui("GOR.ui_situation", gorObject, false);
        gor.ui_situation_main = Ui("GOR.ui_situation_main", gor.ui_situation, true);
        gor.ui_situation_mainRectT = (RectTransform)gor.ui_situation_main.transform;
        GUIAlliance alliance = Get<GUIAlliance>();
        alliance.goCountryListAI = Ui("GUIAlliance.goCountryListAI", alliance.gameObject, true);
        GUIListItem list = Get<GUIListItem>();
        list.ui_goCountryListAI_main = Ui("GUIListItem.ui_goCountryListAI_main", alliance.goCountryListAI, true);
        list.ui_goCountryList_main = Ui("GUIListItem.ui_goCountryList_main", list.gameObject, true);
        alliance.goCountryListAI.SetActive(false);
        Get<GUIGlobalMap>().goGlobalDomain = Ui("GUIGlobalMap.goGlobalDomain", Get<GUIGlobalMap>().gameObject, true);
        // Children named "1" to "86", each with an Image, under goGlobalDomain.
        for (int i = 1; i <= 86; i++)
        {
            Ui(i.ToString(), Get<GUIGlobalMap>().goGlobalDomain, true).AddComponent<Image>();
        }
        GameObject polygon = Ui("GUIButtonImage", Get<SYS>().gameObject, true);
        polygon.transform.position = new Vector3(640, 360, 0);
        // A diamond 100 units across, centred on the object at (640, 360).
        polygon.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-50, 0), new Vector2(0, 50), new Vector2(50, 0), new Vector2(0, -50) };
        Script<GUIButtonImage>(polygon);

        // Runs after the manual parts so they are kept, and fills every other field that is still
        // empty.
        FillAll();
        // Values writes into arrays FillAll created, such as the flag sprites and the alliance
        // colours, so it must come after it.
        Values(gor);
    }

    static void BuildMap(GOR gor, MAP map)
    {
        GameObject root = map.gameObject;
        // Four map units, each with its own SpriteRenderer, as children of the MAP object.
        map.go_mapUnit = new GameObject[4];
        map.spr_mapUnitSprite = new SpriteRenderer[4];
        for (int i = 0; i < 4; i++)
        {
            map.go_mapUnit[i] = new GameObject("MAP.go_mapUnit[" + i + "]");
            map.go_mapUnit[i].transform.SetParent(root.transform);
            map.spr_mapUnitSprite[i] = map.go_mapUnit[i].AddComponent<SpriteRenderer>();
        }
        gor.sp_rangeRader = new GameObject("GOR.sp_rangeRader");
        gor.sp_rangeRader.transform.SetParent(root.transform);
        gor.sp_rangeRader.AddComponent<SpriteRenderer>();
        gor.sp_rangeRader.SetActive(false);
        GameObject collider = new GameObject("EvenMapUnit");
        collider.transform.SetParent(root.transform);
        EvenMapUnit unit = Script<EvenMapUnit>(collider);
        unit.go_Map = root;
        map.MapLandColor = new GameObject("MapLandColor");
        map.MapLandColor.transform.SetParent(root.transform);
        map.MapLandColor.SetActive(false);
        // Both fields name the same hidden object.
        map.goMapBigColoer = map.MapLandColor;
        map.MapLand = new GameObject[48];
        for (int i = 0; i < 48; i++)
        {
            map.MapLand[i] = new GameObject("MAP.MapLand[" + i + "]");
            map.MapLand[i].transform.SetParent(map.MapLandColor.transform);
            // Each land object has one child named by its index and holding a SpriteRenderer.
            GameObject part = new GameObject(i.ToString());
            part.transform.SetParent(map.MapLand[i].transform);
            part.AddComponent<SpriteRenderer>();
        }
    }

    static void BuildPrefabs(GOR gor)
    {
        // Each type becomes one unnamed child in order, and a null leaves an empty child, so child
        // indices stay fixed: in pre_countryListItem, children 0 to 7 are empty, 8 and 9 hold an
        // Image and 10 to 15 a Text.
        gor.pre_spriteArmy = Prefab(false, typeof(TextMesh), typeof(SpriteRenderer), typeof(SpriteRenderer), typeof(TextMesh), typeof(EvenArmy), typeof(SpriteRenderer));
        gor.pre_spriteBuild = Prefab(false, typeof(TextMesh), typeof(SpriteRenderer), typeof(EvenBuild), typeof(TextMesh), typeof(SpriteRenderer));
        gor.pre_situation_con = Prefab(true, typeof(Text));
        gor.pre_situation_con.AddComponent<Image>();
        GUIListItem list = Get<GUIListItem>();
        list.pre_countryListItem = Prefab(true, null, null, null, null, null, null, null, null, typeof(Image), typeof(Image),
            typeof(Text), typeof(Text), typeof(Text), typeof(Text), typeof(Text), typeof(Text));
        list.pre_countryListItemAI = Prefab(true, null, null, null, null, null, null, typeof(Image), typeof(Text), typeof(Text),
            typeof(Text), typeof(Text), typeof(EvenPublicBtn), typeof(Text));
        Get<GUIArmament>().pre_armamentListItem = Prefab(true, typeof(Image), typeof(Text), typeof(Text), typeof(Text), typeof(EvenPublicBtn));
        // Registered under this resource path, so a resource load for Prefabs/SpriteMapUnit
        // returns it.
        GameObject mapUnit = new GameObject(string.Empty) { isPrefab = true };
        mapUnit.AddComponent<SpriteRenderer>();
        Resources.registered["Prefabs/SpriteMapUnit"] = mapUnit;
    }

    // A template outside the scene; children have no names of their own and print by index.
    static GameObject Prefab(bool ui, params Type[] children)
    {
        // A child for EvenPublicBtn gets a Button before the script is added.
        GameObject go = new GameObject(string.Empty, ui) { isPrefab = true };
        foreach (Type t in children)
        {
            GameObject child = new GameObject(string.Empty, ui);
            child.transform.SetParent(go.transform);
            if (t == typeof(EvenPublicBtn))
            {
                child.AddComponent<Button>();
            }
            if (t != null)
            {
                child.AddComponent(t);
            }
        }
        return go;
    }

    static void Values(GOR gor)
    {
        // The five service names and letters are in the same order.
        gor.sServices = new[] { "Army", "Armor", "Fighter", "Warship", "Submarine" };
        gor.sSer = new[] { "A", "R", "F", "N", "S" };
        gor.g_sArmyLevel = new[] { string.Empty, "Lv1", "Lv2", "Lv3", "Lv4", "Lv5" };
        // Fills the arrays FillAll sized: img_allFlag's 88 sprites are named "flag 0" to "flag
        // 87".
        Sprites(gor.img_allFlag, "flag ");
        Sprites(gor.img_allianceFlag, "alliance flag ");
        Sprites(gor.img_armament, "armament ");
        Sprites(gor.img_map_worldX6, "map ");
        gor.mapTopographic = new Texture2D(820, 615);
        for (int x = 0; x < 820; x++)
        {
            for (int y = 0; y < 615; y++)
            {
                // 820 by 615 pixels: columns 0 to 409 green, 410 to 819 blue.
                gor.mapTopographic.SetPixel(x, y, x < 410 ? new Color(0, 1, 0) : new Color(0, 0, 1));
            }
        }

        MAP map = Get<MAP>();
        map.iMapUnit = new[] { 999, 999, 999, 999 };
        map.iScale = 1;
        map.iScaleVar = 1;
        map.iScaleMin = 1;
        map.iScaleMax = 4;

        LangSystem lang = Get<LangSystem>();
        // Each public instance field declared on LangSystem gets a 13-entry array holding its
        // English text in every slot.
        foreach (FieldInfo f in typeof(LangSystem).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            string[] text = new string[13];
            for (int i = 0; i < 13; i++)
            {
                text[i] = English.Texts[f.Name];
            }
            f.SetValue(lang, text);
        }
        Get<AIOperation>().AIIndex = new[] { "20000", "4000", "2000", "1000", "1000" };
        Get<GUIAlliance>().iCAlliance = new[] { 4, 5, 6, 7, 8 };
        GUIGlobalMap global = Get<GUIGlobalMap>();
        for (int i = 0; i < 9; i++)
        {
            // Index 0 is half-transparent white; the others mix channel values from the index, for
            // example i = 1 gives (97, 53, 151)/255 and i = 3 gives (36, 159, 198)/255, each at
            // alpha 0.5.
            global.colorAlliance[i] = i == 0 ? new Color(1, 1, 1, 0.5f) : new Color((i * 97 % 255) / 255f, (i * 53 % 255) / 255f, (i * 151 % 255) / 255f, 0.5f);
        }
        // The goTopColor entries are the objects FillAll made, each given a RawImage here.
        foreach (GameObject go in global.goTopColor)
        {
            go.AddComponent<RawImage>();
        }

        // GUIArmament's attack and defence sliders reach the strongest armament.
        int power = 0;
        int defense = 0;
        // Opens Data8.db in the save folder.
        using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(SaveFolder, "Data8.db")))
        {
            c.Open();
            SqliteCommand cmd = c.CreateCommand();
            cmd.CommandText = "SELECT max(Power), max(Defense) FROM Armament";
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                if (r.Read())
                {
                    power = Convert.ToInt32(r[0]);
                    defense = Convert.ToInt32(r[1]);
                }
            }
            cmd.CommandText = "SELECT max(CityID) FROM Map_Source";
            // The highest CityID sets the Enemy dropdown's range: if it is 40, the options are "0"
            // to "40".
            int cities = Convert.ToInt32(cmd.ExecuteScalar());
            EditGameCity editor = Get<EditGameCity>();
            Options(editor.CountryID, Range(0, 87));
            Options(editor.Capital, Range(0, 1));
            Options(editor.Recruit, Range(0, 1));
            Options(editor.Alliance, Range(0, 8));
            Options(editor.Enemy, Range(0, cities));
            Options(editor.BuildType, Range(1, 3));
            Options(editor.Place, Range(1, 2));
            Options(editor.Policy, Range(1, 5));
        }
        // Releases pooled connections so the database file is not held open after the build.
        SqliteConnection.ClearAllPools();
        GUIArmament arm = Get<GUIArmament>();
        foreach (Slider s in arm.slider_armamentATK)
        {
            s.maxValue = power;
        }
        foreach (Slider s in arm.slider_armamentDEF)
        {
            s.maxValue = defense;
        }
        // In each pair, slider 0 is attack and slider 1 defence, matching the two maxima read
        // above.
        foreach (Slider[] pair in new[] { arm.sliderArmamentInfo, arm.sliderArmamentInfoBuy })
        {
            pair[0].maxValue = power;
            pair[1].maxValue = defense;
        }
        // The deploy sliders' value-changed events call GUIMapBuild's slider handlers.
        GUIMapBuild build = Get<GUIMapBuild>();
        build.slider_cityArmyMoveChoiceNumber.onValueChanged.AddListener(v => build.CityArmyMoveSliderNumber());
        for (int t = 0; t < 5; t++)
        {
            // Each listener needs its own copy of the index: all the lambdas share the loop
            // variable t, which ends at 5, so without k every listener would pass 5.
            int k = t;
            build.slider_TransportArmamet[k].onValueChanged.AddListener(v => build.CityArmyTransportSliderNumber(k));
        }
        GUIMilCommand mil = Get<GUIMilCommand>();
        for (int n = 0; n < 7; n++)
        {
            Options(mil.dropdown0[n], "Off", "On");
            Options(mil.dropdown_pos0[n], "Off", "On");
        }

        // The observer hides the player's bar: its flags and money are the bar's own objects.
        Observe observe = Get<Observe>();
        // The observer's fields point at the objects GOR shows for the player, so the observer
        // acting on its fields acts on the bar itself.
        observe.ui_flag = gor.img_playerFlag.gameObject;
        observe.ui_flagAlliance = gor.img_playerAllianceFlag.gameObject;
        observe.ui_textMoney = gor.text_playerMoney.gameObject;
        // Their field names begin with "ui_", so Make built them inactive; they are switched back
        // on here.
        foreach (GameObject go in new[] { observe.ui_btnHeadquarters, observe.ui_btnMapCi, observe.ui_Menu })
        {
            go.SetActive(true);
        }
        foreach (GameObject go in observe.ui_btnBottomMenu)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Both ends included: Range(1, 3) gives "1", "2", "3".
    /// </summary>
    static string[] Range(int from, int to)
    {
        string[] s = new string[to - from + 1];
        for (int i = from; i <= to; i++)
        {
            s[i - from] = i.ToString();
        }
        return s;
    }

    /// <summary>
    /// Fills the existing array in place, so its length comes from FillAll's sizes.
    /// </summary>
    static void Sprites(Sprite[] sprites, string name)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = new Sprite(name + i);
        }
    }

    static void Options(Dropdown d, params string[] texts)
    {
        d.options.Clear();
        foreach (string t in texts)
        {
            d.options.Add(new Dropdown.OptionData(t));
        }
        // Replaces the options and selects the first.
        d.value = 0;
    }

    static T Script<T>(GameObject go) where T : Component
    {
        return (T)Script(go, typeof(T));
    }

    static Component Script(GameObject go, Type t)
    {
        // Registers the component as its type's script, replacing any earlier one.
        Component c = go.AddComponent(t);
        scripts[t] = c;
        return c;
    }

    static GameObject Ui(string name, GameObject parent, bool active)
    {
        GameObject go = new GameObject(name, true);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    // Every script's serialized fields that the scene holds and the builder has not set.
    static void FillAll()
    {
        foreach (Component c in new List<Component>(scripts.Values))
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only fields declared by game types are filled, except on SetLanguage, where
                // fields declared elsewhere are filled too.
                if (f.DeclaringType.Assembly != game && !(c is SetLanguage))
                {
                    continue;
                }
                string key = c.GetType().Name + "." + f.Name;
                Type t = f.FieldType;
                // Runtime fields and reference fields already set are skipped; value-type fields
                // that are not arrays match no branch below and keep their value.
                if (runtime.Contains(key) || (!t.IsValueType && f.GetValue(c) != null))
                {
                    continue;
                }
                if (t.IsArray)
                {
                    // Size by field key, then type name, then 5: GOR.img_allFlag gives 88, any
                    // GUIMilCommand array 7, and an unlisted field 5.
                    int n = sizes.TryGetValue(key, out int size) || sizes.TryGetValue(c.GetType().Name, out size) ? size : 5;
                    Array a = Array.CreateInstance(t.GetElementType(), n);
                    for (int i = 0; i < n; i++)
                    {
                        // Elements are named like "GOR.img_allFlag[3]"; when Make builds nothing
                        // for the element type, the slot keeps its default.
                        object e = Make(t.GetElementType(), key + "[" + i + "]", f.Name, c.gameObject);
                        if (e != null)
                        {
                            a.SetValue(e, i);
                        }
                    }
                    f.SetValue(c, a);
                }
                else if (t.IsGenericType)
                {
                    // A generic field such as a list gets a new empty instance from its
                    // parameterless constructor.
                    f.SetValue(c, Activator.CreateInstance(t));
                }
                else if (!t.IsValueType)
                {
                    f.SetValue(c, Make(t, key, f.Name, c.gameObject));
                }
            }
        }
    }

    /// <summary>
    /// Checks in order: a string becomes empty, a registered script type returns that script so all
    /// references share it, a sprite or texture gets the given name, and a GameObject or engine
    /// component gets a new child object of the script's object; any other type gives null.
    /// </summary>
    static object Make(Type t, string name, string field, GameObject parent)
    {
        if (t == typeof(string))
        {
            return string.Empty;
        }
        if (scripts.TryGetValue(t, out Component script))
        {
            return script;
        }
        if (t == typeof(Sprite))
        {
            return new Sprite(name);
        }
        if (t == typeof(Texture) || t == typeof(Texture2D))
        {
            return new Texture2D(1, 1) { name = name };
        }
        // GameObjects, RectTransforms and UnityEngine.UI types are built as UI objects.
        bool ui = t == typeof(GameObject) || t == typeof(RectTransform) || t.Namespace == "UnityEngine.UI";
        if (t != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(t) && t.Assembly != game))
        {
            return null;
        }
        GameObject go = new GameObject(name, ui);
        go.transform.SetParent(parent.transform);
        // The test uses the field name, so every element of an array field is built visible or
        // hidden alike.
        if (field.StartsWith("ui_") || field.StartsWith("btn_actEdit") || inactive.Contains(field))
        {
            go.SetActive(false);
        }
        if (t == typeof(GameObject))
        {
            return go;
        }
        // A Transform type returns the new object's own transform instead of adding a component.
        return typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AddComponent(t);
    }
}

// The loading animation's end event (Unity's animator would raise it): EvenPublicAnim.AnimExe 1 s after it shows.
public class LoadingAnimation : MonoBehaviour
{
    /// <summary>
    /// Runs each time LoadingSlider becomes active, so every showing schedules its own End one
    /// second later.
    /// </summary>
    void OnEnable()
    {
        Invoke("End", 1f);
    }

    void End()
    {
        // AnimExe is non-public, so it is reached by reflection on the EvenPublicAnim sharing this
        // object.
        typeof(EvenPublicAnim).GetMethod("AnimExe", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GetComponent<EvenPublicAnim>(), null);
    }
}
