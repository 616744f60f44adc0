/*
 * Drives the Main scene's map through the handlers that player input reaches. Clicks go to
 * OnMouseUp on an icon's EvenBuild or EvenArmy, drags to OnMouseDown and OnMouseDrag on
 * EvenMapUnit, and double clicks to EvenDblclickMove's OnGUI with a faked Event. Icon finds a live
 * icon by name among MAP.go_mapUnit's children. A typical test clicks a city or army, opens an
 * order mode, picks a target, confirms through GUIArmyAct and checks the save. Sql changes the
 * save between steps, with MAP.ReBuildMap after it where the icons must follow.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// The map, the city panel and orders, deploying troops, commanding armies.
public class MapTests
{
    // The active map icon of that name: a city (5 children) or an army (6).
    static GameObject Icon(string name, bool city = true)
    {
        foreach (GameObject unit in Scenes.Get<MAP>().go_mapUnit)
        {
            for (int i = 0; i < unit.transform.childCount; i++)
            {
                Transform t = unit.transform.GetChild(i);
                // activeInHierarchy skips icons under an inactive parent. The child count tells a
                // city from an army of the same name, since an army icon and a city icon can both
                // be called Over.
                if (t.gameObject.name == name && t.gameObject.activeInHierarchy && (t.childCount == 5) == city)
                {
                    return t.gameObject;
                }
            }
        }
        // Null means no active icon matches; tests use that to show an icon has gone.
        return null;
    }

    static void Click(string name, bool city = true)
    {
        // A missing icon makes .transform throw. Cities take the click on child 2's EvenBuild,
        // armies on child 4's EvenArmy.
        Transform icon = Icon(name, city).transform;
        if (city)
        {
            icon.GetChild(2).GetComponent<EvenBuild>().OnMouseUp();
        }
        else
        {
            icon.GetChild(4).GetComponent<EvenArmy>().OnMouseUp();
        }
    }

    static string Label(GameObject icon)
    {
        return icon.transform.GetChild(3).GetComponent<TextMesh>().text;
    }

    // A double click on the screen pixel over map point x,y.
    static void Dbl(float x, float y)
    {
        MAP map = Scenes.Get<MAP>();
        // The screen centre 640,360 plus the offset from the view centre, times iScale times 0.72.
        // At scale 2, a point 50 map units right of fMapX lands at 640 + 50 × 1.44 = 712.
        Input.mousePosition = new Vector3(640 + (x - map.fMapX) * map.iScale * 0.72f, 360 + (y - map.fMapY) * map.iScale * 0.72f, 0);
        // Event.current is set back to null afterwards, so no later OnGUI sees this double click.
        Event.current = new Event { isMouse = true, clickCount = 2 };
        Scenes.Get<EvenDblclickMove>().gameObject.SendMessage("OnGUI");
        Event.current = null;
    }

    static void Drag(float dx, float dy)
    {
        EvenMapUnit unit = Scenes.Get<EvenMapUnit>();
        // Presses at the centre and drags to the offset, with no OnMouseUp. At scale 2 each map
        // unit is 1.44 pixels, so Drag(-300, 0) moves fMapX by about 208.3.
        Input.mousePosition = new Vector3(640, 360, 0);
        unit.OnMouseDown();
        Input.mousePosition = new Vector3(640 + dx, 360 + dy, 0);
        unit.OnMouseDrag();
    }

    static void Sql(string s)
    {
        // Writes through the game's own connection, while Game.Long reads through a separate one.
        Scenes.Get<GOR>().ISE.DBCN(s);
    }

    [Fact]
    public void MainOpensWithTheCapitalsIconsAndTheIdleMarker()
    {
        GOR gor = Game.NewGame("Dovland");
        // An icon's world x is (map x - fMapX) × iScale / 100. Army 1001 at 2800 with the view at
        // 2843 gives -0.86, and the capital sits at 0.
        Assert.Equal(2, gor.MAP.iScale);
        GameObject capital = Icon("8");
        Assert.Equal("Ostton", Label(capital));
        Assert.Equal("flag 4", capital.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0, capital.transform.position.x, 3);
        GameObject army = Icon("1001", false);
        Assert.Equal("A12000\nLv1", Label(army));
        Assert.Equal((2800 - 2843) * 2 / 100f, army.transform.position.x, 3);
        Assert.Equal((1558 - 1598) * 2 / 100f, army.transform.position.y, 3);
        Assert.Equal("Bramhaven", Label(Icon("10")));
        Assert.True(gor.MAP.goPlayerFreeArmy.activeSelf);
        Assert.Equal("alliance flag 1", gor.img_playerAllianceFlag.sprite.name);
        Assert.Equal(Game.Long("SELECT Money FROM Country_Mode0 WHERE CountryID=4").ToString(), gor.text_playerMoney.text);
    }

    [Fact]
    public void NavigationDragsZoomsJumpsAndColoursTerritories()
    {
        GOR gor = Game.NewGame("Dovland");
        MAP map = gor.MAP;
        Drag(-300, 0);
        // Dragging left moves the view right: fMapX grows by 300 / 1.44.
        Assert.Equal(2843 + 300 / 1.44f, map.fMapX, 1);
        map.MapScale(1);
        Assert.Equal("x3", map.textScale.text);
        Assert.Equal(3, map.transform.localScale.x);
        // Three steps out from x3 reach x1 after two, and the third leaves it at x1.
        map.MapScale(0);
        map.MapScale(0);
        map.MapScale(0);
        Assert.Equal("x1", map.textScale.text);
        // Area 14 is loaded, city 85's icon appears and city 8's is gone.
        map.PosMapArea(3);
        Assert.Contains(14, map.iMapUnit);
        Assert.NotNull(Icon("85"));
        Assert.Null(Icon("8"));
        // Own cities from the highest ID down, then round again.
        foreach (float x in new[] { 2937f, 2843f, 2758f, 2937f })
        {
            map.CCityPosPlayer();
            Assert.Equal(x, map.fMapX);
        }
        // These jumps also bring the scale from x1 back to x2.
        Assert.Equal("x2", map.textScale.text);
        // With army 1001's Action at 1, IniArmyPosPlayer goes to x 2982, where 1002's icon shows.
        Sql("UPDATE MapArmy_Mode0 SET Action=1 WHERE ID=1001");
        map.PosMapArea(1);
        map.IniArmyPosPlayer();
        Assert.Equal(2982, map.fMapX);
        Assert.NotNull(Icon("1002", false));
        // A tile held by one country takes its colour, a shared one stays pale.
        Sql("UPDATE Map_Mode0 SET CountryID=4 WHERE DomainBig=1");
        // The first call shows the loading panel and needs Clock.RunUntilIdle to finish; the
        // second call turns the colour layer off. The owned tile gets alpha 0.31, the shared one
        // 0.14.
        map.SetBoolMapColor();
        Assert.True(gor.goUILoading.activeSelf);
        Clock.RunUntilIdle(60);
        Assert.True(map.MapLandColor.activeSelf);
        Color own = map.MapLand[1].transform.GetChild(0).GetComponent<SpriteRenderer>().color;
        Assert.Equal(212 / 255f, own.r, 3);
        Assert.Equal(0.31f, own.a, 3);
        Assert.Equal(0.14f, map.MapLand[0].transform.GetChild(0).GetComponent<SpriteRenderer>().color.a, 3);
        map.SetBoolMapColor();
        Assert.False(map.MapLandColor.activeSelf);
    }

    [Fact]
    public void CityPanelShowsOwnForeignAndDominionCities()
    {
        GOR gor = Game.NewGame("Dovland");
        GUIMapBuild b = gor.GUIMapBuild;
        Click("8");
        Assert.True(b.ui_cityInfo.activeSelf);
        Assert.Equal("Land Metropolis Dovland", b.text_cityType.text);
        Assert.Equal("Business: 812", b.text_cityBusiness.text);
        // Income is business × 20 × iPlayerRRatio / 100. The orders test reads +6496 for this
        // city, which is 812 × 20 × 40 / 100.
        Assert.Equal("Income: +" + 812 * 20 * gor.GUIPolicy.iPlayerRRatio / 100, b.text_cityIncome.text);
        Assert.True(b.ui_cityRecruit.activeSelf);
        Assert.Equal("Grand Entente", b.text_allaince.text);
        Assert.Equal("Infantry Mk 1", b.text_cityArmamentName[0].text);
        Assert.Equal("Number：5351", b.text_cityArmamentNumber[0].text);
        Assert.False(b.goArmamentItem[3].activeSelf);
        // Bramhaven (10) is foreign: the order panel shows instead of recruiting, and the alliance
        // text is empty.
        Click("10");
        Assert.Equal("Bramhaven", b.text_cityName.text);
        Assert.Equal("Income: +5940", b.text_cityIncome.text);
        Assert.False(b.ui_cityRecruit.activeSelf);
        Assert.True(b.ui_cityOrder[0].activeSelf);
        Assert.Equal(string.Empty, b.text_allaince.text);
        Assert.Equal("Production：+31", b.text_cityArmamentProduction[0].text);
        // Helora, a dominion of Falland, far to the south-west.
        gor.MAP.ActEditQuit();
        // Offsets are map units times 1.44, so the view shifts by 1937 and 4423 units, enough to
        // bring city 97 into reach.
        Drag(1937 * 1.44f, -4423 * 1.44f);
        Click("97");
        // The city flag is the dominion's own (30); the alliance line shows Falland's flag 28 and
        // name.
        Assert.Equal("flag 30", b.img_cityFlag.sprite.name);
        Assert.Equal("flag 28", b.img_allianceFlag.sprite.name);
        Assert.Equal("Falland", b.text_allaince.text);
    }

    [Fact]
    public void CityOrdersRecruitMoveTheCapitalAndConcentrate()
    {
        GOR gor = Game.NewGame("Dovland");
        GUIMapBuild b = gor.GUIMapBuild;
        Click("8");
        // CityArmyRecruit toggles. On: Recruit 1, income 0 and a green marker on child 4. A second
        // call: Recruit 0 and +6496.
        b.CityArmyRecruit();
        Assert.Equal(1, Game.Long("SELECT Recruit FROM Map_Mode0 WHERE CityID=8"));
        Assert.Equal("Income: 0", b.text_cityIncome.text);
        Assert.Equal(new Color(0, 1, 0, 1), Icon("8").transform.GetChild(4).GetComponent<SpriteRenderer>().color);
        b.CityArmyRecruit();
        Assert.Equal(0, Game.Long("SELECT Recruit FROM Map_Mode0 WHERE CityID=8"));
        Assert.Equal("Income: +6496", b.text_cityIncome.text);
        // The toggle is on for capital 8 and off for city 9.
        b.CityArmyMilCommand();
        Assert.True(b.toggle_milCommandH.isOn);
        Click("9");
        b.CityArmyMilCommand();
        Assert.False(b.toggle_milCommandH.isOn);
        b.CityMilCommandH();
        // group_concat parses as 9 only while 9 is Dovland's sole capital.
        Assert.Equal(9, Game.Long("SELECT group_concat(CityID) FROM Map_Mode0 WHERE CountryID=4 AND Capital=1"));
        b.CityMilCommandC();
        Assert.Equal(1, Game.Long("SELECT Concentrate FROM Map_Mode0 WHERE CityID=9"));
        Assert.Equal(new Color(1, 0, 0, 1), Icon("9").transform.GetChild(4).GetComponent<SpriteRenderer>().color);
        b.CityMilCommandC();
        Assert.Equal(0, Game.Long("SELECT Concentrate FROM Map_Mode0 WHERE CityID=9"));
        Click("10");
        b.CityArmyRecruit();
        Assert.Equal(1, Game.Long("SELECT Recruit FROM Map_Mode0 WHERE CityID=10"));
    }

    [Fact]
    public void DeployFromACityWholeOrPart()
    {
        GOR gor = Game.NewGame("Dovland");
        // A system whose decimal separator is a comma: the army's position still reaches the save.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        GUIMapBuild b = gor.GUIMapBuild;
        GUIArmyAct act = Scenes.Get<GUIArmyAct>();
        Click("8");
        // Panel 3 with infantry ticked, then range mode 1. The double click must land in range
        // before the confirm button appears and ExeDblclick runs.
        b.UIChange(3);
        b.ToggleArmyTransportAdd(0);
        b.CityArmyMoveRangeRaderShow();
        Assert.Equal(1, gor.iMapMode);
        Dbl(2900.25f, 1680);
        Assert.True(gor.btn_actEditDBlclickTrue.activeSelf);
        act.ExeDblclick();
        // With no number set, the whole 5351 leave and the garrison is left at 0.
        Assert.Equal(0, Game.Long("SELECT Army FROM Map_Mode0 WHERE CityID=8"));
        Assert.Equal(5351, Game.Long("SELECT Number FROM MapArmy_Mode0 WHERE CityID=8 AND Action=1"));
        Assert.Equal(1680, Game.Long("SELECT round(y_axis) FROM MapArmy_Mode0 WHERE CityID=8 AND Action=1"));
        Assert.Equal(0, gor.iMapMode);
        // Part of a garrison: the player sets the number.
        Click("9");
        b.UIChange(3);
        b.ToggleArmyTransportAdd(0);
        // The slider is set before range mode opens: 3000 leave and 13270 - 3000 = 10270 stay.
        b.slider_cityArmyMoveChoiceNumber.value = 3000;
        b.CityArmyMoveRangeRaderShow();
        Dbl(2960, 1700);
        act.ExeDblclick();
        Assert.Equal(13270 - 3000, Game.Long("SELECT Army FROM Map_Mode0 WHERE CityID=9"));
        Assert.Equal(3000, Game.Long("SELECT Number FROM MapArmy_Mode0 WHERE CityID=9 AND Action=1"));
    }

    [Fact]
    public void TransportsCarryEachTypeOnLandOrSea()
    {
        GOR gor = Game.NewGame("Helania");
        // CurrentCulture stays de-DE until the next Game.Start puts the thread back to invariant.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        GUIMapBuild b = gor.GUIMapBuild;
        GUIArmyAct act = Scenes.Get<GUIArmyAct>();
        Click("119");
        b.UIChange(3);
        b.ToggleArmyTransportAdd(0);
        b.ToggleArmyTransportAdd(3);
        b.slider_TransportArmamet[0].value = 1000;
        // Two types are ticked but only the first slider is set; the total 1206 is its 1000 plus
        // 206 of the other.
        Assert.Equal("Total：1206", b.text_TransportTotalNumber.text);
        b.CityArmyTransportRangeRaderShow();
        Dbl(8220.25f, 5314);
        act.ExeDblclick();
        // The carrier row lists the carried types in TID0/TID1 with counts TNum0/TNum1 that add up
        // to Number: 1000 + 206 = 1206.
        Assert.Equal("27 1206 1 1000 16 206", Game.Scalar("SELECT ArmamentID||' '||Number||' '||TID0||' '||TNum0||' '||TID1||' '||TNum1 FROM MapArmy_Mode0 WHERE CityID=119 AND ArmamentID>25"));
        Assert.Equal("57346 0", Game.Scalar("SELECT Army||' '||Warship FROM Map_Mode0 WHERE CityID=119"));
        Click("120");
        b.UIChange(3);
        b.ToggleArmyTransportAdd(0);
        b.ToggleArmyTransportAdd(1);
        b.CityArmyTransportRangeRaderShow();
        Dbl(8043, 5250);
        act.ExeDblclick();
        // City 120's carrier is ID 26, not 27, and 7264 + 2786 = 10050.
        Assert.Equal("26 10050 1 7264 6 2786", Game.Scalar("SELECT ArmamentID||' '||Number||' '||TID0||' '||TNum0||' '||TID1||' '||TNum1 FROM MapArmy_Mode0 WHERE CityID=120 AND ArmamentID>25"));
    }

    [Fact]
    public void DeployMistakesPlaceNoArmy()
    {
        GOR gor = Game.NewGame("Lomland");
        GUIMapBuild b = gor.GUIMapBuild;
        LangSystem lang = gor.LangSystem;
        long armies = Game.Long("SELECT count(*) FROM MapArmy_Mode0");
        Click("124");
        b.UIChange(3);
        b.CityArmyMoveRangeRaderShow();
        // With no type ticked, range mode is refused and the map stays in mode 0.
        Assert.Equal(lang.ArmysMoveNo[0], gor.text_msg.text);
        Assert.Equal(0, gor.iMapMode);
        b.ToggleArmyTransportAdd(0);
        b.CityArmyMoveRangeRaderShow();
        Dbl(8392, 6400);
        // Each refusal leaves the mode open, so another double click can follow.
        Assert.Equal(lang.ArmyMNoWay[0], gor.text_msg.text);
        Dbl(8392, 6150);
        Assert.Equal(lang.ArmysMoveNoLand[0], gor.text_msg.text);
        // Range mode is left and reopened with type 3 for the sea targets.
        gor.MAP.ActEditQuit();
        Click("124");
        b.UIChange(3);
        b.ToggleArmyTransportAdd(3);
        b.CityArmyMoveRangeRaderShow();
        Dbl(8195, 6103);
        Assert.Equal(lang.NavyMoveNoSea[0], gor.text_msg.text);
        Dbl(8389, 6021);
        Assert.Equal(lang.ArmyMToClose[0], gor.text_msg.text);
        Assert.False(gor.btn_actEditDBlclickTrue.activeSelf);
        // No refused target placed an army.
        Assert.Equal(armies, Game.Long("SELECT count(*) FROM MapArmy_Mode0"));
    }

    [Fact]
    public void CommandAnArmyMoveStandbyOrCancel()
    {
        GOR gor = Game.NewGame("Dovland");
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        GUIArmyAct act = Scenes.Get<GUIArmyAct>();
        Click("1001", false);
        // Clicking an army enters mode 2 with the range shown.
        Assert.Equal(2, gor.iMapMode);
        Assert.True(gor.sp_rangeRader.activeSelf);
        Dbl(2800, 1800);
        Assert.Equal(gor.LangSystem.ArmyMNoWay[0], gor.text_msg.text);
        Dbl(2800.25f, 1640);
        Assert.True(gor.btn_actEditDBlclickTrue.activeSelf);
        act.ExeDblclick();
        // The army is saved at 2800,1640 with Action 1, and its icon is no longer shown.
        Assert.Equal("2800 1640 1", Game.Scalar("SELECT CAST(round(x_axis) AS INT)||' '||CAST(round(y_axis) AS INT)||' '||Action FROM MapArmy_Mode0 WHERE ID=1001"));
        Assert.Null(Icon("1001", false));
        Click("1002", false);
        gor.MAP.ActEditQuit();
        Assert.Equal(0, gor.iMapMode);
        Assert.False(gor.sp_rangeRader.activeSelf);
        // 1002 has not acted yet, so the free-army marker stays on.
        Assert.True(gor.MAP.goPlayerFreeArmy.activeSelf);
        Click("1002", false);
        act.AmryStandby();
        Assert.Equal(1, Game.Long("SELECT Action FROM MapArmy_Mode0 WHERE ID=1002"));
        Assert.Null(Icon("1002", false));
        // With both armies done, the marker turns off.
        Assert.False(gor.MAP.goPlayerFreeArmy.activeSelf);
    }

    // On an army deployed last month: its own icon is marked, no city's icon of the same number.
    [Fact]
    public void StandbyMarksTheArmysOwnIcon()
    {
        GOR gor = Game.NewGame("Dovland");
        Click("8");
        gor.GUIMapBuild.UIChange(3);
        gor.GUIMapBuild.ToggleArmyTransportAdd(0);
        gor.GUIMapBuild.CityArmyMoveRangeRaderShow();
        Dbl(2900, 1680);
        Scenes.Get<GUIArmyAct>().ExeDblclick();
        Random.InitState(7);
        // One AI turn under seed 7, run to idle, before the army is clicked.
        gor.AIOperation.Operation();
        Clock.RunUntilIdle(60);
        // The new army's ID is read from the save as the highest one from city 8.
        string id = Game.Scalar("SELECT max(ID) FROM MapArmy_Mode0 WHERE CityID=8").ToString();
        Click(id, false);
        Scenes.Get<GUIArmyAct>().AmryStandby();
        Assert.Equal(1, Game.Long("SELECT Action FROM MapArmy_Mode0 WHERE ID=" + id));
        Assert.Null(Icon(id, false));
        Assert.NotNull(Icon("Over", false));
        Assert.Null(Icon("Over"));
    }

    [Fact]
    public void GarrisonOrAttackACityUntilTaken()
    {
        GOR gor = Game.NewGame("Dovland");
        GUIArmyAct act = Scenes.Get<GUIArmyAct>();
        Click("1002", false);
        Click("9");
        Assert.Equal("Garrison", gor.text_actEditClickTrue.text);
        act.ExeClick();
        // 2616 + 1500 = 4116 in Armor, and 1002's row is deleted.
        Assert.Equal(2616 + 1500, Game.Long("SELECT Armor FROM Map_Mode0 WHERE CityID=9"));
        Assert.Equal(0, Game.Long("SELECT count(*) FROM MapArmy_Mode0 WHERE ID=1002"));
        Click("1001", false);
        Click("12");
        Assert.Equal(gor.LangSystem.ArmyMNoWay[0], gor.text_msg.text);
        Assert.False(gor.btn_actEditClickTrue.activeSelf);
        // In no alliance, still no attack on its own dominion.
        Sql("UPDATE Country_Mode0 SET Alliance=0 WHERE CountryID=4");
        Sql("UPDATE Country_Mode0 SET Dominions=4 WHERE CountryID=5");
        Click("10");
        // Both rows are set back before city 10 is clicked again, which then offers Attack.
        Assert.False(gor.btn_actEditClickTrue.activeSelf);
        Sql("UPDATE Country_Mode0 SET Alliance=1 WHERE CountryID=4");
        Sql("UPDATE Country_Mode0 SET Dominions=0 WHERE CountryID=5");
        Click("10");
        Assert.Equal("Attack", gor.text_actEditClickTrue.text);
        // The seed fixes the drawn losses. Eskmark's Policy becomes 5 after the attack.
        Random.InitState(3);
        act.ExeClick();
        Assert.True(Game.Long("SELECT Army FROM Map_Mode0 WHERE CityID=10") < 21189);
        Assert.True(Game.Long("SELECT Number FROM MapArmy_Mode0 WHERE ID=1001 AND Action=1") < 12000);
        Assert.Equal(5, Game.Long("SELECT Policy FROM Country_Mode0 WHERE CountryID=5"));
        // Under 1000 infantry the other losses count a hundredfold, a small loss too.
        Sql("UPDATE Map_Mode0 SET Army=500,Armor=1000,Fighter=0,Warship=0,Submarine=0 WHERE CityID=10");
        Sql("UPDATE MapArmy_Mode0 SET Action=0,Number=2000 WHERE ID=1001");
        // The icons are rebuilt from the save so the reset army can be clicked again.
        gor.MAP.ReBuildMap();
        Click("1001", false);
        Click("10");
        Random.InitState(3);
        act.ExeClick();
        // The loss shows as a negative number. Armor falls by half of it in whole numbers, so a
        // loss of 151 gives 1000 - 75 = 925.
        long loss = -long.Parse(gor.textBeSelectArmyLoass.text);
        Assert.InRange(loss, 1, 199);
        Assert.Equal(1000 - loss / 2, Game.Long("SELECT Armor FROM Map_Mode0 WHERE CityID=10"));
        // Eskmark down to its last, weak city: taken, and the country is gone.
        Sql("UPDATE Map_Mode0 SET CountryID=4 WHERE CountryID=5 AND CityID!=10");
        Sql("UPDATE Map_Mode0 SET Army=10,Armor=0,Fighter=0 WHERE CityID=10");
        Sql("UPDATE MapArmy_Mode0 SET Action=0 WHERE ID=1001");
        gor.MAP.ReBuildMap();
        Click("1001", false);
        Click("10");
        Random.InitState(3);
        act.ExeClick();
        Assert.Equal(gor.LangSystem.AttackCityWin[0], gor.text_msg.text);
        // City 10 goes to Dovland with Alliance 1 and no infantry left.
        Assert.Equal("4 1 0", Game.Scalar("SELECT CountryID||' '||Alliance||' '||Army FROM Map_Mode0 WHERE CityID=10"));
        Assert.Equal(0, Game.Long("SELECT count(*) FROM Country_Mode0 WHERE CountryID=5"));
        Assert.Equal("flag 4", Icon("10").transform.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
        // Across the map's edge: a city just past it is in reach.
        Sql("UPDATE Map_Mode0 SET x_axis=40 WHERE CityID=10");
        Sql("UPDATE MapArmy_Mode0 SET Action=0,x_axis=16364,y_axis=(SELECT y_axis FROM Map_Mode0 WHERE CityID=10) WHERE ID=1001");
        // The view is moved to x 20, next to city 10 at x 40 and the army at x 16364. The city is
        // now Dovland's, so it offers Garrison.
        gor.MAP.fMapX = 20;
        gor.MAP.ReBuildMap();
        Click("1001", false);
        Click("10");
        Assert.Equal("Garrison", gor.text_actEditClickTrue.text);
    }

    [Fact]
    public void AttackAnArmyUntilItIsGone()
    {
        GOR gor = Game.NewGame("Dovland");
        GUIArmyAct act = Scenes.Get<GUIArmyAct>();
        // 1004 is moved next to 1001 so the attack is in reach.
        Sql("UPDATE MapArmy_Mode0 SET x_axis=2890,y_axis=1530 WHERE ID=1004");
        gor.MAP.ReBuildMap();
        Click("1001", false);
        Click("1004", false);
        Assert.Equal("Attack", gor.text_actEditClickTrue.text);
        Random.InitState(3);
        act.ExeClick();
        long attacker = Game.Long("SELECT Number FROM MapArmy_Mode0 WHERE ID=1001");
        long defender = Game.Long("SELECT Number FROM MapArmy_Mode0 WHERE ID=1004");
        Assert.True(attacker < 12000 && defender < 9000);
        // The label shows 1004's number after its losses.
        Assert.Equal("A" + defender + "\nLv1", Label(Icon("1004", false)));
        // At Number 1, the attack by 1002 deletes 1004's row and its icon.
        Sql("UPDATE MapArmy_Mode0 SET Number=1 WHERE ID=1004");
        Click("1002", false);
        Click("1004", false);
        Random.InitState(3);
        act.ExeClick();
        Assert.Equal(0, Game.Long("SELECT count(*) FROM MapArmy_Mode0 WHERE ID=1004"));
        Assert.Null(Icon("1004", false));
        // Across the map's edge: an army just past it is in reach.
        Sql("UPDATE MapArmy_Mode0 SET Action=0,x_axis=16364,y_axis=1530 WHERE ID=1001");
        Sql("UPDATE MapArmy_Mode0 SET x_axis=40,y_axis=1530 WHERE ID=1003");
        // The view at x 20 sits by both armies, at x 16364 and x 40 on the same y.
        gor.MAP.fMapX = 20;
        gor.MAP.ReBuildMap();
        Click("1001", false);
        Click("1003", false);
        Assert.True(gor.btn_actEditClickTrue.activeSelf);
    }
}
