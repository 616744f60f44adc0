/*
 * Runs the computer-controlled countries' turn against game state held in database tables reached
 * through GOR.ISE. AIWarInitial prepares the screen and starts the WarStart coroutine. WarStart
 * deletes countries that own no city, lets each AI country buy at most one armament upgrade in
 * Arms, then walks every non-player country row and calls DispatchTroops on it. DispatchTroops
 * applies income and sector growth. For Policy 5 countries it also picks a target city, moves or
 * fights with each field army, and raises new armies when none remain. Results go straight into
 * Country_update, Map_update and MapArmy_update, battle lines go into a pooled list through
 * SitConAdd, and the shared fields carry state between these steps within one country's pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using Mono.Data.Sqlite;
using UnityEngine;
using UnityEngine.UI;
public class AIWar : MonoBehaviour
{
	/// <summary>
	/// Hub through which every database call, UI element, language table and shared setting is
	/// reached; every method dereferences it, so it must be assigned before AIWarInitial runs.
	/// </summary>
	public GOR GOR;
	/// <summary>
	/// Pool index of the situation row most recently added by SitConAdd; DispatchTroops writes the
	/// battle text into that row afterwards.
	/// </summary>
	public int ipool;

	/// <summary>
	/// Unit count of the field army being processed, read from its MapArmy_update row.
	/// </summary>
	public int ArmyNumber;

	/// <summary>
	/// Attack strength of the field army being processed: its Number times the Power of its
	/// armament, or of its cargo armament when it is a transport.
	/// </summary>
	public long ArmyATK;

	/// <summary>
	/// Defender strength: each of the target city's five garrison counts (ecaa..ecas, from Army,
	/// Armor, Fighter, Warship, Submarine) times the Power of the defending country's armament in
	/// the matching slot.
	/// </summary>
	public long EArmyATK;
	public long ecaa;
	public long ecar;
	public long ecaf;
	public long ecan;
	public long ecas;

	/// <summary>
	/// ID of the army row being processed, kept as text because it is only concatenated into WHERE
	/// clauses.
	/// </summary>
	public string DTID;
	public int CouID;
	public int CouDominions;
	public int CouEnemyRegion;
	public int Enemy1;
	public int Enemy2;
	public int ECouID;
	public string CouName;
	public string ECouName;
	public string ECitName;
	/// <summary>
	/// Running height of the situation list; each SitConAdd adds 26 and resizes the container to
	/// it, and AIWarInitial resets it to 0.
	/// </summary>
	public int ConHeight;
	/// <summary>
	/// Services value of the current army's own armament, compared against "Transport", "Army",
	/// "Armor", "Warship" and "Submarine" and used as a Map_update column name on capture.
	/// </summary>
	public string AS;

	public int iArmamentID;
	public int CAlliance;
	public int SECity;
	public int Policy;
	WaitForSeconds WaitTime;
	/// <summary>
	/// Five armament slots in the order A, R, F, N, S columns; the code indexes 0..4 but never
	/// allocates these arrays, so each must already hold at least five elements.
	/// </summary>
	public int[] ArmamentID;
	public int[] EArmamentID;
	/// <summary>
	/// Resets the list height and pool index so the turn's situation rows start from the top,
	/// prepares the screen, then starts WarStart; WaitTime is built once here and reused for every
	/// pause.
	/// </summary>
	public void AIWarInitial ()
	{
		ConHeight = 0;
		GOR.POL.index = 0;
		CleadInfo ();
		WaitTime = new WaitForSeconds (0.12f);
		StartCoroutine (WarStart ());
	}

	/// <summary>
	/// The yields let the status text repaint between steps. Order matters: countries without
	/// cities are removed before Arms, so they neither buy armament nor dispatch troops, and
	/// OptDoneUpdata runs only after the last country row.
	/// </summary>
	IEnumerator WarStart ()
	{
		GOR.text_msgPolicyInfo.text = "Execute on troops mission BA4";
		yield return WaitTime;
		ClearNullConuntry ();
		Arms ();
		// DispatchTroops reads its columns from this reader's current row, so it must run inside
		// this loop before the next Read; the player's own country is excluded here.
		GOR.ISE.DBCR ("SELECT * FROM Country_update where CountryID!=" + GOR.iPlayerCountryID);
		while (GOR.ISE.dbReader.Read ()) {
			
			CouName = GOR.ISE.dbReader ["CountryN" + GOR.iL].ToString ();
			GOR.text_msgPolicyInfo.text = CouName + " " + GOR.LangSystem.AIOperation [GOR.iL];
			yield return WaitTime;
			DispatchTroops ();
		}
		GOR.text_msgPolicyInfo.text = "Implement the region mission C6";
		yield return WaitTime;
		GOR.AIComplete.OptDoneUpdata ();
	}

	/// <summary>
	/// Runs GSetFalseALL on the situation panel, leaves map edit mode and activates goColFullScreen
	/// before the AI turn begins.
	/// </summary>
	public void CleadInfo ()
	{
		GOR.SYS.GSetFalseALL (GOR.ui_situation_main);
		GOR.MAP.ActEditQuit ();
		GOR.goColFullScreen.SetActive (true);
			
			
	}

	public void CPolicy ()
	{

	}

	/// <summary>
	/// Takes the next pooled situation row, colors it and stacks it into the situation container.
	/// ipool is read from GOR.POL.index before indexPoolNum, so the caller can write text into
	/// exactly this row afterwards. c == 1 gives opaque dark red, used when the attacked city
	/// belongs to the player; any other value gives translucent blue-grey. Three rows make the
	/// container 78 high.
	/// </summary>
	public void SitConAdd (int c)
	{
		ConHeight = ConHeight + 26;
		ipool = GOR.POL.index;
		GOR.POL.iSetPoolType = 3;
		GOR.POL.indexPoolNum (GOR.POL.poolSituationItem, GOR.pre_situation_con);
		if (c == 1) {
			GOR.POL.poolSituationItemyImage [ipool].color = new Color (0.6f, 0f, 0f, 1.0f);
		} else {
			GOR.POL.poolSituationItemyImage [ipool].color = new Color (0.4f, 0.4f, 0.6f, 0.6f);
		}

		// SetParent keeps the world transform by default, so local scale and position are reset
		// afterwards to fit the container layout.
		GOR.POL.poolSituationItemyRectT [ipool].SetParent (GOR.ui_situation_mainRectT);
		GOR.POL.poolSituationItem [ipool].transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		GOR.ui_situation_mainRectT.sizeDelta = new Vector2 (0.0f, ConHeight);
		GOR.POL.poolSituationItem [ipool].transform.localPosition = new Vector3 (0.0f, 0.0f, 0f);
	}

	/// <summary>
	/// Deletes every country that owns no city in Map_update, together with its field armies; the
	/// inner query needs only one row (limit 1) to show that a city is still owned.
	/// </summary>
	void ClearNullConuntry ()
	{
		GOR.ISE.DBCR ("SELECT CountryID FROM Country_update");

		while (GOR.ISE.dbReader.Read ()) {
			int iCountryID = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("CountryID"));
			GOR.ISE.DBCR2 ("SELECT CityID FROM Map_update where CountryID=" + iCountryID + " limit 1");

			if (!GOR.ISE.dbReader2.Read ()) {
				GOR.ISE.DBCN (" DELETE FROM Country_update Where CountryID =" + iCountryID ); 
				GOR.ISE.DBCN (" DELETE FROM MapArmy_update Where CountryID =" + iCountryID ); 
			}
		}
	}

	/// <summary>
	/// Each AI country tries to upgrade one armament slot per turn. Slots are tried in order 0..4,
	/// and the loop breaks after the first successful purchase, so a country that buys for slot 0
	/// does not upgrade later slots in the same turn.
	/// </summary>
	void Arms ()
	{
		GOR.ISE.DBCR (
			"SELECT CountryID,Alliance,Money,AArmamentID,RArmamentID,FArmamentID,NArmamentID,SArmamentID,EnemyRegion FROM Country_update where CountryID!=" + GOR.iPlayerCountryID
		);
		while (GOR.ISE.dbReader.Read ()) {
			int alliance = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("Alliance"));
			CouID = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("CountryID"));
			int countryMoney = GOR.ISE.dbReader.GetInt32 (GOR.ISE.dbReader.GetOrdinal ("Money"));
			ArmamentID [0] = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("AArmamentID"));
            ArmamentID [1] = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("RArmamentID"));
            ArmamentID [2] = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("FArmamentID"));
            ArmamentID [3] = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("NArmamentID"));
            ArmamentID [4] = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("SArmamentID"));
			for (int i = 0; i < 5; i++) {
				int getup = 0;
				// tePower and teid start at 0, so a slot whose current ID has no Armament row is
				// treated as power 0 from manufacturer 0.
				int tePower = 0;
				int teid = 0;
				GOR.ISE.DBCR2 ("SELECT Power,ManufacturerID FROM Armament where ID=" + ArmamentID [i]);
				if (GOR.ISE.dbReader2.Read ()) {
					tePower = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Power"));
					teid = GOR.ISE.dbReader2.GetInt16 (GOR.ISE.dbReader2.GetOrdinal ("ManufacturerID"));
				}
				// If the country itself makes something stronger for this service, it switches to
				// its own products; otherwise it keeps shopping from the maker of its current
				// armament.
				GOR.ISE.DBCR2 ("SELECT Power FROM Armament where ManufacturerID=" + CouID + " and Services='" + GOR.sServices [i] + "' and Power>" +	tePower + " limit 1");
				if (GOR.ISE.dbReader2.Read ()) {
					teid = CouID;
				}
				// Takes the first row the query returns with higher Power, not necessarily the
				// strongest. Price is multiplied by 100000: Price 3 costs 300000, and the purchase
				// needs strictly more money than that.
				GOR.ISE.DBCR2 ("SELECT ID,Price,Power FROM Armament where  ManufacturerID=" + teid + " and Services='" + GOR.sServices [i] + "' and Power>" + tePower + " limit 1");
				if (GOR.ISE.dbReader2.Read ()) {
					int pric = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Price")) * 100000;
					tePower = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Power"));
					if (countryMoney > pric) {
						int id = GOR.ISE.dbReader2.GetInt16 (GOR.ISE.dbReader2.GetOrdinal ("ID"));
						// The column name is the sSer prefix plus "ArmamentID", so sSer[i] must
						// line up with the five slot columns read above, in the same order.
						GOR.ISE.DBCN ("UPDATE Country_update SET " + GOR.sSer [i] + "ArmamentID = " + id + ",Money = Money-" + pric + " Where CountryID =" + CouID);
						getup = 1;
						// Allies that share the buyer's nonzero Alliance, other than the buyer and
						// the player, get the new armament free when they hold fewer than five
						// cities and their current one in this slot is weaker.
						if (alliance != 0) {
							GOR.ISE.DBCR3 ("SELECT CountryID," + GOR.sSer [i] + "ArmamentID FROM Country_update where Alliance = " + alliance + " and CountryID!=" + CouID + " and CountryID!=" + GOR.iPlayerCountryID);
							while (GOR.ISE.dbReader3.Read ()) {
								int cityNumber = 0;
								int countryID = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("CountryID"));
								GOR.ISE.DBCS ("SELECT count(*) FROM Map_update where CountryID=" + countryID);
								if (Convert.ToString (GOR.ISE.sqlObj) != string.Empty) {
									cityNumber = Convert.ToInt16 (GOR.ISE.sqlObj);
                                }

                                
                                if (cityNumber < 5) {
                                    int allyArmamentID = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ( GOR.sSer [i] + "ArmamentID"));
                                

                                    GOR.ISE.DBCS ("SELECT Power FROM Armament where ID = " + allyArmamentID);

                                    int AIPower = Convert.ToInt32 (GOR.ISE.sqlObj);

                                    if (AIPower < tePower) {
                                        GOR.ISE.DBCN ("UPDATE Country_update SET " + GOR.sSer [i] + "ArmamentID = " + id + " Where CountryID =" + countryID); 
                                    }
                                }
					
							}
						}
					}
				}
				if (getup == 1) {
					getup = 0;

					break;
				}
			}
		}
	}

	/// <summary>
	/// Processes the country on GOR.ISE.dbReader's current row. The caller's SELECT must include
	/// Policy, CountryID, Dominions, EnemyRegion, the four GDP columns, Enemy1, Enemy2, Alliance
	/// and the five armament columns. Nested queries go through dbReader2, dbReader3 and DBCS, so
	/// the outer reader is only read here.
	/// </summary>
	public void DispatchTroops ()
	{
		
		Policy = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("Policy"));
		CouID = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("CountryID"));
		CouDominions = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("Dominions"));
		CouEnemyRegion = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("EnemyRegion"));

		// For the player's country only cities with Recruit = 0 yield business income; for any
		// other country every city counts.
		if (CouID == GOR.iPlayerCountryID) {
			GOR.ISE.DBCS ("SELECT sum(Business) FROM Map_update where Recruit = 0 and CountryID = " + CouID);
		} else {
			GOR.ISE.DBCS ("SELECT sum(Business) FROM Map_update where CountryID = " + CouID);
		}
		string temp = Convert.ToString (GOR.ISE.sqlObj);
		// An empty string means the sum came back empty, and income is then skipped.
		if (temp != string.Empty) {
			int business = Convert.ToInt32 (temp);
			// Income is business × 20, scaled by the share not allocated to the four GDP sectors,
			// and is only added while Money is below 1000000000. Business 500 with sectors 10, 10,
			// 20, 20 adds 10000 × 40 / 100 = 4000.
			GOR.ISE.DBCN (
				"UPDATE Country_update SET Money = Money+" + business * 20 + "*(100-LGDP-AGDP-IGDP-BGDP)/100 where CountryID = " + CouID + " and Money<1000000000"
			);
		}

		// Each sector allocation becomes a per-city step through GDPadd, e.g. 30 gives +2 and 0
		// gives −1. The UPDATEs below apply the step only to cities whose value is under 1000.
		int taLGDP = GDPadd (
			GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("LGDP"))
		);
		int taAGDP = GDPadd (
			GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("AGDP"))
		);
		int taIGDP = GDPadd (
			GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("IGDP"))
		);
		int taBGDP = GDPadd (
			GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("BGDP"))
		);
		GOR.ISE.DBCN (
			"UPDATE Map_update SET Livelihood = Livelihood +" + taLGDP + " where CountryID = " + CouID + " and Livelihood<1000"
		);
		GOR.ISE.DBCN (
			"UPDATE Map_update SET Agriculture = Agriculture +" + taAGDP + " where CountryID = " + CouID + " and Agriculture<1000"
		);
		GOR.ISE.DBCN (
			"UPDATE Map_update SET Industry = Industry +" + taIGDP + " where CountryID = " + CouID + " and Industry<1000"
		);
		GOR.ISE.DBCN (
			"UPDATE Map_update SET Business = Business +" + taBGDP + " where CountryID = " + CouID + " and Business<1000"
		);


		//mission
		if (Policy == 5) {
            // Only Policy 5 countries pick a target and move armies; a nonzero Enemy2 takes
            // precedence over Enemy1.
            Enemy1 = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal ("Enemy1"));
            Enemy2 = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Enemy2"));
			int TAlliance = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("Alliance"));
			if (Enemy2 != 0) {
				Enemy1 = Enemy2;
			}
			CAlliance = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("Alliance"));


			// A stored target is dropped when the city now belongs to this country or to a country
			// in the same nonzero alliance; a missing city row leaves it as it is.
			GOR.ISE.DBCR2 ("SELECT Alliance,CountryID FROM Map_update where CityID=" + Enemy1);
			if (Enemy1 != 0 && GOR.ISE.dbReader2.Read ()) {
				int EAlliance = GOR.ISE.dbReader2.GetInt16 (GOR.ISE.dbReader2.GetOrdinal ("Alliance"));
				int ECouID = GOR.ISE.dbReader2.GetInt16 (GOR.ISE.dbReader2.GetOrdinal ("CountryID"));
				if (CouID == ECouID || (CAlliance != 0 && CAlliance == EAlliance)) {
					Enemy1 = 0;
					Enemy2 = 0;
				}
			}
			if (Enemy1 == 0 && Enemy2 != 0) {
				Enemy1 = Enemy2;
			} else if (Enemy1 == 0) {
				// Finds a new target by measuring every candidate city from every own city. The
				// closest pair overall wins, because AI_Distance carries across own cities.
				// Nothing at 16500 or farther is chosen, and SECity stays 0 when no candidate
				// qualifies, which leaves Enemy1 at 0 and skips all army actions.
				GOR.ISE.DBCR2 ("SELECT CityID,x_axis,y_axis FROM Map_update where CountryID= " + CouID);
				SECity = 0;
				float AI_Distance = 16500f;
				while (GOR.ISE.dbReader2.Read ()) {
					float CouX = GOR.ISE.dbReader2.GetFloat (GOR.ISE.dbReader2.GetOrdinal ("x_axis"));
					float CouY = GOR.ISE.dbReader2.GetFloat (GOR.ISE.dbReader2.GetOrdinal ("y_axis"));
					Vector3 playerStart = new Vector3 (CouX, CouY, 0f);
					// With no EnemyRegion, candidates are all cities of other countries, excluding
					// those in this country's nonzero alliance.
					if (CouEnemyRegion == 0) {
						if (CAlliance == 0) {
							GOR.ISE.DBCR3 ("SELECT CityID,CountryID,x_axis,y_axis FROM Map_update where CountryID != " + CouID);
						} else {
							GOR.ISE.DBCR3 ("SELECT CityID,CountryID,x_axis,y_axis FROM Map_update where CountryID != " + CouID + " and Alliance!= " + CAlliance);
						}
						while (GOR.ISE.dbReader3.Read ()) {
							int CityCountryID = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("CountryID"));
							GOR.ISE.DBCS ("SELECT Dominions FROM Country_update Where CountryID=" + CityCountryID);
							int Dominions = Convert.ToInt16 (GOR.ISE.sqlObj);
							GOR.ISE.DBCS ("SELECT Policy FROM Country_update Where CountryID= 72");
							int Dpolicy = Convert.ToInt16 (GOR.ISE.sqlObj);
							// && binds tighter than ||, so these are two separate cases. A city of
							// country 72 counts only while that country's Policy is 5. Any other
							// city is skipped when its country equals this country's Dominions
							// value, or when its country's own Dominions value is this country.
							if (CityCountryID == 72 && Dpolicy == 5 || CityCountryID != 72 &&  CouDominions != CityCountryID && Dominions != CouID) {
								int CityCID = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("CityID"));
								float CityX = GOR.ISE.dbReader3.GetFloat (GOR.ISE.dbReader3.GetOrdinal ("x_axis"));
								float CityY = GOR.ISE.dbReader3.GetFloat (GOR.ISE.dbReader3.GetOrdinal ("y_axis"));
								Vector3 playerEnd = new Vector3 (CityX, CityY, 0f);
								float Distance = Vector3.Distance (playerStart, playerEnd);
								if (Distance < AI_Distance) {
									AI_Distance = Distance;
									SECity = CityCID;
								}
							}
						}
					} else {
						// With an EnemyRegion, only that country's cities are candidates.
						// EnemyRegion is reset to 0, with nothing measured from this own city,
						// when that country shares this one's nonzero alliance or no longer has a
						// Country_update row.
						GOR.ISE.DBCR3 ("SELECT Alliance FROM Country_update where CountryID=" + CouEnemyRegion);
						if (GOR.ISE.dbReader3.Read ()) {
							int TEA = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("Alliance"));
							if (TEA != 0 && CAlliance == TEA) {
								GOR.ISE.DBCN ("UPDATE Country_update SET EnemyRegion = 0 Where CountryID =" + CouID);
							} else {


								GOR.ISE.DBCR3 ("SELECT CityID,x_axis,y_axis FROM Map_update where CountryID = " + CouEnemyRegion);

								while (GOR.ISE.dbReader3.Read ()) {
									int CityCID = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("CityID"));

									float CityX = GOR.ISE.dbReader3.GetFloat (GOR.ISE.dbReader3.GetOrdinal ("x_axis"));
									float CityY = GOR.ISE.dbReader3.GetFloat (GOR.ISE.dbReader3.GetOrdinal ("y_axis"));
									Vector3 playerEnd = new Vector3 (CityX, CityY, 0f);
									float Distance = Vector3.Distance (playerStart, playerEnd);
									if (Distance < AI_Distance) {
										AI_Distance = Distance;
										SECity = CityCID;
									}

								}
							}
						} else {
							GOR.ISE.DBCN ("UPDATE Country_update SET EnemyRegion = 0 Where CountryID =" + CouID);
						}
					}
				}

				// The chosen target, possibly 0, is stored so later turns keep pursuing it until
				// the check above drops it.
				GOR.ISE.DBCN (
					"UPDATE Country_update SET Enemy1 = " + SECity + " Where CountryID =" + CouID
				);
				Enemy1 = SECity;
			}
			if (Enemy1 != 0) {
				//MapArmy_update
				GOR.ISE.DBCR2 ("SELECT * FROM MapArmy_update where CountryID = " + CouID); 
				// Each field army of the country either fights, when it stands within 150 of the
				// target on both axes, or moves one step toward it.
				while (GOR.ISE.dbReader2.Read ()) {
					DTID = GOR.ISE.dbReader2 ["ID"].ToString ();
					ArmyNumber = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Number"));
					long tPower = 0;
					string AS1 = "Army";
					int tid = 0;
					iArmamentID = GOR.ISE.dbReader2.GetInt16 (GOR.ISE.dbReader2.GetOrdinal ("ArmamentID"));
                    GOR.ISE.DBCR3 ("SELECT Services,Power FROM Armament where ID = " + iArmamentID); 
					if (GOR.ISE.dbReader3.Read ()) { 
						AS = GOR.ISE.dbReader3 ["Services"].ToString ();
						tPower = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Power"));
						// A transport takes its strength, and the column it joins on capture, from
						// its cargo in TID0; AS1 stays "Army" when the cargo row is missing.
						if (AS == "Transport") {
							tid = GOR.ISE.dbReader2.GetInt16 (GOR.ISE.dbReader2.GetOrdinal ("TID0"));
							GOR.ISE.DBCR3 ("SELECT Services,Power FROM Armament where ID=" + tid);
							if (GOR.ISE.dbReader3.Read ()) {
								AS1 = GOR.ISE.dbReader3 ["Services"].ToString ();
								tPower = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Power"));
							}
						}
					}
					ArmyATK = ArmyNumber * tPower;

					float MapX = GOR.ISE.dbReader2.GetFloat (GOR.ISE.dbReader2.GetOrdinal ("x_axis"));
					float MapY = GOR.ISE.dbReader2.GetFloat (GOR.ISE.dbReader2.GetOrdinal ("y_axis"));
					GOR.ISE.DBCR3 ("SELECT * FROM Map_update where CityID=" + Enemy1);
					float EX = 0f;
					float EY = 0f;
					if (GOR.ISE.dbReader3.Read ()) {
						EX = GOR.ISE.dbReader3.GetFloat (GOR.ISE.dbReader3.GetOrdinal ("x_axis"));
						EY = GOR.ISE.dbReader3.GetFloat (GOR.ISE.dbReader3.GetOrdinal ("y_axis"));
						ECitName = GOR.ISE.dbReader3 ["CityName" + GOR.iL].ToString ();
						ECouID = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("CountryID"));
						// The contact test is an axis-aligned box of ±150 around the target, not a
						// circular radius.
						if (MapX > EX - 150f && MapX < EX + 150f && MapY > EY - 150f && MapY < EY + 150f) {
							ecaa = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Army"));
							ecar = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Armor"));
							ecaf = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Fighter"));
							ecan = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Warship"));
							ecas = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Submarine"));
							// dbReader3 is reused for the defender's country row once the city
							// values have been copied out.
							GOR.ISE.DBCR3 ("SELECT * FROM Country_update where CountryID = " + GOR.ISE.dbReader3 ["CountryID"].ToString ()); 
							GOR.ISE.dbReader3.Read ();
							ECouName = GOR.ISE.dbReader3 ["CountryN" + GOR.iL].ToString ();
							EArmamentID [0] = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("AArmamentID"));
							EArmamentID [1] = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("RArmamentID"));
							EArmamentID [2] = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("FArmamentID"));
							EArmamentID [3] = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("NArmamentID"));
							EArmamentID [4] = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("SArmamentID"));

							GOR.ISE.DBCS ("SELECT Power FROM Armament where ID = " + EArmamentID [0]);
							long Power0 = Convert.ToInt64 (GOR.ISE.sqlObj);
							GOR.ISE.DBCS ("SELECT Power FROM Armament where ID = " + EArmamentID [1]);
							long Power1 = Convert.ToInt64 (GOR.ISE.sqlObj);
							GOR.ISE.DBCS ("SELECT Power FROM Armament where ID = " + EArmamentID [2]);
							long Power2 = Convert.ToInt64 (GOR.ISE.sqlObj);
							GOR.ISE.DBCS ("SELECT Power FROM Armament where ID = " + EArmamentID [3]);
							long Power3 = Convert.ToInt64 (GOR.ISE.sqlObj);
							GOR.ISE.DBCS ("SELECT Power FROM Armament where ID = " + EArmamentID [4]);
							long Power4 = Convert.ToInt64 (GOR.ISE.sqlObj);

							EArmyATK = ecaa * Power0 + ecar * Power1 + ecaf * Power2 + ecan * Power3 + ecas * Power4;
							// Losses scale with the strength ratio and a random factor. The
							// integer UnityEngine.Random.Range(0, 4) yields 0, 1, 2 or 3. With
							// 1000 attackers, EArmyATK 5000 and ArmyATK 10000, MLoss = 1000 × 0.5
							// / 10 × r = 0, 50, 100 or 150.
							double MLoss = ArmyNumber * ((double)EArmyATK / (double)ArmyATK) / 10 * UnityEngine.Random.Range (0, 4);
							long ECLoss = ecaa + ecar + ecaf + ecan + ecas;
							// A defender with no units keeps ECLoss_i at 1, which already reaches
							// the garrison total of 0, so such a city falls on contact.
							double ECLoss_i = 1;
							if (ECLoss != 0) {
								ECLoss_i = ECLoss * ((double)ArmyATK / (double)EArmyATK) / 10 * UnityEngine.Random.Range (0, 4);
							}
							// Game mode 2 adds no situation rows; the text writes below are
							// guarded the same way because ipool is only fresh after SitConAdd.
							if (GOR.iGameMode != 2) {

								if (ECouID == GOR.iPlayerCountryID) {
									SitConAdd (1);
								} else {
									SitConAdd (0);
								}
								GOR.POL.poolSituationItemyName [ipool].text = CouName + " " + GOR.LangSystem.Attack [GOR.iL] 
								+ " " + ECouName +" " + ECitName + " " + GOR.LangSystem.City [GOR.iL];
							}
							// An army whose loss reaches its Number is deleted; otherwise the
							// truncated loss is subtracted.
							if (MLoss != 0) {
								if (MLoss >= ArmyNumber) {
									GOR.ISE.DBCN (" DELETE FROM MapArmy_update Where ID =" + DTID); 
								} else {
									GOR.ISE.DBCN ("UPDATE MapArmy_update SET Number = Number-" + (long)MLoss + " Where ID =" + DTID); 
								}
							}
							if (ECLoss_i != 0) {
								// Capture happens when the defender's loss reaches its total
								// garrison. The city takes the attacker's owner and alliance,
								// loses capital status, has Army, Fighter, Warship and Submarine
								// zeroed and Recruit set.
								if (ECLoss_i >= (ecaa + ecar + ecaf + ecan + ecas)) {
									GOR.ISE.DBCN ("UPDATE Map_update SET Alliance="+TAlliance+",Capital=0,CountryID = " + CouID + ",Army = 0,Fighter = 0,Warship = 0,Submarine=0,Recruit=1,Concentrate=0 Where CityID = " + Enemy1);

									if (GOR.iGameMode != 2) {
										GOR.POL.poolSituationItemyName [ipool].text = GOR.POL.poolSituationItemyName [ipool].text + "," 
										+ GOR.LangSystem.TakeOver [GOR.iL];
									}
									// The defending country is removed, together with its armies,
									// once it owns no city.
									GOR.ISE.DBCR3 ("SELECT CountryID FROM Map_update where  CountryID = " + ECouID);
									if (!GOR.ISE.dbReader3.Read ()) {
										GOR.ISE.DBCN (" DELETE FROM Country_update Where CountryID ="+ECouID); 
										GOR.ISE.DBCN (" DELETE FROM MapArmy_update Where CountryID ="+ECouID); 
									}
									// The attackers become the new garrison. They are added to the
									// column named by their service (the cargo's service for a
									// transport), so Services values must match Map_update column
									// names.
									if (AS == "Transport") {
										GOR.ISE.DBCN ("UPDATE Map_update SET " + AS1 + " = " + AS1 + " +" + ArmyNumber + " Where CityID = " + Enemy1);
									} else {
										GOR.ISE.DBCN ("UPDATE Map_update SET " + AS + " = " + AS + " +" + ArmyNumber + " Where CityID = " + Enemy1);
									}
									GOR.ISE.DBCN (" DELETE FROM MapArmy_update Where ID =" + DTID); 
									// Every country targeting the captured city clears it, so each
									// picks a new target on its next pass.
									GOR.ISE.DBCN ("UPDATE Country_update SET Enemy1=0 Where Enemy1 = " + Enemy1);
								} else {
									// Otherwise each garrison type loses ECLoss_i divided by 200,
									// 100, 1000 and 1000 for armor, fighters, warships and
									// submarines, times 100 when the city holds fewer than 1000
									// Army. ECLoss_i 2000 with ecaa 500 zeroes Army, and armor
									// loses 2000 / 200 × 100 = 1000.
									int multiplier = 1;
									if (ecaa < 1000) {
										multiplier = 100;
									}
									//Army
									if (ECLoss_i >= ecaa) {
										GOR.ISE.DBCN ("UPDATE Map_update SET Army = 0 Where  CityID = " + Enemy1);
									} else {
										GOR.ISE.DBCN ("UPDATE Map_update SET Army = Army-" + (long)ECLoss_i + " Where  CityID = " + Enemy1);
									}
									//Armor
									if (ECLoss_i / 200 * multiplier >= ecar) {
										GOR.ISE.DBCN ("UPDATE Map_update SET Armor = 0 Where  CityID = " + Enemy1);
									} else {
										GOR.ISE.DBCN ("UPDATE Map_update SET Armor = Armor-" + (long)(ECLoss_i / 200 * multiplier) + " Where  CityID = " + Enemy1);
									}
									//Fighter
									if (ECLoss_i / 100 * multiplier >= ecaf) {
										GOR.ISE.DBCN ("UPDATE Map_update SET Fighter = 0 Where  CityID = " + Enemy1);
									} else {
										GOR.ISE.DBCN ("UPDATE Map_update SET Fighter = Fighter-" + (long)(ECLoss_i / 100 * multiplier) + " Where  CityID = " + Enemy1);
									}
									//Warship
									if (ECLoss_i / 1000 * multiplier >= ecan) {
										GOR.ISE.DBCN ("UPDATE Map_update SET Warship = 0 Where  CityID = " + Enemy1);
									} else {
										GOR.ISE.DBCN ("UPDATE Map_update SET Warship = Warship-" + (long)(ECLoss_i / 1000 * multiplier) + " Where  CityID = " + Enemy1);
									}
									//Submarine
									if (ECLoss_i / 1000 * multiplier >= ecas) {
										GOR.ISE.DBCN ("UPDATE Map_update SET Submarine = 0 Where  CityID = " + Enemy1);
									} else {
										GOR.ISE.DBCN ("UPDATE Map_update SET Submarine = Submarine-" + (long)(ECLoss_i / 1000 * multiplier) + " Where  CityID = " + Enemy1);
									}
									// An AI defender that survives is switched to Policy 5 with
									// sectors 10, 10, 20, 20; the player's country is excluded.
									GOR.ISE.DBCN ("UPDATE Country_update SET Policy=5,LGDP=10,AGDP=10,IGDP=20,BGDP=20 where CountryID =" + ECouID +" and CountryID!="+GOR.iPlayerCountryID);
								}

							}

						} else {

							// Moves the army 150 toward the target: new = old + 150 × (target −
							// old) / Distance. newX and newY apply the same formula scaled by 0.05
							// into mapTopographic pixels. From (0,0) toward (300,0), the army
							// moves to x 150, which is pixel 7.
							Vector3 playerStart = new Vector3 (MapX, MapY, 0f);
							Vector3 playerEnd = new Vector3 (EX, EY, 0f);
							float Distance = Vector3.Distance (playerStart, playerEnd);
							int newX = (int)(((EX - MapX) * 150 + MapX * Distance) * 0.05 / Distance);
							int newY = (int)(((EY - MapY) * 150 + MapY * Distance) * 0.05 / Distance);

							GOR.ISE.DBCN ("UPDATE MapArmy_update SET x_axis = ((" + EX.ToString (CultureInfo.InvariantCulture) + "-x_axis)*150+x_axis*"
							+ Distance.ToString (CultureInfo.InvariantCulture) + ")/" + Distance.ToString (CultureInfo.InvariantCulture) + ",y_axis = ((" + EY.ToString (CultureInfo.InvariantCulture) + "-y_axis)*150+y_axis*"
							+ Distance.ToString (CultureInfo.InvariantCulture) + ")/" + Distance.ToString (CultureInfo.InvariantCulture) + " Where ID =" + DTID);
							// The rounded pixel channels at the new position decide conversions.
							// Army or Armor on a pixel whose blue rounds to 1 becomes armament 27
							// carrying its own ID and count in TID0 and TNum0. Warship or
							// Submarine on a pixel whose green rounds to 1 becomes 26 the same
							// way, and continue skips the unload check.
							Color MColor = GOR.mapTopographic.GetPixel (newX, newY);
							if (AS == "Army" || AS == "Armor") {
								if (Math.Round (MColor.b) == 1) {
									GOR.ISE.DBCN ("UPDATE MapArmy_update SET ArmamentID=27,Number=" + ArmyNumber + ",TID0=" + iArmamentID + ",TNum0=" + ArmyNumber + " Where ID = " + DTID); 
									continue;
								}
							}
							if (AS == "Warship" || AS == "Submarine") {
								if (Math.Round (MColor.g) == 1) {
									GOR.ISE.DBCN ("UPDATE MapArmy_update SET ArmamentID=26,Number=" + ArmyNumber + ",TID0=" + iArmamentID + ",TNum0=" + ArmyNumber + " Where ID = " + DTID); 
									continue;
								}
							}
							// A carrier returns to its cargo from TID0 and TNum0 when armament 26
							// is on a pixel whose blue rounds to 1, or armament 27 on one whose
							// green rounds to 1.
							if (AS == "Transport" && iArmamentID == 26 && Math.Round (MColor.b) == 1) {
								GOR.ISE.DBCN ("UPDATE MapArmy_update SET ArmamentID=TID0,Number=TNum0,TID0=0,TNum0=0 Where ID = " + DTID); 
							} else if (AS == "Transport" && iArmamentID == 27 && Math.Round (MColor.g) == 1) {
								GOR.ISE.DBCN ("UPDATE MapArmy_update SET ArmamentID=TID0,Number=TNum0,TID0=0,TNum0=0 Where ID =" + DTID); 
							}
						}
					}
				}

				// When the country has no field army left, new armies are raised from its own city
				// nearest to the target.
				GOR.ISE.DBCR2 ("SELECT * FROM MapArmy_update where CountryID = " + CouID + " limit 1"); 
				SECity = 0;
				if (!GOR.ISE.dbReader2.Read ()) {
					//Alternate capital
					GOR.ISE.DBCR2 ("SELECT * FROM Map_update where CityID = "+ Enemy1);
					GOR.ISE.dbReader2.Read ();
					// The target's Place picks the unit types sent out. Place 1 sends Army and
					// Armor. Place 2 sends Warship and Submarine, plus Army when the source city
					// lies within 450 of the target. Fighters go out in either case.
					int tPlace = GOR.ISE.dbReader2.GetInt16 (GOR.ISE.dbReader2.GetOrdinal ("Place"));
					float tX = GOR.ISE.dbReader2.GetFloat (GOR.ISE.dbReader2.GetOrdinal ("x_axis"));
					float tY = GOR.ISE.dbReader2.GetFloat (GOR.ISE.dbReader2.GetOrdinal ("y_axis"));
					Vector3 playerStart = new Vector3 (tX, tY, 0f);


					GOR.ISE.DBCR3 ("SELECT CityID,x_axis,y_axis FROM Map_update where CountryID= " + CouID);
					int CapitalCity = 0;
					// Same nearest-city search as for targets: CapitalCity stays 0 when no own
					// city lies within 16500 of the target.
					float AI_Distance = 16500;
					while (GOR.ISE.dbReader3.Read ()) {
						int CityCID = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("CityID"));
						float CityX = GOR.ISE.dbReader3.GetFloat (GOR.ISE.dbReader3.GetOrdinal ("x_axis"));
						float CityY = GOR.ISE.dbReader3.GetFloat (GOR.ISE.dbReader3.GetOrdinal ("y_axis"));
						Vector3 playerEnd = new Vector3 (CityX, CityY, 0f);
						float Distance = Vector3.Distance (playerEnd, playerStart);
						if (Distance < AI_Distance) {
							AI_Distance = Distance;
							CapitalCity = CityCID;
						}
					}


					GOR.ISE.DBCR2 ("SELECT * FROM Map_update where CityID = " + CapitalCity); 
					GOR.ISE.dbReader2.Read ();
					int aPlace = GOR.ISE.dbReader2.GetInt16 (GOR.ISE.dbReader2.GetOrdinal ("Place"));
					int ptArmy = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Army"));
					int ptArmor = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Armor"));
					int ptFighter = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Fighter"));
					int ptWarship = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Warship"));
					int ptSubmarine = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Submarine"));
					float aPx = GOR.ISE.dbReader2.GetFloat (GOR.ISE.dbReader2.GetOrdinal ("x_axis"));
					float aPy = GOR.ISE.dbReader2.GetFloat (GOR.ISE.dbReader2.GetOrdinal ("y_axis"));

					// Armament IDs come from the outer country row on dbReader, which must still
					// be positioned on this country.
					ArmamentID[0] = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("AArmamentID"));
					ArmamentID[1] = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("RArmamentID"));
					ArmamentID[2] = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("FArmamentID"));
					ArmamentID[3] = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("NArmamentID"));
					ArmamentID[4] = GOR.ISE.dbReader.GetInt16 (GOR.ISE.dbReader.GetOrdinal ("SArmamentID"));

					//Army
					if (tPlace == 1) {
						// A stack deploys only with more than 2 units, and counts are truncated:
						// 10 Army sends out 6 and leaves 4. The spawn point is offset by an
						// integer −45..44 on each axis and turned into a pixel by × 0.05.
						if (ptArmy > 2) {
							float nrandomX = aPx + UnityEngine.Random.Range (-45, 45);
							float nrandomY = aPy + UnityEngine.Random.Range (-45, 45);

							int pixelX = (int)(nrandomX * 0.05);
							int pixelY = (int)(nrandomY * 0.05);

							// On a pixel whose blue rounds to 1, land units start as carrier
							// armament 27, holding the real armament and count in TID0 and TNum0.
							if (Math.Round (GOR.mapTopographic.GetPixel (pixelX, pixelY).b) == 1) {
								GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action,TID0,TNum0) VALUES (" + nrandomX.ToString (CultureInfo.InvariantCulture) + "," + nrandomY.ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + ",27," + (long)(ptArmy * 0.6) + ",0 ,"+ArmamentID[0]+","+(long)(ptArmy * 0.6)+")");
							} else {
								GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action) VALUES (" + nrandomX.ToString (CultureInfo.InvariantCulture) + "," + nrandomY.ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + "," +ArmamentID[0]+ "," + (long)(ptArmy * 0.6) + ",0"+")");
							}
							GOR.ISE.DBCN ("UPDATE Map_update SET Army=" + (long)(ptArmy * 0.4) + " Where  CityID = " + CapitalCity);
						}
						if (ptArmor > 2) {
							float nrandomX = aPx + UnityEngine.Random.Range (-45, 45);
							float nrandomY = aPy + UnityEngine.Random.Range (-45, 45);
							int pixelX = (int)(nrandomX * 0.05);
							int pixelY = (int)(nrandomY * 0.05);

							if (Math.Round (GOR.mapTopographic.GetPixel (pixelX, pixelY).b) == 1) {
								GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action,TID0,TNum0) VALUES (" + nrandomX.ToString (CultureInfo.InvariantCulture) + "," + nrandomY.ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + ",27," + (long)(ptArmor * 0.5) + ",0 ,"+ArmamentID[1]+","+(long)(ptArmor * 0.5)+")");
							} else {
								GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action) VALUES (" + 
									nrandomX.ToString (CultureInfo.InvariantCulture) + "," +
									nrandomY.ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + "," +ArmamentID[1]+  "," + (long)(ptArmor * 0.5) + ",0"+")");
							}
							GOR.ISE.DBCN ("UPDATE Map_update SET Armor=" + (long)(ptArmor * 0.5) + " Where  CityID = " + CapitalCity);

						}
					} else if (tPlace == 2) {
						//Warship
						if (ptWarship > 2) {
							float nrandomX = aPx + UnityEngine.Random.Range (-45, 45);
							float nrandomY = aPy + UnityEngine.Random.Range (-45, 45);

							int pixelX = (int)(nrandomX * 0.05);
							int pixelY = (int)(nrandomY * 0.05);

							// Ships are the reverse of land units: they start as themselves on a
							// pixel whose blue rounds to 1, and as carrier 26 otherwise.
							if (Math.Round (GOR.mapTopographic.GetPixel (pixelX, pixelY).b) == 1) {
								GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action) VALUES (" + nrandomX.ToString (CultureInfo.InvariantCulture) + "," + nrandomY.ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + "," +ArmamentID[3]+ "," + (long)(ptWarship * 0.7) + ",0"+")");
							} else {
								GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action,TID0,TNum0) VALUES (" + nrandomX.ToString (CultureInfo.InvariantCulture) + "," + nrandomY.ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + ",26," + (long)(ptWarship * 0.7) + ",0 ,"+ArmamentID[3]+","+(long)(ptWarship * 0.7)+")");
							}
							GOR.ISE.DBCN ("UPDATE Map_update SET Warship=" + (long)(ptWarship * 0.3) + " Where  CityID = " + CapitalCity);

						}

						//Submarine
						if (ptSubmarine > 2) {
							
							float nrandomX = aPx + UnityEngine.Random.Range (-45, 45);
							float nrandomY = aPy + UnityEngine.Random.Range (-45, 45);

							int pixelX = (int)(nrandomX * 0.05);
							int pixelY = (int)(nrandomY * 0.05);

							if (Math.Round (GOR.mapTopographic.GetPixel (pixelX, pixelY).b) == 1) {
								GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action) VALUES (" + nrandomX.ToString (CultureInfo.InvariantCulture) + "," + nrandomY.ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + "," +ArmamentID[4]+ "," + (long)(ptSubmarine * 0.5) + ",0"+")");
							} else {
								GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action,TID0,TNum0) VALUES (" + nrandomX.ToString (CultureInfo.InvariantCulture) + "," + nrandomY.ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + ",26," + (long)(ptSubmarine * 0.5) + ",0 ,"+ArmamentID[4]+","+(long)(ptSubmarine * 0.5)+")");
							}
							GOR.ISE.DBCN ("UPDATE Map_update SET Submarine=" + (long)(ptSubmarine * 0.5) + " Where  CityID = " + CapitalCity);

						}
						// AI_Distance here still holds the distance from the target to the chosen
						// source city.
						if (AI_Distance < 450) {

							if (ptArmy > 2) {
								float nrandomX = aPx + UnityEngine.Random.Range (-45, 45);
								float nrandomY = aPy + UnityEngine.Random.Range (-45, 45);

								int pixelX = (int)(nrandomX * 0.05);
								int pixelY = (int)(nrandomY * 0.05);

								if (Math.Round (GOR.mapTopographic.GetPixel (pixelX, pixelY).b) == 1) {
									GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action,TID0,TNum0) VALUES (" + nrandomX.ToString (CultureInfo.InvariantCulture) + "," + nrandomY.ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + ",27," + (long)(ptArmy * 0.7) + ",0 ," +ArmamentID[0]+","+(long)(ptArmy * 0.7)+ ")");
								} else {
									GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action) VALUES (" + nrandomX.ToString (CultureInfo.InvariantCulture) + "," + nrandomY.ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + "," +ArmamentID[0]+ "," + (long)(ptArmy * 0.7) + ",0"+ ")");
								}
								GOR.ISE.DBCN ("UPDATE Map_update SET Army=" + (long)(ptArmy * 0.3) + " Where  CityID = " + CapitalCity);
							}
						}
					}
					//Fighter
					if (ptFighter > 2) {

						// Fighters need no terrain check; 80% deploy and 20% stay in the city.
						GOR.ISE.DBCN ("INSERT INTO MapArmy_update (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action) VALUES (" + 
							(aPx + UnityEngine.Random.Range (-45, 45)).ToString (CultureInfo.InvariantCulture) + "," +
							(aPy + UnityEngine.Random.Range (-45, 45)).ToString (CultureInfo.InvariantCulture) + "," + CouID + "," + CapitalCity + "," + ArmamentID[2]+ "," + (long)(ptFighter * 0.8) + ",0"+ ")");
						GOR.ISE.DBCN ("UPDATE Map_update SET Fighter=" + (long)(ptFighter * 0.2) + " Where  CityID = " + CapitalCity);
					}

					// Every other own city then sends part of its garrison to the source city: 25%
					// Army, 35% Armor and 80% Fighter, plus 50% of Warship and Submarine when the
					// source city's Place is 2. A transfer is skipped for counts outside the
					// bounds tested below; 1000 Army elsewhere moves 250.
					GOR.ISE.DBCR3 ("SELECT CityID,Army,Armor,Fighter,Warship,Submarine FROM Map_update where CityID != " + CapitalCity + " and CountryID= " + CouID);
					while (GOR.ISE.dbReader3.Read ()) {
						int CityCID = GOR.ISE.dbReader3.GetInt16 (GOR.ISE.dbReader3.GetOrdinal ("CityID"));
						ptArmy = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Army"));
						if (ptArmy > 0 && ptArmy < 100000000) {
							GOR.ISE.DBCN ("UPDATE Map_update SET Army = Army+" + (long)(ptArmy * 0.25) + " Where  CityID = " + CapitalCity);
							GOR.ISE.DBCN ("UPDATE Map_update SET Army = Army-" + (long)(ptArmy * 0.25) + " Where  CityID = " + CityCID);
						}
						ptArmor = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Armor"));
						if (ptArmor > 0 && ptArmor < 10000000) {
							GOR.ISE.DBCN ("UPDATE Map_update SET Armor = Armor+" + (long)(ptArmor * 0.35) + " Where  CityID = " + CapitalCity);
							GOR.ISE.DBCN ("UPDATE Map_update SET Armor = Armor-" + (long)(ptArmor * 0.35) + " Where  CityID = " + CityCID);
						}
						ptFighter = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Fighter"));
						if (ptFighter > 0 && ptFighter < 10000000) {
							GOR.ISE.DBCN ("UPDATE Map_update SET Fighter = Fighter+" + (long)(ptFighter * 0.8) + " Where  CityID = " + CapitalCity);
							GOR.ISE.DBCN ("UPDATE Map_update SET Fighter = Fighter-" + (long)(ptFighter * 0.8) + " Where  CityID = " + CityCID);
						}
						if (aPlace == 2) {
							ptWarship = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Warship"));
							if (ptWarship > 0 && ptWarship < 1000000) {
								GOR.ISE.DBCN ("UPDATE Map_update SET Warship = Warship+" + (long)(ptWarship * 0.5) + " Where  CityID = " + CapitalCity);
								GOR.ISE.DBCN ("UPDATE Map_update SET Warship = Warship-" + (long)(ptWarship * 0.5) + " Where  CityID = " + CityCID);
							}
							ptSubmarine = GOR.ISE.dbReader3.GetInt32 (GOR.ISE.dbReader3.GetOrdinal ("Submarine"));
							if (ptSubmarine > 0 && ptSubmarine < 1000000) {
								GOR.ISE.DBCN ("UPDATE Map_update SET Submarine = Submarine+" + (long)(ptSubmarine * 0.5) + " Where  CityID = " + CapitalCity);
								GOR.ISE.DBCN ("UPDATE Map_update SET Submarine = Submarine-" + (long)(ptSubmarine * 0.5) + " Where  CityID = " + CityCID);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps a sector allocation to a per-turn growth step: 0 → −1, 10 → 0, 20 → 1, 30 → 2, 40 → 3;
	/// any other value gives 0.
	/// </summary>
	public int GDPadd (int g)
	{
		int gdp = 0;
		switch (g) {
			case 0:
				gdp = -1;
				break;
			case 10:
				gdp = 0;
				break;
			case 20:
				gdp = 1;
				break;
			case 30:
				gdp = 2;
				break;
			case 40:
				gdp = 3;
				break;
		}
		return gdp;
	}
}
