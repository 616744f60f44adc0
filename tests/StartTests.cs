/*
 * Drives the start scene through the first run, language choice, new standard, free and observe
 * games, save slots, settings, links and quitting. Game.Start and Game.NewGame open the scene
 * under test, and Scenes.Follow carries out a requested scene change and returns its name.
 * Game.Scalar and Game.Long read the database directly, so each assertion compares what the
 * screens show with the rows the scene code actually wrote, and with the player preferences it
 * keeps.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunCopiesTheDatabaseAndHidesContinue()
    {
        IniStart ini = Game.Start();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Data8.db")));
        // Continue is hidden on the very first start. Loading Start again, once the database has
        // been copied into the persistent data path, shows it.
        Assert.False(ini.goBtn_continuance.activeSelf);
        Scenes.Load("Start");
        Assert.True(Scenes.Get<IniStart>().goBtn_continuance.activeSelf);
    }

    [Fact]
    public void MainOpensOnThePlayersCapital()
    {
        GOR gor = Game.NewGame("Dovland");
        Assert.Equal(4, gor.iPlayerCountryID);
        Assert.Equal("1914 . 01", gor.text_playerDate.text);
        Assert.Equal("flag 4", gor.img_playerFlag.sprite.name);
        // The map opens centred on the capital: the map x, cut to a whole number by the cast,
        // equals the x_axis of the player's capital city.
        Assert.Equal(Game.Long("SELECT x_axis FROM Map_Mode0 WHERE CountryID=4 AND Capital=1"), (long)gor.MAP.fMapX);
    }

    // The first run takes the system's language and keeps it; one the database lacks reads English names.
    [Fact]
    public void FirstRunTakesTheSystemLanguageAndKeepsIt()
    {
        CultureInfo ui = CultureInfo.CurrentUICulture;
        try
        {
            // French is entry 3 of the language list.
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            IniStart ini = Game.Start();
            Assert.Equal(3, ini.iL);
            Assert.Equal("French", ini.dropdown_language.captionText.text);
            Assert.Equal("French", SetLanguage.Current);
            // The second start runs under German, yet still reads entry 3, so the language stored
            // on the first run wins over the system's.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Scenes.Load("Start");
            Assert.Equal(3, Scenes.Get<IniStart>().iL);

            // Persian is shown and stored as language 15, yet iL falls back to 0, and the country
            // list still holds English names such as Dovland.
            CultureInfo.CurrentUICulture = new CultureInfo("fa-IR");
            ini = Game.Start();
            Assert.Equal("Persian", ini.dropdown_language.captionText.text);
            Assert.Equal(15, PlayerPrefs.GetInt("Language", 0));
            Assert.Equal(0, ini.iL);
            ini.NewGame(0);
            Assert.Contains(ini.dropdown_country.options, o => o.text == "Dovland");
        }
        finally
        {
            // The UI culture is put back even on failure, so later tests don't start under a
            // foreign language.
            CultureInfo.CurrentUICulture = ui;
        }
    }

    // The sorted list, no game without a country, then the chosen country at war in 1914.
    [Fact]
    public void NewStandardGameNeedsACountryAndPutsItAtWar()
    {
        IniStart ini = Game.Start();
        ini.NewGame(0);
        string[] names = ini.dropdown_country.options.Select(o => o.text).ToArray();
        // There are 87 entries: a blank first one, then the country names in ordinal order.
        Assert.Equal(87, names.Length);
        Assert.Equal(string.Empty, names[0]);
        Assert.Equal(names.Skip(1).OrderBy(n => n, StringComparer.Ordinal), names.Skip(1));
        // With the blank entry still chosen, LoadScene opens the country picker instead of a game.
        ini.LoadScene();
        Assert.True(ini.ui_countrySelect.activeSelf);
        ini.NewData();
        // NewData with no country requests no scene and leaves the mode 0 date in 1913.
        Assert.Null(SceneManager.requested);
        Assert.Equal("1913", Game.Scalar("SELECT strftime('%Y',Date) FROM System WHERE ModeID=0"));
        Game.Choose(ini.dropdown_country, "Belovia");
        ini.CountryListSelect();
        ini.NewData();
        Assert.Equal("Main", Scenes.Follow());
        // Picking Belovia makes 79 the player. The standard game gives it policy 5 and no
        // recruiting cities, and moves the mode 0 System row to 1914-01 with player 79.
        Assert.Equal(79, Scenes.Get<GOR>().iPlayerCountryID);
        Assert.Equal(5, Game.Long("SELECT Policy FROM Country_Mode0 WHERE CountryID=79"));
        Assert.Equal(0, Game.Long("SELECT sum(Recruit) FROM Map_Mode0 WHERE CountryID=79"));
        Assert.Equal("1914-01|79", Game.Scalar("SELECT strftime('%Y-%m',Date)||'|'||PlayerCountryID FROM System WHERE ModeID=0"));
    }

    // The Conch union (87) is listed only once bought, and is given back when another country is played.
    [Fact]
    public void ConchUnionFollowsItsUnlock()
    {
        IniStart ini = Game.Start();
        // Status 1 lists the union and copies its single city into Map_Source, and listing it
        // moves the status to 2.
        PlayerPrefs.SetInt("ConchStatus", 1);
        ini.NewGame(0);
        Assert.Contains(ini.dropdown_country.options, o => o.text == "Conch International Union");
        Assert.Equal(1, Game.Long("SELECT count(*) FROM Map_Source WHERE CountryID=87"));
        Assert.Equal(2, PlayerPrefs.GetInt("ConchStatus", 0));
        ini.LoadScene();
        Game.Choose(ini.dropdown_country, "Dovland");
        ini.CountryListSelect();
        ini.NewData();
        // Starting with Dovland instead sets the status back to 1 and removes 87 from both
        // Country_Mode0 and Map_Source.
        Assert.Equal(1, PlayerPrefs.GetInt("ConchStatus", 0));
        Assert.Equal(0, Game.Long("SELECT count(*) FROM Country_Mode0 WHERE CountryID=87"));
        Assert.Equal(0, Game.Long("SELECT count(*) FROM Map_Source WHERE CountryID=87"));

        ini = Game.Start();
        // Without the unlock, a row for 87 put into Country_Source is deleted by NewGame, leaving
        // 87 options: the blank one and 86 countries.
        Game.Scalar("INSERT INTO Country_Source(CountryID,CountryN0) VALUES (87,'Conch International Union')");
        ini.NewGame(0);
        Assert.Equal(0, Game.Long("SELECT count(*) FROM Country_Source WHERE CountryID=87"));
        Assert.Equal(87, ini.dropdown_country.options.Count);
    }

    // A free game deals the world at random; a country left without a city gets city 271; observe has no player.
    [Fact]
    public void FreeGameDealsTheWorldAndObserveHasNoPlayer()
    {
        // Seed 7 makes the random deal repeat on every run.
        UnityEngine.Random.InitState(7);
        GOR gor = Game.NewGame("Belovia", 1);
        Assert.Equal(79, gor.iPlayerCountryID);
        // In free mode 1, city 271 is handed to the player.
        Assert.Equal(79, Game.Long("SELECT CountryID FROM Map_Mode1 WHERE CityID=271"));
        // Every country still listed holds at least one city, and fewer than 86 remain. All are
        // reset to no alliance and no enemies, with armaments 1 and 21. City armies are re-rolled
        // into more than 200 distinct sizes, and the player's policy is 0.
        Assert.Equal(0, Game.Long("SELECT count(*) FROM Country_Mode1 c WHERE NOT EXISTS (SELECT 1 FROM Map_Mode1 m WHERE m.CountryID=c.CountryID)"));
        Assert.True(Game.Long("SELECT count(*) FROM Country_Mode1") < 86);
        Assert.Equal(0, Game.Long("SELECT count(*) FROM Country_Mode1 WHERE Alliance+Enemy1+Enemy2!=0 OR AArmamentID!=1 OR SArmamentID!=21"));
        Assert.True(Game.Long("SELECT count(DISTINCT Army) FROM Map_Mode1") > 200);
        Assert.Equal("0|1914-01", Game.Scalar("SELECT Policy||'|'||(SELECT strftime('%Y-%m',Date) FROM System WHERE ModeID=1) FROM Country_Mode1 WHERE CountryID=79"));

        gor.SYS.LoadMenu(1);
        Assert.Equal("Start", Scenes.Follow());
        IniStart ini = Scenes.Get<IniStart>();
        // Mode 2 is observe: player 0, a hidden flag, and a System row 2 still dated 1914-01.
        ini.NewGame(2);
        ini.LoadScene();
        Assert.Equal("Main", Scenes.Follow());
        gor = Scenes.Get<GOR>();
        Assert.Equal(0, gor.iPlayerCountryID);
        Assert.False(gor.img_playerFlag.gameObject.activeSelf);
        Assert.Equal("0|1914-01", Game.Scalar("SELECT PlayerCountryID||'|'||strftime('%Y-%m',Date) FROM System WHERE ModeID=2"));
    }

    // The slots' summaries; an empty slot does nothing; a filled one opens with its own country and mode.
    [Fact]
    public void LoadGameOpensAFilledSlotOnly()
    {
        Game.NewGame("Dovland").SYS.LoadMenu(1);
        // These preferences are changed after leaving, so the load below must take mode 0 and
        // player 4 from slot 0 itself, not mode 1 and country 9.
        PlayerPrefs.SetInt("GameMode", 1);
        PlayerPrefs.SetInt("PlayerCountryID", 9);
        Assert.Equal("Start", Scenes.Follow());
        IniStart ini = Scenes.Get<IniStart>();
        ini.LoadGameInfo();
        // A summary reads start date, then current date, then the country and its alliance on
        // separate lines. An empty slot reads None.
        Assert.Equal("1914 . 01  >>>  1914 . 01\nDovland\nGrand Entente", ini.text_LoadGameMode[0].text);
        Assert.Equal("None", ini.text_LoadGameMode[1].text);
        ini.LoadGame(1);
        Assert.Null(SceneManager.requested);
        ini.LoadGame(0);
        Assert.Equal("Main", Scenes.Follow());
        GOR gor = Scenes.Get<GOR>();
        Assert.Equal(0, gor.iGameMode);
        Assert.Equal(4, gor.iPlayerCountryID);
    }

    // Music and language switches, kept for the next start.
    [Fact]
    public void SettingsSwitchMusicAndLanguage()
    {
        IniStart ini = Game.Start();
        // Music 2 plays the second of three clips, On plays only the first, and Off stops all
        // three.
        Game.Choose(ini.dropdown_gameMusic, "Music 2");
        ini.GameMusicSwitch();
        Assert.True(ini.BGM[1].isPlaying);
        Game.Choose(ini.dropdown_gameMusic, "On");
        ini.GameMusicSwitch();
        Assert.Equal(new[] { true, false, false }, ini.BGM.Select(b => b.isPlaying));
        Game.Choose(ini.dropdown_gameMusic, "Off");
        ini.GameMusicSwitch();
        Assert.DoesNotContain(ini.BGM, b => b.isPlaying);
        Game.Choose(ini.dropdown_language, "French");
        ini.LanguageSwitch();
        Assert.Equal("French", SetLanguage.Current);
        // Both choices outlive a reload: Start shows Off and language entry 3.
        Scenes.Load("Start");
        ini = Scenes.Get<IniStart>();
        Assert.Equal("Off", ini.dropdown_gameMusic.captionText.text);
        Assert.Equal(3, ini.iL);
    }

    // Links, the missing tutorial, leaving.
    [Fact]
    public void LinksTutorialAndQuit()
    {
        IniStart ini = Game.Start();
        // Opening a link is written to the console, so output is captured and restored even on
        // failure.
        StringWriter printed = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(printed);
        try
        {
            ini.BtnURLOpen();
            ini.BtnURLMoreGame(1);
            ini.BtnURLMoreGame(3);
        }
        finally
        {
            Console.SetOut(console);
        }
        // BtnURLMoreGame(3) prints nothing, so only two lines appear.
        Assert.Equal("open URL https://twitter.com/ExampleGameDev\nopen URL https://play.google.com/store/apps/details?id=com.example.sdw\n", printed.ToString().Replace("\r", ""));
        ini.LoadTutorial();
        // No Tutorial scene exists, so Scenes.Follow reports it as missing.
        Assert.Equal("missing Tutorial", Scenes.Follow());
        Scenes.Load("Start");
        ini = Scenes.Get<IniStart>();
        ini.GameQuit();
        Assert.True(Application.quitRequested);
        // Quitting both requests an application quit and closes the database connection.
        Assert.Equal(ConnectionState.Closed, ini.ISE.db.State);
    }
}
