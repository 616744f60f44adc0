/*
 * Plays the government panels of the Main scene the way a player would. Each test starts from
 * Game.NewGame in a fresh save, calls panel methods, answers confirmations with
 * GUIMsgSelect.ButtonTrue, then checks the screen texts and the save rows through Game.Long and
 * Game.Scalar. Some tests first change the save through gor.ISE.DBCN to set up a case. Where an
 * outcome is drawn, a test seeds UnityEngine.Random so the expected values hold on every run.
 * Press and Cell act on pooled list rows.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Policy, military command, alliances, invitations, ranking, armament, colonies, world overview.
public class GovernmentTests
{
    /// <summary>
    /// Fires only the PointerClick entries of the button's EventTrigger, each with a new
    /// BaseEventData, as a click on a pooled row would; other entries are left alone.
    /// Clock.RunStarts runs before the trigger list is read.
    /// </summary>
    static void Press(GameObject button)
    {
        Clock.RunStarts();
        foreach (EventTrigger.Entry e in button.GetComponent<EventTrigger>().triggers)
        {
            if (e.eventID == EventTriggerType.PointerClick)
            {
                e.callback.Invoke(new BaseEventData());
            }
        }
    }

    /// <summary>
    /// Indices count every child of the row in transform order. In the invitation rows, 7 holds the
    /// name, 10 a percentage, 11 the invite button and 12 a year.
    /// </summary>
    static string Cell(GameObject row, int child)
    {
        return row.transform.GetChild(child).GetComponent<Text>().text;
    }

    [Fact]
    public void PolicyRatioSavedAndTooMuchRefused()
    {
        GOR gor = Game.NewGame("Dovland");
        GUIPolicy p = Scenes.Get<GUIPolicy>();
        p.IniCount();
        Assert.Equal("40%", p.text_playerRemainRatio.text);
        p.MenuSwitch(2);
        Assert.Equal("Alddale : 739", p.text_topCity[0].text);
        // In menu 2 the fourth toggle sets IGDP to 30, and the remaining share falls from 40% to
        // 10%, so those 30 points came out of what was left.
        p.toggle_playerRatio[3].isOn = true;
        p.GDPToggleSelect(3);
        Assert.Equal(30, Game.Long("SELECT IGDP FROM Country_Mode0 WHERE CountryID=4"));
        Assert.Equal("10%", p.text_playerRemainRatio.text);
        Assert.Equal("+4872", p.text_playerIncome.text);

        // Only 10% is left, so the third toggle of menu 1 is refused: AGDP stays 0 and the message
        // panel opens naming that 10%.
        p.MenuSwitch(1);
        p.toggle_playerRatio[2].isOn = true;
        p.GDPToggleSelect(2);
        Assert.Equal(0, Game.Long("SELECT AGDP FROM Country_Mode0 WHERE CountryID=4"));
        Assert.Contains("only 10%", gor.text_msg.text);
        Assert.True(gor.ui_msg.activeSelf);

        // LGDP goes to 0 and the remaining share rises from 10% to 50%, so the 40 points LGDP held
        // are freed.
        p.MenuSwitch(0);
        p.toggle_playerRatio[0].isOn = true;
        p.GDPToggleSelect(0);
        Assert.Equal(0, Game.Long("SELECT LGDP FROM Country_Mode0 WHERE CountryID=4"));
        Assert.Equal("50%", p.text_playerRemainRatio.text);
        Assert.Equal("-1", p.text_playerLivelihoodAdd.text);
    }

    [Fact]
    public void MilitaryCommandRecruitsAndConcentratesPerArea()
    {
        Game.NewGame("Helania");
        GUIMilCommand m = Scenes.Get<GUIMilCommand>();
        m.IniData();
        Assert.Equal("City：3", m.text0[3].text);
        Assert.Equal(string.Empty, m.text0[0].text);
        Assert.False(m.dropdown_pos0[0].gameObject.activeSelf);

        // The row's dropdown is set before BtnFullConcentrate(3) reads it. The Recruit sum of
        // country 41 then becomes 3, matching City：3.
        m.dropdown0[3].value = 1;
        m.BtnFullConcentrate(3);
        Assert.Equal(3, Game.Long("SELECT sum(Recruit) FROM Map_Mode0 WHERE CountryID=41"));
        Assert.Equal("Income: + 0", m.text1[3].text);
        Assert.Equal(1, m.dropdown_pos0[3].value);

        Game.Choose(m.dropdown1[3], "Corrigg");
        m.BtnConcentrateCity(3);
        // group_concat joins every city on the map with Concentrate=1. Game.Long parses it as 119
        // only when city 119 is the sole one; a list such as 119,120 would make the conversion
        // throw.
        Assert.Equal(119, Game.Long("SELECT group_concat(CityID) FROM Map_Mode0 WHERE Concentrate=1"));
        Assert.Equal("Army：" + Game.Long("SELECT Army FROM Map_Mode0 WHERE CityID=119"), m.text7[3].text);
        Assert.Equal("Corrigg", m.dropdown_pos1[3].captionText.text);

        // Undoing goes through the position dropdowns, each with its own button, after which the
        // two sums of country 41 add to 0.
        Game.Choose(m.dropdown_pos1[3], "None");
        m.BtnPosConcentrateCity(3);
        m.dropdown_pos0[3].value = 0;
        m.BtnPosFullConcentrate(3);
        Assert.Equal(0, Game.Long("SELECT sum(Recruit) + sum(Concentrate) FROM Map_Mode0 WHERE CountryID=41"));
        Assert.Equal("None", m.dropdown1[3].captionText.text);
    }

    [Fact]
    public void AllianceLeftAndAnotherJoinedWithDominions()
    {
        GOR gor = Game.NewGame("Dovland");
        GUIAlliance a = Scenes.Get<GUIAlliance>();
        // For Dovland, BanAlliance leaves the bottom menu group active; Arvland in the next test
        // gets the opposite.
        a.BanAlliance(gor.SYS.ui_mainButtomMenuChildGroup[1]);
        Assert.True(gor.SYS.ui_mainButtomMenuChildGroup[1].activeSelf);
        a.ShowAlliance();
        Assert.Equal("Northern League", a.text_allianceName[2].text);
        Assert.False(a.goAlliances[3].activeSelf);

        // AllianceOut only asks, and ButtonTrue carries it out. PlayerCredit then reads 2; the 3
        // passed to GetInt is only the default for a missing key.
        a.AllianceOut();
        gor.GUIMsgSelect.ButtonTrue();
        Assert.Equal(0, Game.Long("SELECT sum(Alliance) FROM Country_Mode0 WHERE CountryID IN (4,12)"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerCredit", 3));
        Assert.False(gor.img_playerAllianceFlag.gameObject.activeSelf);

        a.ShowCAlliance();
        Assert.Equal("Iron Covenant", a.text_cAllianceName[1].text);
        // Index 1 of the candidate list is not the alliance number. Joining Iron Covenant gives
        // both countries Alliance 5 (equal min and max) and marks seven tiles with 5.
        a.AllianceJoin(1);
        gor.GUIMsgSelect.ButtonTrue();
        Assert.Equal(5, Game.Long("SELECT min(Alliance) FROM Country_Mode0 WHERE CountryID IN (4,12)"));
        Assert.Equal(5, Game.Long("SELECT max(Alliance) FROM Country_Mode0 WHERE CountryID IN (4,12)"));
        Assert.Equal(7, Game.Long("SELECT count(*) FROM Map_Mode0 WHERE Alliance=5"));
        Assert.Equal("alliance flag 5", gor.img_playerAllianceFlag.sprite.name);
        Assert.True(gor.img_playerAllianceFlag.gameObject.activeSelf);
    }

    [Fact]
    public void AllianceMistakesAreRefused()
    {
        GOR gor = Game.NewGame("Dovland");
        GUIAlliance a = Scenes.Get<GUIAlliance>();
        a.ShowCAlliance();
        // Joining while still in an alliance is refused at once with HaveAlliance, and no
        // confirmation opens.
        a.AllianceJoin(0);
        Assert.Equal(gor.LangSystem.HaveAlliance[0], gor.text_msg.text);
        Assert.False(gor.ui_msgSelect.activeSelf);

        // Dovland leaves three times and rejoins after the first two leaves only, so the loop ends
        // with Dovland outside any alliance.
        for (int i = 0; i < 3; i++)
        {
            a.AllianceOut();
            gor.GUIMsgSelect.ButtonTrue();
            if (i < 2)
            {
                a.AllianceJoin(0);
                gor.GUIMsgSelect.ButtonTrue();
            }
        }
        // The dialog is closed by hand so the next check shows that this join opened no new one.
        gor.ui_msgSelect.SetActive(false);
        a.AllianceJoin(0);
        Assert.False(gor.ui_msgSelect.activeSelf);
        Assert.Equal(gor.LangSystem.AllianceJoinFail[0], gor.text_msg.text);
        Assert.Equal(0, Game.Long("SELECT Alliance FROM Country_Mode0 WHERE CountryID=4"));

        a.AllianceOut();
        Assert.Equal(gor.LangSystem.NoAlliance[0], gor.text_msg.text);
        // The text is cleared so the NoAlliance check below shows that AllianceInvitation set the
        // text itself.
        gor.text_msg.text = string.Empty;
        a.AllianceInvitation();
        Assert.Equal(gor.LangSystem.NoAlliance[0], gor.text_msg.text);
        Assert.False(a.goCountryListAI.activeSelf);

        // A second NewGame in the same test starts over in a new save folder.
        gor = Game.NewGame("Arvland");
        Scenes.Get<GUIAlliance>().BanAlliance(gor.SYS.ui_mainButtomMenuChildGroup[1]);
        Assert.Equal(gor.LangSystem.BanAlliance[0], gor.text_msg.text);
        Assert.False(gor.SYS.ui_mainButtomMenuChildGroup[1].activeSelf);
    }

    // The invite button asks, the loading animation's end decides: refused (wait five years) or joined.
    // The chance rests on the player's own armaments, not on the first listed country's (Belia's later infantry and tanks).
    [Fact]
    public void InvitationRefusedOrAccepted()
    {
        GOR gor = Game.NewGame("Dovland");
        // This is written before AllianceInvitation builds the list, so Belia's row already has
        // these armaments when its 12% is read.
        gor.ISE.DBCN("UPDATE Country_Mode0 SET AArmamentID=2,RArmamentID=7 WHERE CountryID=2");
        GUIListItem list = Scenes.Get<GUIListItem>();
        Scenes.Get<GUIAlliance>().AllianceInvitation();
        Assert.Equal("1/7", list.text_pageAI.text);
        GameObject row = gor.POL.poolCountryInfoItemAI[0];
        Assert.Equal("Belia", Cell(row, 7));
        Assert.Equal("12%", Cell(row, 10));
        Assert.Equal("Helavia 10%", Cell(gor.POL.poolCountryInfoItemAI[4], 7) + " " + Cell(gor.POL.poolCountryInfoItemAI[4], 10));

        // Pressing child 11 opens the confirmation; Relation stays 0 until the player answers.
        Press(row.transform.GetChild(11).gameObject);
        Assert.True(gor.ui_msgSelect.activeSelf);
        Assert.Equal(0, Game.Long("SELECT Relation FROM Country_Mode0 WHERE CountryID=2"));
        // The seed is set before ButtonTrue because the outcome is drawn from UnityEngine.Random
        // once the loading slider ends after Clock.Advance(1f). Seed 1 refuses: Relation becomes
        // 1914 and column 12 reads 1919, which is 1914 plus five.
        UnityEngine.Random.InitState(1);
        gor.GUIMsgSelect.ButtonTrue();
        Assert.True(gor.LoadingSlider.activeSelf);
        Clock.Advance(1f);
        Assert.False(gor.LoadingSlider.activeSelf);
        Assert.Equal(1914, Game.Long("SELECT Relation FROM Country_Mode0 WHERE CountryID=2"));
        Assert.False(row.transform.GetChild(11).gameObject.activeSelf);
        Assert.Equal("1919", Cell(row, 12));

        row = gor.POL.poolCountryInfoItemAI[1];
        Assert.Equal("Caldavia", Cell(row, 7));
        Press(row.transform.GetChild(11).gameObject);
        // Seed 10 accepts for Caldavia (3). Its row leaves the list, so row 1 then shows another
        // name.
        UnityEngine.Random.InitState(10);
        gor.GUIMsgSelect.ButtonTrue();
        Clock.Advance(1f);
        Assert.Equal(gor.LangSystem.AllianceJoinSuccess[0], gor.text_msg.text);
        Assert.Equal(1, Game.Long("SELECT Alliance FROM Country_Mode0 WHERE CountryID=3"));
        Assert.Equal(4, Game.Long("SELECT count(*) FROM Map_Mode0 WHERE CountryID=3 AND Alliance=1"));
        Assert.NotEqual("Caldavia", Cell(gor.POL.poolCountryInfoItemAI[1], 7));
    }

    // A free country's power counts its armies on the map as well as its garrisons.
    [Fact]
    public void InvitationPowerCountsArmiesInTheField()
    {
        GOR gor = Game.NewGame("Dovland");
        GUIListItem list = Scenes.Get<GUIListItem>();
        Scenes.Get<GUIAlliance>().AllianceInvitation();
        GameObject row = null;
        // The assignment inside the condition keeps the row that shows Gorovia. After iPageAll
        // pages the search stops and row is left null.
        for (int page = 1; page <= list.iPageAll && (row = gor.POL.poolCountryInfoItemAI.Find(r => r.activeSelf && Cell(r, 7) == "Gorovia")) == null; page++)
        {
            list.PagaChange(2);
        }
        // Weights per unit are 1, 10, 100, 1000 and 1000, summed over the tiles, plus the armies
        // with ArmamentID 1. The shown value is sum × 0.00001 rounded to two places, so 123456
        // gives 1.23.
        long sum = Game.Long("SELECT sum(Army) + 10 * sum(Armor) + 100 * sum(Fighter) + 1000 * sum(Warship) + 1000 * sum(Submarine) FROM Map_Mode0 WHERE CountryID=7");
        sum += Game.Long("SELECT sum(Number) FROM MapArmy_Mode0 WHERE CountryID=7 AND ArmamentID=1");
        // Convert.ToString uses the thread culture, which Game.Start sets to invariant, so the
        // separator is a dot.
        Assert.Equal(Convert.ToString(Math.Round(sum * 0.00001, 2)), Cell(row, 9));
    }

    [Fact]
    public void CountryRankingByCitiesInPages()
    {
        GOR gor = Game.NewGame("Dovland");
        GUIListItem list = Scenes.Get<GUIListItem>();
        // Nine pages of ten active rows. Column 12 must equal the sum of country 1's garrison
        // infantry.
        list.ReadListContent(0);
        Assert.Equal("1/9", list.text_page.text);
        Assert.Equal(10, gor.POL.poolCountryInfoItem.FindAll(r => r.activeSelf).Count);
        GameObject row = gor.POL.poolCountryInfoItem[0];
        Assert.Equal("Arvania", Cell(row, 10));
        Assert.Equal("4", Cell(row, 11));
        long army = Game.Long("SELECT sum(Army) FROM Map_Mode0 WHERE CountryID=1");
        Assert.Equal(army.ToString(), Cell(row, 12));
        Assert.Equal("alliance flag 1", row.transform.GetChild(8).GetComponent<Image>().sprite.name);

        // row still holds pooled object 0, which now shows Istrovia, so a page change refills the
        // pool in place. From page 2, two backward steps stop at page 1.
        list.PagaChange(2);
        Assert.Equal("2/9", list.text_page.text);
        Assert.Equal("Istrovia", Cell(row, 10));
        list.PagaChange(1);
        list.PagaChange(1);
        Assert.Equal("1/9", list.text_page.text);
        Assert.Equal("Arvania", Cell(row, 10));
    }

    [Fact]
    public void ArmamentUpgradedThenTooLittleMoney()
    {
        GOR gor = Game.NewGame("Dovland");
        GUIArmament arm = Scenes.Get<GUIArmament>();
        arm.IniData();
        arm.SelectArmamaentData(2);
        arm.SelectArmamaentUPData();
        Assert.Equal("F-1915", arm.text_armamentInfoUP[0].text);
        Assert.Equal("M:1522515", arm.text_armamentInfoUP[4].text);
        // FArmamentID becomes 12, and Money is checked against 1715644 - 1522515 = 193129.
        arm.ArmamentUpgrade();
        gor.GUIMsgSelect.ButtonTrue();
        Assert.Equal(12, Game.Long("SELECT FArmamentID FROM Country_Mode0 WHERE CountryID=4"));
        Assert.Equal(1715644 - 1522515, Game.Long("SELECT Money FROM Country_Mode0 WHERE CountryID=4"));
        Assert.Equal(gor.LangSystem.ArmyBuyOK[0], gor.text_msg.text);
        Assert.Equal("Biplane Mk 2", arm.text_armamentName[2].text);

        // ArmamentUpgrade refuses with ArmyBuyNoMoney before any confirmation is answered, and
        // AArmamentID stays 1.
        arm.SelectArmamaentData(0);
        arm.SelectArmamaentUPData();
        Assert.Equal("Dovland Guards Rifle", arm.text_armamentInfoUP[2].text);
        arm.ArmamentUpgrade();
        Assert.Equal(gor.LangSystem.ArmyBuyNoMoney[0], gor.text_msg.text);
        Assert.Equal(1, Game.Long("SELECT AArmamentID FROM Country_Mode0 WHERE CountryID=4"));
    }

    [Fact]
    public void AlliesArmamentBought()
    {
        GOR gor = Game.NewGame("Arvania");
        // Dovland (4) shares alliance flag 1 with Arvania, and after this update its A-1915D is
        // what the buy list offers.
        gor.ISE.DBCN("UPDATE Country_Mode0 SET AArmamentID=28 WHERE CountryID=4");
        GUIArmament arm = Scenes.Get<GUIArmament>();
        arm.IniData();
        arm.SelectArmamaentData(0);
        arm.ShowArmamaentBuy();
        Assert.Equal("1/1", arm.text_page.text);
        GameObject row = gor.POL.poolArmamentItem[0];
        Assert.Equal("flag 4", row.transform.GetChild(0).GetComponent<Image>().sprite.name);
        Assert.Equal("A-1915D", Cell(row, 1));
        Assert.Equal("M:24000", Cell(row, 3));

        // Child 4 of the row selects the item for buying. Money is checked against 578911 - 24000
        // = 554911.
        Press(row.transform.GetChild(4).gameObject);
        Assert.Equal("Dovland Guards Rifle", arm.text_armamentInfoBuy[0].text);
        arm.ArmamentUpgrade();
        gor.GUIMsgSelect.ButtonTrue();
        Assert.Equal(28, Game.Long("SELECT AArmamentID FROM Country_Mode0 WHERE CountryID=1"));
        Assert.Equal(578911 - 24000, Game.Long("SELECT Money FROM Country_Mode0 WHERE CountryID=1"));
        Assert.Equal("flag 4", arm.imgArmamentFlag[0].sprite.name);
        Assert.True(arm.imgArmamentFlag[0].gameObject.activeSelf);
    }

    // Eskmark (5) conquered by Dovland is restored as its dominion, then given a war target.
    [Fact]
    public void ColonyRestoredAndGivenAWarTarget()
    {
        GOR gor = Game.NewGame("Dovland");
        // Eskmark keeps no Country_Mode0 row and no tiles of its own, only its Country_Source
        // entry, which is the case ColoniesRenew restores.
        gor.ISE.DBCN("UPDATE Map_Mode0 SET CountryID=4 WHERE CountryID=5");
        gor.ISE.DBCN("DELETE FROM Country_Mode0 WHERE CountryID=5");
        // A name with an apostrophe.
        gor.ISE.DBCN("UPDATE Country_Source SET CountryN0='Esk''mark' WHERE CountryID=5");
        GUIAlliance a = Scenes.Get<GUIAlliance>();
        a.CountryList();
        Game.Choose(a.dropdown_country, "Esk'mark");
        a.CountryListSelect();
        // Country 5 comes back with Dominions 4 and three recruiting tiles, and only one option is
        // left in the dropdown.
        a.ColoniesRenew();
        Assert.Equal("4 Esk'mark", Game.Scalar("SELECT Dominions||' '||CountryN0 FROM Country_Mode0 WHERE CountryID=5"));
        Assert.Equal(3, Game.Long("SELECT count(*) FROM Map_Mode0 WHERE CountryID=5 AND Recruit=1"));
        Assert.Equal(gor.LangSystem.ColonysResumeSuccess[0], gor.text_msg.text);
        Assert.Single(a.dropdown_country.options);

        GUIColony c = Scenes.Get<GUIColony>();
        c.RegionList();
        gor.text_msg.text = string.Empty;
        c.SetEnemyRegion();
        Assert.Equal(string.Empty, gor.text_msg.text);
        Assert.Equal(new[] { "", "Arvland", "Esk'mark" }, c.dropdown_country.options.ConvertAll(o => o.text));
        Game.Choose(c.dropdown_country, "Esk'mark");
        // CountryListSelect takes 0 after the country dropdown changes and 1 after the enemy
        // dropdown. The target is saved as EnemyRegion 9 together with Policy 5.
        c.CountryListSelect(0);
        Game.Choose(c.dropdown_enemyRegion, "Istrania");
        c.CountryListSelect(1);
        c.SetEnemyRegion();
        Assert.Equal("√ Completed", gor.text_msg.text);
        Assert.Equal(9, Game.Long("SELECT EnemyRegion FROM Country_Mode0 WHERE CountryID=5 AND Policy=5"));

        c.RegionList();
        Game.Choose(c.dropdown_country, "Esk'mark");
        c.CountryListSelect(0);
        Assert.Equal("Istrania", c.dropdown_enemyRegion.captionText.text);
        Game.Choose(c.dropdown_enemyRegion, "None");
        c.CountryListSelect(1);
        c.SetEnemyRegion();
        // Clearing the target to None saves EnemyRegion 0 and Policy 4.
        Assert.Equal(0, Game.Long("SELECT EnemyRegion FROM Country_Mode0 WHERE CountryID=5 AND Policy=4"));
        // An enemy chosen before the country gives way to the country's own (none), as the caption shows.
        c.RegionList();
        Game.Choose(c.dropdown_enemyRegion, "Istrania");
        c.CountryListSelect(1);
        Game.Choose(c.dropdown_country, "Esk'mark");
        c.CountryListSelect(0);
        Assert.Equal(string.Empty, c.dropdown_enemyRegion.captionText.text);
        c.SetEnemyRegion();
        Assert.Equal("4 0", Game.Scalar("SELECT Policy||' '||EnemyRegion FROM Country_Mode0 WHERE CountryID=5"));
    }

    [Fact]
    public void WorldOverviewByCountryThenByAlliance()
    {
        Game.NewGame("Dovland");
        GUIGlobalMap g = Scenes.Get<GUIGlobalMap>();
        g.ShowGlobalDomain();
        Clock.Advance(1f);
        Assert.Equal("Surviving region ：86", g.text_countryTotal.text);
        Assert.Equal("Arvania", g.text_countryName[0].text);
        Assert.Equal("flag 1", g.img_countryFlag[0].sprite.name);
        // The red channel times 255, rounded, matches ColorR in the save.
        Color arvania = g.goGlobalDomain.transform.GetChild(0).GetComponent<Image>().color;
        Assert.Equal(Game.Long("SELECT ColorR FROM Country_Mode0 WHERE CountryID=1"), (long)Math.Round(arvania.r * 255));

        // The panel stays hidden until ShowGlobalDomain runs again. In alliance mode the images
        // take colours from colorAlliance.
        g.DomainTypeChange(1);
        Assert.False(g.goGlobalDomain.activeSelf);
        g.ShowGlobalDomain();
        Clock.Advance(1f);
        Assert.True(g.goGlobalDomain.activeSelf);
        Assert.Equal("Grand Entente", g.text_countryName[0].text);
        Assert.Equal("Northern League", g.text_countryName[2].text);
        Assert.Equal(string.Empty, g.text_countryName[3].text);
        Assert.Equal(g.colorAlliance[1], g.goGlobalDomain.transform.GetChild(3).GetComponent<Image>().color);
        Assert.Equal(g.colorAlliance[0], g.goGlobalDomain.transform.GetChild(1).GetComponent<Image>().color);
    }
}
