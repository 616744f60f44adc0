using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the host's scenes in a fresh save folder and reads the save, for the tests.
public static class Game
{
    // A first run in a new save folder: the Start scene built and started.
    public static IniStart Start()
    {
        // With the invariant culture, doubles put into SQL text or compared as strings use a dot.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // A new folder per start, so every test begins from a fresh save and never shares
        // Data8.db.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ww1914-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Application.quitRequested = false;
        UnityEngine.SceneManagement.SceneManager.requested = null;
        Scenes.Pack();
        Scenes.Load("Start");
        return Scenes.Get<IniStart>();
    }

    // The steps of a standard game as that country, in the Main scene.
    public static GOR NewGame(string country, int mode = 0)
    {
        IniStart ini = Start();
        ini.NewGame(mode);
        ini.LoadScene();
        Choose(ini.dropdown_country, country);
        ini.CountryListSelect();
        ini.NewData();
        Assert.Equal("Main", Scenes.Follow());
        return Scenes.Get<GOR>();
    }

    public static void Choose(UnityEngine.UI.Dropdown d, string text)
    {
        // No matching option text gives -1.
        d.value = d.options.FindIndex(o => o.text == text);
    }

    // One value from the save, read beside the game's own connection.
    public static object Scalar(string sql)
    {
        // This is its own connection, so reading the save leaves the game's open readers and
        // commands untouched.
        using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, "Data8.db")))
        {
            c.Open();
            SqliteCommand cmd = c.CreateCommand();
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
        }
    }

    public static long Long(string sql)
    {
        return Convert.ToInt64(Scalar(sql));
    }
}
