using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunCopiesTheDatabaseAndHidesContinue()
    {
        IniStart ini = Game.Start();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Data8.db")));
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
        Assert.Equal(Game.Long("SELECT x_axis FROM Map_Mode0 WHERE CountryID=4 AND Capital=1"), (long)gor.MAP.fMapX);
    }
}
