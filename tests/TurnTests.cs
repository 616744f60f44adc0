/*
 * Runs the end-of-month turn and checks its effects on the database and HUD: income, production,
 * AI armament and attacks, conquest and removal of countries, defeat and victory, and observe
 * mode's chain of months. It also covers ad rewards, the map editor's inserts and the polygon
 * button's hit test. EndMonth starts a turn and lets the clock run its timed steps before anything
 * is asserted. Rows reads the text of the visible report rows in the policy panel.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class TurnTests
{
    static void EndMonth(GOR gor)
    {
        // Operation only starts the month; its steps run on timers, so the clock must be run
        // before the results exist.
        gor.AIOperation.Operation();
        Clock.RunUntilIdle(60);
    }

    static string[] Rows(GOR gor)
    {
        // Child 0 of each active row holds the row's Text.
        return gor.POL.poolSituationItem.Where(r => r.activeSelf).Select(r => r.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text).ToArray();
    }

    // Income, production, AI purchases and attacks, report rows; then date, free armies, HUD.
    [Fact]
    public void EndOfMonthRunsTheWorldAndOpensTheNextMonth()
    {
        GOR gor = Game.NewGame("Dovland");
        // The seed is set after NewGame, so the AI's random choices repeat. City 7 is set to
        // recruit, so it produces troops and adds no income. Every army of country 4 gets Action
        // 1, to show that the turn clears it.
        Random.InitState(7);
        gor.ISE.DBCN("UPDATE Map_Mode0 SET Recruit=1 WHERE CityID=7");
        gor.ISE.DBCN("UPDATE MapArmy_Mode0 SET Action=1 WHERE CountryID=4");
        long money = Game.Long("SELECT Money FROM Country_Mode0 WHERE CountryID=4");
        long business = Game.Long("SELECT sum(Business) FROM Map_Mode0 WHERE CountryID=4 AND Recruit=0");
        long army = Game.Long("SELECT Army FROM Map_Mode0 WHERE CityID=7");
        long armor = Game.Long("SELECT Armor FROM Map_Mode0 WHERE CityID=7");

        gor.AIOperation.Operation();
        // The month opens with the message and the cover and its first text. Half a second later,
        // the text moves on to the deployment.
        Assert.True(gor.ui_msgPolicyInfo.activeSelf && gor.goColFullScreen.activeSelf);
        Assert.Equal("Start up country mission C1", gor.text_msgPolicyInfo.text);
        Clock.Advance(0.5f);
        Assert.EndsWith("deploys its troops", gor.text_msgPolicyInfo.text);
        Clock.RunUntilIdle(60);

        Assert.Equal("1914-02", Game.Scalar("SELECT strftime('%Y-%m',Date) FROM System WHERE ModeID=0"));
        Assert.Equal("1914 . 02", gor.text_playerDate.text);
        // Income is the business of non-recruiting cities times 20, keeping 40 percent. For
        // example, business 500 gives 500*20*40/100 = 4000.
        long income = business * 20 * (100 - 60) / 100;
        Assert.Equal(money + income, Game.Long("SELECT Money FROM Country_Mode0 WHERE CountryID=4"));
        Assert.Equal((money + income).ToString(), gor.text_playerMoney.text);
        // The recruiting city gains 1000 army and 575 armor.
        Assert.Equal(army + 1000, Game.Long("SELECT Army FROM Map_Mode0 WHERE CityID=7"));
        Assert.Equal(armor + 575, Game.Long("SELECT Armor FROM Map_Mode0 WHERE CityID=7"));
        Assert.Equal(0, Game.Long("SELECT count(*) FROM MapArmy_Mode0 WHERE Action!=0"));
        Assert.True(gor.MAP.goPlayerFreeArmy.activeSelf);
        // The AI country 9 buys armament 5 and spends money, army 1003 loses men in combat, new
        // armies appear, and the attack gets a report row.
        Assert.Equal(5, Game.Long("SELECT AArmamentID FROM Country_Mode0 WHERE CountryID=9"));
        Assert.True(Game.Long("SELECT Money FROM Country_Mode0 WHERE CountryID=9") < 810198);
        Assert.True(Game.Long("SELECT Number FROM MapArmy_Mode0 WHERE ID=1003") < 15000);
        Assert.True(Game.Long("SELECT count(*) FROM MapArmy_Mode0") > 8);
        Assert.Contains("Istrania Attack Helistan Elmbridge City", Rows(gor));
        // Elmbridge, with its thousands of infantry, loses fighters at a hundredth of the infantry loss.
        Assert.True(Game.Long("SELECT Fighter FROM Map_Mode0 WHERE CityID=13") > 0);
        // At the end, the message and the cover are closed, neither end screen is shown, and
        // Country_update holds each country's new money.
        Assert.False(gor.ui_msgPolicyInfo.activeSelf);
        Assert.False(gor.goColFullScreen.activeSelf);
        Assert.False(gor.ui_gameOver.activeSelf || gor.ui_gameWin.activeSelf);
        Assert.Equal(0, Game.Long("SELECT count(*) FROM Country_update WHERE Money != (SELECT Money FROM Country_Mode0 m WHERE m.CountryID=Country_update.CountryID)"));
    }

    // The nearest enemy city of all the attacker's cities is the target; undefended, it falls;
    // its owner, left without a city, is removed; the attacker, left without an army, raises new ones from the nearest city
    // and draws troops there from its other cities, but none from a city holding more than the cap.
    // On a system whose decimal separator is a comma.
    [Fact]
    public void AnUndefendedCityIsTakenAndItsLastOwnerRemoved()
    {
        GOR gor = Game.NewGame("Dovland");
        // Under a comma decimal separator, y_axis 1400.5 and other decimals must still be written
        // correctly.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Random.InitState(7);
        // City 16 gets 200 million troops, above the cap. City 13 is emptied, and country 8's
        // other cities go to country 5, leaving 13 as its last city.
        gor.ISE.DBCN("UPDATE Map_Mode0 SET Army=200000000 WHERE CityID=16");
        gor.ISE.DBCN("UPDATE Map_Mode0 SET Army=0,Armor=0,Fighter=0,Warship=0,Submarine=0,Recruit=0,y_axis=1400.5 WHERE CityID=13");
        gor.ISE.DBCN("UPDATE Map_Mode0 SET CountryID=5 WHERE CountryID=8 AND CityID!=13");

        EndMonth(gor);

        // City 13 falls to country 9 and takes alliance 2, and country 9 moves armies there.
        Assert.Equal(9, Game.Long("SELECT CountryID FROM Map_Mode0 WHERE CityID=13"));
        Assert.Equal(2, Game.Long("SELECT Alliance FROM Map_Mode0 WHERE CityID=13"));
        Assert.True(Game.Long("SELECT count(*) FROM MapArmy_Mode0 WHERE CountryID=9 AND CityID=13") > 0);
        // Country 8 and army 1003 are gone, and the report row ends with ",taken".
        Assert.Equal(0, Game.Long("SELECT count(*) FROM MapArmy_Mode0 WHERE ID=1003 OR CountryID=8"));
        Assert.Equal(0, Game.Long("SELECT count(*) FROM Country_Mode0 WHERE CountryID=8"));
        Assert.Contains("Istrania Attack Helistan Elmbridge City,taken", Rows(gor));
        // City 16 still holds at least 200 million, so nothing is drawn from it. City 17 gave
        // troops, so it holds fewer than its source value.
        Assert.True(Game.Long("SELECT Army FROM Map_Mode0 WHERE CityID=16") >= 200000000);
        Assert.True(Game.Long("SELECT Army FROM Map_Mode0 WHERE CityID=17") < Game.Long("SELECT Army FROM Map_Source WHERE CityID=17"));
    }

    // The player without a city loses; no rival left wins; a finished game starts no turn.
    [Fact]
    public void TheMonthEndsInDefeatOrVictory()
    {
        GOR gor = Game.NewGame("Dovland");
        // Handing all of country 4's cities to country 5 loses the game. The stored player becomes
        // 0, and country 4 is deleted.
        gor.ISE.DBCN("UPDATE Map_Mode0 SET CountryID=5 WHERE CountryID=4");
        EndMonth(gor);
        Assert.True(gor.ui_gameOver.activeSelf);
        Assert.False(gor.ui_gameWin.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerCountryID", -1));
        Assert.Equal(0, Game.Long("SELECT count(*) FROM Country_Mode0 WHERE CountryID=4"));

        gor = Game.NewGame("Dovland");
        // Only countries 4, 9 and 12 remain, and country 9's cities go to 4. This shows the win
        // under the cover, and the date still reaches 1914-02.
        gor.ISE.DBCN("DELETE FROM Country_Mode0 WHERE CountryID NOT IN (4,9,12)");
        gor.ISE.DBCN("UPDATE Map_Mode0 SET CountryID=4 WHERE CountryID=9");
        EndMonth(gor);
        Assert.True(gor.ui_gameWin.activeSelf);
        Assert.False(gor.ui_gameOver.activeSelf);
        Assert.True(gor.goColFullScreen.activeSelf);
        Assert.Equal("1914-02", Game.Scalar("SELECT strftime('%Y-%m',Date) FROM System WHERE ModeID=0"));

        // A finished game starts no further month, so the date stays at 1914-02.
        EndMonth(gor);
        Assert.Equal("1914-02", Game.Scalar("SELECT strftime('%Y-%m',Date) FROM System WHERE ModeID=0"));
    }

    // The slot of a lost game opens Main with the game over shown.
    [Fact]
    public void ALostGameLoadsWithTheGameOver()
    {
        GOR gor = Game.NewGame("Dovland");
        gor.ISE.DBCN("UPDATE Map_Mode0 SET CountryID=5 WHERE CountryID=4");
        EndMonth(gor);
        gor.SYS.LoadMenu(1);
        Assert.Equal("Start", Scenes.Follow());
        IniStart ini = Scenes.Get<IniStart>();
        ini.LoadGameInfo();
        ini.LoadGame(0);
        Assert.Equal("Main", Scenes.Follow());
        // Loading the slot of a lost game shows the game over again in Main.
        Assert.True(Scenes.Get<GOR>().ui_gameOver.activeSelf);
    }

    // In observe mode one month follows another until the observer stops them; on a system whose decimal separator is a comma.
    [Fact]
    public void ObserveModeRunsMonthAfterMonthUntilStopped()
    {
        IniStart ini = Game.Start();
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        ini.NewGame(2);
        ini.LoadScene();
        Assert.Equal("Main", Scenes.Follow());
        GOR gor = Scenes.Get<GOR>();
        // Months chain by themselves, so a single EndMonth reaches at least 1914-03.
        EndMonth(gor);
        Assert.True(Game.Scalar("SELECT strftime('%Y-%m',Date) FROM System WHERE ModeID=2").ToString().CompareTo("1914-03") >= 0);
        gor.Observe.ui_MsgObserve.SetActive(false);
        Clock.RunUntilIdle(60);
        // Draining twice with the message hidden gives the same date, and no timer is left
        // pending.
        string date = Game.Scalar("SELECT strftime('%Y-%m',Date) FROM System WHERE ModeID=2").ToString();
        Clock.RunUntilIdle(60);
        Assert.Equal(date, Game.Scalar("SELECT strftime('%Y-%m',Date) FROM System WHERE ModeID=2"));
        Assert.False(Clock.Pending);
    }

    // The stand-ins never have an ad; the SDK callbacks grant the reward and show the panel text.
    [Fact]
    public void AdsGrantNothingHereAndTheCallbacksReward()
    {
        GOR gor = Game.NewGame("Dovland");
        long money = Game.Long("SELECT Money FROM Country_Mode0 WHERE CountryID=4");
        gor.ADU.iBtnADTpye = 12;
        // No ad is available, so the button stays hidden, no panel opens and the money is
        // unchanged.
        gor.ADU.ShowRewardedADBtn();
        gor.ADU.Showad();
        Assert.False(gor.goRewardedADBtn.activeSelf);
        Assert.False(gor.ui_PanelText.activeSelf);
        Assert.Equal(money, Game.Long("SELECT Money FROM Country_Mode0 WHERE CountryID=4"));

        // Skipped grants nothing. Finished opens the panel with text 1 and adds 15000 to the money
        // shown.
        gor.ADU.HandleShowResult(ShowResult.Skipped);
        Assert.False(gor.ui_PanelText.activeSelf);
        gor.ADU.HandleShowResult(ShowResult.Finished);
        Assert.True(gor.ui_PanelText.activeSelf);
        Assert.True(gor.GUITextGroup.goTextPanelAD[1].activeSelf && !gor.GUITextGroup.goTextPanelAD[0].activeSelf);
        Assert.Equal((money + 15000).ToString(), gor.text_playerMoney.text);
        // A load failure swaps to text 0. Failed and then Rewarded bring the total gain to 32000,
        // 17000 above the 15000 from Finished.
        gor.ADG.HandleRewardBasedVideoFailedToLoad(null, null);
        Assert.True(gor.GUITextGroup.goTextPanelAD[0].activeSelf && !gor.GUITextGroup.goTextPanelAD[1].activeSelf);
        gor.ADU.HandleShowResult(ShowResult.Failed);
        gor.ADG.HandleRewardBasedVideoRewarded(null, null);
        Assert.Equal(money + 32000, Game.Long("SELECT Money FROM Country_Mode0 WHERE CountryID=4"));
        Assert.Equal((money + 32000).ToString(), gor.text_playerMoney.text);
    }

    // A double click places "NewCity"; complete fields insert the city and the country, an empty one nothing.
    [Fact]
    public void MapEditorAddsCitiesAndCountries()
    {
        GOR gor = Game.NewGame("Dovland");
        gor.SYS.GSetTrue(Scenes.Find("EditGameCity"));
        EditGameCity ed = Scenes.Get<EditGameCity>();
        Input.mousePosition = new Vector3(700, 400, 0);
        Event.current = new Event { isMouse = true, clickCount = 2 };
        // A double click at 700,400 places NewCity and fills Bld_Pos with its map position.
        ed.gameObject.SendMessage("OnGUI");
        Event.current = null;
        Assert.Equal("NewCity", ed.goNewCity.name);
        Assert.Equal("2884.6667,1625.7778", ed.Bld_Pos.text);

        ed.CityName0.text = "Newport";
        ed.CityName1.text = "New Port";
        ed.CityName2.text = "Neuhafen";
        Game.Choose(ed.CountryID, "4");
        Game.Choose(ed.BuildType, "2");
        Game.Choose(ed.Place, "2");
        ed.Livelihood.text = ed.Agriculture.text = ed.Industry.text = ed.Business.text = "100";
        ed.Army.text = "5000";
        ed.Fighter.text = "10";
        long cities = Game.Long("SELECT count(*) FROM Map_Source");
        // Warship is still empty, so DataBuildAdd inserts nothing and the placed city stays.
        ed.DataBuildAdd();
        Assert.Equal(cities, Game.Long("SELECT count(*) FROM Map_Source"));
        Assert.Equal("NewCity", ed.goNewCity.name);
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        ed.Warship.text = "0";
        // Once every field is filled, the city goes into Map_Source and Map_Mode0 with dot
        // decimals, even under a comma separator.
        ed.DataBuildAdd();
        Assert.Equal("4|2|2|5000|2884.6667", Game.Scalar("SELECT CountryID||'|'||Type||'|'||Place||'|'||Army||'|'||x_axis FROM Map_Source WHERE CityName0='Newport'"));
        Assert.Equal(1, Game.Long("SELECT count(*) FROM Map_Mode0 WHERE CityName0='Newport' AND y_axis=1625.7778"));

        long countries = Game.Long("SELECT count(*) FROM Country_Source");
        ed.CountryName0.text = "Freeland";
        ed.CountryName1.text = "Freiland";
        ed.Money.text = "50000";
        ed.LGDP.text = ed.AGDP.text = ed.IGDP.text = ed.BGDP.text = "10";
        Game.Choose(ed.Policy, "5");
        Game.Choose(ed.Alliance, "2");
        // CountryName2 is empty, so no country is added.
        ed.DataCountryAdd();
        Assert.Equal(countries, Game.Long("SELECT count(*) FROM Country_Source"));
        ed.CountryName2.text = "Free O'Land";
        ed.DataCountryAdd();
        // A name with an apostrophe is stored intact.
        Assert.Equal("5|2|50000|Free O'Land", Game.Scalar("SELECT Policy||'|'||Alliance||'|'||Money||'|'||CountryN2 FROM Country_Source WHERE CountryN0='Freeland'"));
    }

    // The polygon button answers clicks inside its diamond only.
    [Fact]
    public void PolygonButtonHitsInsideItsColliderOnly()
    {
        Game.NewGame("Dovland");
        GUIButtonImage b = Scenes.Get<GUIButtonImage>();
        // Hits at the centre 640,360 and at 665,384 are valid. Hits at 670,390 and at 691,360 fall
        // outside the diamond.
        Assert.True(b.IsRaycastLocationValid(new Vector2(640, 360), null));
        Assert.True(b.IsRaycastLocationValid(new Vector2(665, 384), null));
        Assert.False(b.IsRaycastLocationValid(new Vector2(670, 390), null));
        Assert.False(b.IsRaycastLocationValid(new Vector2(691, 360), null));
    }
}
