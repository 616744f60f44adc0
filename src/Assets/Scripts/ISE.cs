/*
 * Wraps one SQLite connection to Data8.db under the persistent data path; DBConnection must run
 * first, since it opens the connection and creates every command. dbCmd0 serves the statement,
 * scalar and table-copy helpers, while DBCR to DBCR4 each own a command and reader slot, so up to
 * four result sets can be open at once.
 */
using UnityEngine;
using Mono.Data.Sqlite;

public class ISE : MonoBehaviour
{
    public SqliteConnection db;
    public SqliteCommand dbCmd0;
    public SqliteCommand dbCmd;
    public SqliteDataReader dbReader;
    public SqliteCommand dbCmd2;
    public SqliteDataReader dbReader2;
    public SqliteCommand dbCmd3;
    public SqliteDataReader dbReader3;
    public SqliteCommand dbCmd4;
    public SqliteDataReader dbReader4;
    public string sqlStr;
    /// <summary>
    /// Result of the last DBCS call; ExecuteScalar leaves null here when the query returns no rows.
    /// </summary>
    public object sqlObj;
    public void DBConnection()
    {
        db = new SqliteConnection("Data Source=" + Application.persistentDataPath + "/Data8.db");
        db.Open();
        dbCmd0 = db.CreateCommand();
        dbCmd = db.CreateCommand();
        dbCmd2 = db.CreateCommand();
        dbCmd3 = db.CreateCommand();
        dbCmd4 = db.CreateCommand();
    }
    public void DBTableCopy(string t, string ts)
    {
        // WHERE 1 = 0 selects no rows, so t gets the columns of ts but starts empty.
        dbCmd0.CommandText = "create table " + t + " as select * from " + ts + " where 1 = 0";
        dbCmd0.ExecuteNonQuery();
    }
    public void SqlCopy(string d, string f)
    {
        dbCmd0.CommandText = " DELETE FROM " + d;
        dbCmd0.ExecuteNonQuery();
        // SELECT * needs d and f to share column order; delete and insert run as separate
        // statements.
        dbCmd0.CommandText = " INSERT INTO " + d + " SELECT * FROM " + f;
        dbCmd0.ExecuteNonQuery();
    }
    public void DBCR(string s)
    {
        // The previous reader in this slot is closed before reuse, so rows from the last query on
        // it can no longer be read.
        if (dbReader != null)
        {
            dbReader.Close();
        }
        dbCmd.CommandText = s;
        dbReader = dbCmd.ExecuteReader();
    }
    public void DBCR2(string s)
    {
        if (dbReader2 != null)
        {
            dbReader2.Close();
        }
        dbCmd2.CommandText = s;
        dbReader2 = dbCmd2.ExecuteReader();
    }
    public void DBCR3(string s)
    {
        if (dbReader3 != null)
        {
            dbReader3.Close();
        }
        dbCmd3.CommandText = s;
        dbReader3 = dbCmd3.ExecuteReader();
    }
    public void DBCR4(string s)
    {
        if (dbReader4 != null)
        {
            dbReader4.Close();
        }
        dbCmd4.CommandText = s;
        dbReader4 = dbCmd4.ExecuteReader();
    }
    public void DBCN(string s)
    {
        dbCmd0.CommandText = s;
        dbCmd0.ExecuteNonQuery();
    }
    public void DBCS(string s)
    {
        dbCmd0.CommandText = s;
        sqlObj = dbCmd0.ExecuteScalar();
    }
}
