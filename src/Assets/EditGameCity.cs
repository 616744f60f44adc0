/*
 * Map editor form for placing new cities and adding countries. A double-click turns the cursor
 * into wrapped map coordinates, drops a marker sprite under the matching map-unit object, and
 * writes the coordinates into Bld_Pos and mux/muy. DataBuildAdd then builds one INSERT from the
 * form fields and those coordinates, and writes it to both Map_Source and the current mode's
 * Map_Mode table. DataCountryAdd builds an INSERT for Country_Source. Text values pass through
 * SqlText before they are spliced into the statements.
 */
using UnityEngine;
using UnityEngine.UI;
using Mono.Data.Sqlite;
using System.Globalization;

public class EditGameCity : MonoBehaviour
{
    public GOR GOR;

    /// <summary>
    /// Marker for the city being placed; replaced on each double-click and released once saved.
    /// </summary>
    public GameObject goNewCity;
    /// <summary>
    /// Map coordinates of the last double-click, written by OnGUI and read by DataBuildAdd.
    /// </summary>
    public float mux;
    public float muy;

    public InputField CityName0;
    public InputField CityName1;
    public InputField CityName2;
    public Dropdown CountryID;
    public Text Bld_Pos;
    public Dropdown BuildType;
    public Dropdown Capital;
    public Dropdown Place;
    public InputField Livelihood;
    public InputField Agriculture;
    public InputField Industry;
    public InputField Business;
    public InputField Army;
    public InputField Fighter;
    public InputField Warship;
    public Dropdown Recruit;
    public Dropdown Alliance;
    public InputField CountryName0;
    public InputField CountryName1;
    public InputField CountryName2;
    public Dropdown Policy;
    public Dropdown Enemy;
    public InputField Money;
    public InputField LGDP;
    public InputField AGDP;
    public InputField IGDP;
    public InputField BGDP;

    void Start()
    {

    }

    void OnGUI()
    {
        Event current = Event.current;
        // Only mouse events with a click count of two place a marker.
        if (current.isMouse && current.clickCount == 2)
        {
            // Removes the marker from an earlier unsaved double-click; once DataBuildAdd clears
            // the field, a saved marker is left in place.
            Destroy(goNewCity);
            Vector3 vMapPos = new Vector3(GOR.MAP.fMapX, GOR.MAP.fMapY, 0);
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Screen point is scaled by 100 / iScale into map units; e.g. pos.x = 3 with iScale 50
            // gives an offset of 6.
            Vector3 vClickOffset = new Vector3(pos.x * 100f / GOR.MAP.iScale, pos.y * 100f / GOR.MAP.iScale, 0);
            Vector3 vClickMapPos = vMapPos + vClickOffset;
            // The map wraps horizontally at 16384 and one correction is applied, so x = -100
            // becomes 16284 and x = 16500 becomes 116.
            if (vClickMapPos.x < 0)
            {
                vClickMapPos.x = vClickMapPos.x + 16384;
            }
            else if (vClickMapPos.x > 16384f)
            {
                vClickMapPos.x = vClickMapPos.x - 16384;
            }
            // Tiles are 2048 units square in rows of 8; e.g. x = 5000, y = 3000 gives column 2,
            // row 1, tile 10.
            int i_Unit = (int)(vClickMapPos.x / 2048) + (int)(vClickMapPos.y / 2048) * 8;
            // Turns the tile number into the index of the loaded map-unit slot that holds it; if
            // no slot matches, the tile number itself is used as the index.
            for (int j = 0; j < 4; j++)
            {
                if (GOR.MAP.iMapUnit[j] == i_Unit)
                {
                    i_Unit = j;
                    break;
                }
            }
            goNewCity = Instantiate(GOR.pre_spriteBuild);
            goNewCity.transform.localRotation = Quaternion.identity;
            // World position is set before parenting; SetParent keeps world position by default,
            // so the marker stays under the cursor.
            goNewCity.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
            goNewCity.GetComponent<Transform>().SetParent(GOR.MAP.go_mapUnit[i_Unit].transform);
            // Reset after parenting, because keeping the world position changes the local scale to
            // make up for the parent's scale.
            goNewCity.transform.localScale = new Vector3(1, 1, 1);
            goNewCity.name = "NewCity";
            mux = vClickMapPos.x;
            muy = vClickMapPos.y;
            // The shown position also records that a location was picked, which DataBuildAdd
            // requires.
            Bld_Pos.text = mux + "," + muy;
        }
    }

    /// <summary>
    /// Doubles single quotes so the text stays inside its quoted SQL literal, e.g. it's becomes
    /// it''s.
    /// </summary>
    private static string SqlText(string s)
    {
        return s.Replace("'", "''");
    }

    public void DataBuildAdd()
    {
        // Every text field must be filled and a country other than the first option chosen;
        // otherwise nothing is saved.
        if (Bld_Pos.text != string.Empty && CountryID.value != 0 && CityName0.text != string.Empty && CityName1.text != string.Empty && CityName2.text != string.Empty && Livelihood.text != string.Empty && Agriculture.text != string.Empty && Industry.text != string.Empty && Business.text != string.Empty && Army.text != string.Empty && Fighter.text != string.Empty && Warship.text != string.Empty)
        {
            // Invariant culture keeps a dot as the decimal separator, so a comma locale cannot
            // turn 1234.5 into two values. Type and Place store the dropdown index plus one (index
            // 0 becomes 1), while Capital and Recruit store the raw index.
            GOR.ISE.DBCN("INSERT INTO Map_Source (x_axis,y_axis,CountryID,CityName0,CityName1,CityName2,Capital,Type,Place,Livelihood,Agriculture,Industry,Business,Army,Fighter,Warship,Recruit) VALUES (" + mux.ToString(CultureInfo.InvariantCulture) + "," + muy.ToString(CultureInfo.InvariantCulture) + "," + CountryID.value + ",'" + SqlText(CityName0.text) + "','" + SqlText(CityName1.text) + "','" + SqlText(CityName2.text) + "'," + Capital.value + "," + (BuildType.value + 1) + "," + (Place.value + 1) + ",'" + SqlText(Livelihood.text) + "','" + SqlText(Agriculture.text) + "','" + SqlText(Industry.text) + "','" + SqlText(Business.text) + "','" + SqlText(Army.text) + "','" + SqlText(Fighter.text) + "','" + SqlText(Warship.text) + "'," + Recruit.value + ")");
            // The same row goes to the table for the current game mode, e.g. Map_Mode2 when
            // iGameMode is 2.
            GOR.ISE.DBCN("INSERT INTO Map_Mode" + GOR.iGameMode + " (x_axis,y_axis,CountryID,CityName0,CityName1,CityName2,Capital,Type,Place,Livelihood,Agriculture,Industry,Business,Army,Fighter,Warship,Recruit) VALUES (" + mux.ToString(CultureInfo.InvariantCulture) + "," + muy.ToString(CultureInfo.InvariantCulture) + "," + CountryID.value + ",'" + SqlText(CityName0.text) + "','" + SqlText(CityName1.text) + "','" + SqlText(CityName2.text) + "'," + Capital.value + "," + (BuildType.value + 1) + "," + (Place.value + 1) + ",'" + SqlText(Livelihood.text) + "','" + SqlText(Agriculture.text) + "','" + SqlText(Industry.text) + "','" + SqlText(Business.text) + "','" + SqlText(Army.text) + "','" + SqlText(Fighter.text) + "','" + SqlText(Warship.text) + "'," + Recruit.value + ")");
            // Dropping the reference keeps the saved marker when the next double-click destroys
            // goNewCity.
            goNewCity = null;
        }
        else
        {

        }
    }

    public void DataCountryAdd()
    {
        // All text fields must be non-empty; otherwise nothing is saved.
        if (CountryName0.text != string.Empty && CountryName1.text != string.Empty && CountryName2.text != string.Empty && Money.text != string.Empty && LGDP.text != string.Empty && AGDP.text != string.Empty && IGDP.text != string.Empty && BGDP.text != string.Empty)
        {
            // Policy is stored as the dropdown index plus one, Alliance and Enemy as raw indices
            // (the latter into Enemy1). Money and GDP values go in as quoted text.
            GOR.ISE.DBCN("INSERT INTO Country_Source (Alliance,CountryN0,CountryN1,CountryN2,Policy,Money,LGDP,AGDP,IGDP,BGDP,Enemy1) VALUES (" + Alliance.value + ",'" + SqlText(CountryName0.text) + "','" + SqlText(CountryName1.text) + "','" + SqlText(CountryName2.text) + "'," + (Policy.value + 1) + ",'" + SqlText(Money.text) + "','" + SqlText(LGDP.text) + "','" + SqlText(AGDP.text) + "','" + SqlText(IGDP.text) + "','" + SqlText(BGDP.text) + "'," + Enemy.value + ")");
        }
        else
        {

        }
    }
}
