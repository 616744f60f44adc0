/*
 * Exercises the in-game system menu: observe mode's self-running months and the map position it
 * saves, numeric codes typed on the password pad, the bottom-menu panels and the full-screen
 * cover, and leaving for Start, Main or quitting. Month reads one mode's stored date. Code taps
 * digits one at a time, and LoadSlot follows a pending change to Start and loads a slot in the
 * order the menu uses.
 */
using System.Data;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SystemTests
{
    static string Month(int mode)
    {
        // Dates come back as year-month, such as "1914-03", so an ordinal comparison orders them
        // correctly.
        return (string)Game.Scalar("SELECT strftime('%Y-%m',Date) FROM System WHERE ModeID=" + mode);
    }

    static void Code(CFS cfs, string digits)
    {
        foreach (char c in digits)
        {
            // c - '0' turns each digit character into its button number, so "191403" presses 1, 9,
            // 1, 4, 0, 3.
            cfs.SystemClick(c - '0');
        }
    }

    static GOR LoadSlot(int slot)
    {
        Assert.Equal("Start", Scenes.Follow());
        IniStart ini = Scenes.Get<IniStart>();
        ini.LoadGameInfo();
        ini.LoadGame(slot);
        Assert.Equal("Main", Scenes.Follow());
        return Scenes.Get<GOR>();
    }

    // The observer's HUD is hidden, turns follow one another until stopped, the map position is kept.
    [Fact]
    public void ObserverTurnsRunUntilStoppedAndTheMapPositionIsKept()
    {
        UnityEngine.Random.InitState(7);
        IniStart ini = Game.Start();
        ini.NewGame(2);
        ini.LoadScene();
        Assert.Equal("Main", Scenes.Follow());
        GOR gor = Scenes.Get<GOR>();
        Assert.False(gor.text_playerMoney.gameObject.activeSelf);
        Assert.DoesNotContain(gor.Observe.ui_btnBottomMenu, b => b.activeSelf);
        // Starting the first month shows the observe message. After 25 clock seconds, at least two
        // months have passed.
        gor.AIOperation.Operation();
        Assert.True(gor.Observe.ui_MsgObserve.activeSelf);
        Clock.Advance(25);
        Assert.True(string.CompareOrdinal(Month(2), "1914-03") >= 0, Month(2));
        // Hiding the message stops the chain once the current month ends. The clock then drains,
        // the HUD date matches the stored one in "YYYY . MM" form, and 30 more seconds change
        // nothing.
        gor.SYS.GSetFalse(gor.Observe.ui_MsgObserve);
        Clock.RunUntilIdle(60);
        Assert.False(Clock.Pending);
        string stopped = Month(2);
        Assert.Equal(stopped.Replace("-", " . "), gor.text_playerDate.text);
        Clock.Advance(30);
        Assert.Equal(stopped, Month(2));

        EvenMapUnit map = Scenes.Get<EvenMapUnit>();
        Input.mousePosition = new Vector3(640, 360, 0);
        // Dragging from the centre to 500,300 moves the map away from its starting x.
        map.OnMouseDown();
        Input.mousePosition = new Vector3(500, 300, 0);
        map.OnMouseDrag();
        float x = gor.MAP.fMapX;
        float y = gor.MAP.fMapY;
        Assert.NotEqual(8467.709f, x);
        // A system whose decimal separator is a comma: the position is kept all the same.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // ObserveUIData stores the position. Under a comma decimal separator, reloading slot 2
        // still restores it to two decimal places.
        gor.Observe.ObserveUIData();
        gor.SYS.LoadMenu(1);
        gor = LoadSlot(2);
        Assert.Equal(x, gor.MAP.fMapX, 2);
        Assert.Equal(y, gor.MAP.fMapY, 2);
    }

    // 191403 copies the game into the observe slot, 419103 back; 14150101 unlocks colonies; no copy from observe.
    [Fact]
    public void CodesCopyTheSaveBetweenSlotsAndUnlockColonies()
    {
        GOR gor = Game.NewGame("Dovland");
        CFS cfs = Scenes.Get<CFS>();
        cfs.ShowPassBtn();
        Assert.True(cfs.btnPassWord.activeSelf);
        // 191403 copies mode 0 into slot 2 as an observe game: player 0, the same date and policy,
        // and as many armies. It closes the database and returns to Start.
        Code(cfs, "191403");
        Assert.Equal(ConnectionState.Closed, gor.ISE.db.State);
        Assert.Equal("1914-01|0", Game.Scalar("SELECT strftime('%Y-%m',Date)||'|'||PlayerCountryID FROM System WHERE ModeID=2"));
        Assert.Equal(5, Game.Long("SELECT Policy FROM Country_Mode2 WHERE CountryID=4"));
        Assert.Equal(Game.Long("SELECT count(*) FROM MapArmy_Mode0"), Game.Long("SELECT count(*) FROM MapArmy_Mode2"));

        // Slot 2 is edited (city 8 to country 9, date 1915-06) so that 419103 can be seen to bring
        // those changes into slot 0 while keeping player 4.
        Game.Scalar("UPDATE Map_Mode2 SET CountryID=9 WHERE CityID=8");
        Game.Scalar("UPDATE System SET Date='1915-06-01' WHERE ModeID=2");
        LoadSlot(0);
        cfs = Scenes.Get<CFS>();
        cfs.ShowPassBtn();
        Code(cfs, "419103");
        Assert.Equal(9, Game.Long("SELECT CountryID FROM Map_Mode0 WHERE CityID=8"));
        Assert.Equal("1915-06|4", Game.Scalar("SELECT strftime('%Y-%m',Date)||'|'||PlayerCountryID FROM System WHERE ModeID=0"));

        LoadSlot(2);
        cfs = Scenes.Get<CFS>();
        cfs.ShowPassBtn();
        // Typed from the observe slot itself, 191403 requests no scene.
        Code(cfs, "191403");
        Assert.Null(SceneManager.requested);
        cfs.ShowPassBtn();
        cfs.ShowPassBtn();
        // 14150101 sets FColonialManage and returns to Start.
        Code(cfs, "14150101");
        Assert.Equal(1, PlayerPrefs.GetInt("FColonialManage", 0));
        Assert.Equal("Start", Scenes.Follow());
    }

    // One bottom panel open at a time, the full-screen cover kept for a message, leaving for Start, Main or out.
    [Fact]
    public void SystemMenuPanelsCoverAndLeaving()
    {
        GOR gor = Game.NewGame("Dovland");
        SYS sys = gor.SYS;
        // Opening a second group hides the first, so groups 1 then 2 leave only group 2 shown.
        // Child groups 0 then 3 behave the same way.
        sys.MainButtomMenuGroup(sys.ui_mainButtomMenuGroup[1]);
        sys.MainButtomMenuGroup(sys.ui_mainButtomMenuGroup[2]);
        Assert.Equal(new[] { false, false, true, false }, sys.ui_mainButtomMenuGroup.Select(g => g.activeSelf));
        sys.MainButtomMenuChildGroup(sys.ui_mainButtomMenuChildGroup[0]);
        sys.MainButtomMenuChildGroup(sys.ui_mainButtomMenuChildGroup[3]);
        Assert.Equal(new[] { false, false, false, true }, sys.ui_mainButtomMenuChildGroup.Select(g => g.activeSelf));
        sys.GSetActive(gor.ui_msg);
        Assert.True(gor.ui_msg.activeSelf);
        sys.GSetFalse(gor.ui_msg);
        Assert.False(gor.ui_msg.activeSelf);

        sys.GSetTrue(gor.goColFullScreen);
        // After FullColSet(1), the next MsgBtnFullColActive keeps the cover for the message and
        // the one after hides it. BtnFullColActive hides it at once.
        sys.FullColSet(1);
        sys.MsgBtnFullColActive();
        Assert.True(gor.goColFullScreen.activeSelf);
        sys.MsgBtnFullColActive();
        Assert.False(gor.goColFullScreen.activeSelf);
        sys.GSetTrue(gor.goColFullScreen);
        sys.BtnFullColActive();
        Assert.False(gor.goColFullScreen.activeSelf);

        // LoadMain reloads Main on the same player, 4.
        sys.LoadMain();
        Assert.Equal("Main", Scenes.Follow());
        Assert.Equal(4, Scenes.Get<GOR>().iPlayerCountryID);
        sys = Scenes.Get<SYS>();
        // Leaving for Start closes the database, and so does GameQuit(1), which also requests an
        // application quit.
        sys.LoadMenu(1);
        Assert.Equal(ConnectionState.Closed, sys.GOR.ISE.db.State);
        gor = LoadSlot(0);
        gor.SYS.GameQuit(1);
        Assert.True(Application.quitRequested);
        Assert.Equal(ConnectionState.Closed, gor.ISE.db.State);
    }
}
