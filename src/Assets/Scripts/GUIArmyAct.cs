/*
 * Carries out the player's army orders on the campaign map by turning the selection state held on
 * the shared GOR object into SQL writes against the per-game-mode tables, plus matching scene
 * updates. ExeDblclick commits a placement or a move. ExeClick dispatches a garrison, a city
 * attack or an army attack chosen through iArmyActType, and AmryStandby only marks the unit as
 * having acted. The attack methods roll random losses, show them on TextMesh labels and start an
 * explosion effect that StopAttackParticle clears two seconds later. ExeDblclick, the three
 * actions and AmryStandby each end with MAP.ActEditQuit, and they read GOR selection fields that
 * must already be filled.
 */
using System;
using UnityEngine;
using System.Globalization;

public class GUIArmyAct : MonoBehaviour
{
	public GOR GOR;
	/// <summary>
	/// Scene object of the acting army, set by the child-name search in the attack and standby
	/// methods; StopAttackParticle later blanks its loss label, so it must still point at that unit
	/// when the delayed call fires.
	/// </summary>
	public GameObject goSelectArmy;
	/// <summary>
	/// Cargo armament IDs and counts of a transport being garrisoned, read from the TID0–TID4 and
	/// TNum0–TNum4 columns; both arrays need at least five elements.
	/// </summary>
	public int[] ti;
	public int[] tn;

	public void ExeDblclick()
	{
		switch (this.GOR.iMapMode)
		{
			// Mode 1 places a new army out of the selected city: the units leave the city's stock
			// column and a new MapArmy row is created with Action set to 1, the same flag the
			// other orders set.
			case 1:
				string sSelectArmyServices = this.GOR.sSelectArmyServices;
				// The services name doubles as the Map_Mode column to update, so a value of Army
				// becomes SET Army = Army -N.
				if (sSelectArmyServices != "Transport")
				{
					this.GOR.ISE.DBCN(string.Concat(new object[]
					{
						"UPDATE Map_Mode",
						this.GOR.iGameMode,
						" SET ",
						sSelectArmyServices,
						" = ",
						sSelectArmyServices,
						" -",
						this.GOR.iSelectArmyNum,
						" where CityID = ",
						this.GOR.iSelectCityID
					}));
					this.GOR.ISE.DBCN("INSERT INTO MapArmy_Mode" + this.GOR.iGameMode + " (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action) VALUES (" + this.GOR.fSelectXaxis.ToString(CultureInfo.InvariantCulture) + "," + this.GOR.fSelectYaxis.ToString(CultureInfo.InvariantCulture) + "," + this.GOR.iPlayerCountryID + "," + this.GOR.iSelectCityID + "," + this.GOR.iSelectArmamentID + "," + this.GOR.iSelectArmyNum + ",1 )");
				}
				else
				{
					// A transport has five cargo slots; each slot with a nonzero ID is taken from
					// the city column named by that armament's Services value, looked up per slot.
					for (int i = 0; i < 5; i++)
					{
						if (this.GOR.GUIMapBuild.iTransportArmamentID[i] != 0)
						{
							this.GOR.ISE.DBCS("SELECT Services FROM Armament where ID = " + this.GOR.GUIMapBuild.iTransportArmamentID[i]);
							sSelectArmyServices = Convert.ToString(this.GOR.ISE.sqlObj);
							this.GOR.ISE.DBCN(string.Concat(new object[]
							{
								"UPDATE Map_Mode",
								this.GOR.iGameMode,
								" SET ",
								sSelectArmyServices,
								" = ",
								sSelectArmyServices,
								" -",
								this.GOR.GUIMapBuild.iTransportNumber[i],
								" where CityID = ",
								this.GOR.iSelectCityID
							}));
						}
					}
					// All five slots are copied into the new row, empty ones as 0, so
					// ArmyGarrisonCity can later hand the cargo back to a city.
					this.GOR.ISE.DBCN(string.Concat(new object[]
					{
						"INSERT INTO MapArmy_Mode",
						this.GOR.iGameMode,
						" (x_axis,y_axis,CountryID,CityID,ArmamentID,Number,Action,TID0,TNum0,TID1,TNum1,TID2,TNum2,TID3,TNum3,TID4,TNum4) VALUES (",
						this.GOR.fSelectXaxis.ToString(CultureInfo.InvariantCulture),
						",",
						this.GOR.fSelectYaxis.ToString(CultureInfo.InvariantCulture),
						",",
						this.GOR.iPlayerCountryID,
						",",
						this.GOR.iSelectCityID,
						",'",
						this.GOR.iSelectArmamentID,
						"',",
						this.GOR.iSelectArmyNum,
						",1 ,",
						this.GOR.GUIMapBuild.iTransportArmamentID[0],
						",",
						this.GOR.GUIMapBuild.iTransportNumber[0],
						",",
						this.GOR.GUIMapBuild.iTransportArmamentID[1],
						",",
						this.GOR.GUIMapBuild.iTransportNumber[1],
						",",
						this.GOR.GUIMapBuild.iTransportArmamentID[2],
						",",
						this.GOR.GUIMapBuild.iTransportNumber[2],
						",",
						this.GOR.GUIMapBuild.iTransportArmamentID[3],
						",",
						this.GOR.GUIMapBuild.iTransportNumber[3],
						",",
						this.GOR.GUIMapBuild.iTransportArmamentID[4],
						",",
						this.GOR.GUIMapBuild.iTransportNumber[4],
						")"
					}));
				}
				break;
			// Mode 2 moves an existing army to the chosen point.
			case 2:
				float xAxis = this.GOR.fSelectXaxis;
				// X values past 16384 are folded back by 16384, e.g. 16500 becomes 116; Y is
				// stored unchanged.
				if (xAxis > 16384f)
				{
					xAxis = this.GOR.fSelectXaxis - 16384f;
				}
				this.GOR.ISE.DBCN(string.Concat(new object[]
				{
					"UPDATE MapArmy_Mode",
					this.GOR.iGameMode,
					" SET x_axis = ",
					xAxis.ToString(CultureInfo.InvariantCulture),
					",y_axis = ",
					this.GOR.fSelectYaxis.ToString(CultureInfo.InvariantCulture),
					",Action = 1 where ID = ",
					this.GOR.iSelectArmyID
				}));
				// The old marker is hidden rather than moved; only the database row carries the
				// new position.
				if (this.GOR.goSelectObject != null)
				{
					this.GOR.goSelectObject.SetActive(false);
				}
				break;
			default:
				break;
		}
		// Runs for every map mode, including ones the switch ignores.
		this.GOR.goNewArmy = null;
		this.GOR.MAP.ActEditQuit();
	}

	/// <summary>
	/// 1 garrisons, 2 attacks a city, 3 attacks another army; any other value does nothing, not
	/// even leaving edit mode.
	/// </summary>
	public void ExeClick()
	{
		switch (this.GOR.iArmyActType)
		{
			case 1:
				this.ArmyGarrisonCity();
				break;
			case 2:
				this.ArmyAttackCity();
				break;
			case 3:
				this.ArmyAttackArmy();
				break;
			default:
				break;
		}
	}

	public void ArmyGarrisonCity()
	{
		string sSelectArmyServices = this.GOR.sSelectArmyServices;
		// Sum of the same armament already held by other armies recorded at this city; the
		// selected army is excluded by ID so it is not counted twice.
		int otherArmies = 0;
		this.GOR.ISE.DBCS(string.Concat(new object[]
		{
			"SELECT sum(Number) FROM MapArmy_Mode",
			this.GOR.iGameMode,
			" WHERE ID!=",
			this.GOR.iSelectArmyID,
			" and ArmamentID = ",
			this.GOR.iSelectArmamentID,
			" and CityID = ",
			this.GOR.iSelectCityID
		}));
		string sumText = Convert.ToString(this.GOR.ISE.sqlObj);
		// If the sum converts to an empty string, the count stays 0 instead of reaching
		// Convert.ToInt32.
		if (sumText != string.Empty)
		{
			otherArmies = Convert.ToInt32(sumText);
		}
		// Per-type cap at one city: 99,999,000 already there plus 2,000 arriving exceeds
		// 100,000,000, so the order is refused with the CityArmyFull message and nothing is
		// written.
		int maxArmy = 100000000;
		int garrison = 0;
		// Transports have no city column of their own, so their garrison counts as 0 and only
		// other armies with the same armament weigh against the cap.
		if (sSelectArmyServices != "Transport")
		{
			this.GOR.ISE.DBCS(string.Concat(new object[]
			{
				"SELECT ",
				sSelectArmyServices,
				" FROM Map_Mode",
				this.GOR.iGameMode,
				" WHERE CityID = ",
				this.GOR.iSelectCityID
			}));
			garrison = Convert.ToInt32(this.GOR.ISE.sqlObj);
		}
		else
		{
			garrison = 0;
		}
		if (otherArmies + garrison + this.GOR.iSelectArmyNum > maxArmy)
		{
			this.GOR.text_msg.text = this.GOR.LangSystem.CityArmyFull[this.GOR.iL];
			this.GOR.ui_msg.SetActive(true);
			this.GOR.goColFullScreen.SetActive(true);
		}
		else
		{
			if (sSelectArmyServices != "Transport")
			{
				this.GOR.ISE.DBCN(string.Concat(new object[]
				{
					"UPDATE Map_Mode",
					this.GOR.iGameMode,
					" SET ",
					sSelectArmyServices,
					"=",
					sSelectArmyServices,
					"+",
					this.GOR.iSelectArmyNum,
					" where CityID = ",
					this.GOR.iSelectCityID
				}));
			}
			else
			{
				for (int i = 0; i < 5; i++)
				{
					this.ti[i] = 0;
					this.tn[i] = 0;
				}
				this.GOR.ISE.DBCR(string.Concat(new object[]
				{
					"SELECT TID0,TNum0,TID1,TNum1,TID2,TNum2,TID3,TNum3,TID4,TNum4 FROM MapArmy_Mode",
					this.GOR.iGameMode,
					" WHERE ID = ",
					this.GOR.iSelectArmyID
				}));
				this.GOR.ISE.dbReader.Read();
				this.ti[0] = this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("TID0"));
				this.ti[1] = this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("TID1"));
				this.ti[2] = this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("TID2"));
				this.ti[3] = this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("TID3"));
				this.ti[4] = this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("TID4"));
				this.tn[0] = this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("TNum0"));
				this.tn[1] = this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("TNum1"));
				this.tn[2] = this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("TNum2"));
				this.tn[3] = this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("TNum3"));
				this.tn[4] = this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("TNum4"));
				// Scales the cargo when the army's number differs from the cargo total: 300 + 200
				// carried but 250 left gives 0.5, returning 150 and 100; the int cast drops
				// fractions.
				float ratio = 1f;
				int totalTransported = this.tn[0] + this.tn[1] + this.tn[2] + this.tn[3] + this.tn[4];
				if (this.GOR.iSelectArmyNum != totalTransported)
				{
					ratio = (float)this.GOR.iSelectArmyNum / totalTransported;
				}
				for (int i = 0; i < 5; i++)
				{
					if (this.ti[i] != 0)
					{
						this.GOR.ISE.DBCS("SELECT Services FROM Armament where ID = " + this.ti[i]);
						string services = Convert.ToString(this.GOR.ISE.sqlObj);
						this.GOR.ISE.DBCN(string.Concat(new object[]
						{
							"UPDATE Map_Mode",
							this.GOR.iGameMode,
							" SET ",
							services,
							"=",
							services,
							"+",
							(int)(this.tn[i] * ratio),
							" where CityID = ",
							this.GOR.iSelectCityID
						}));
					}
				}
			}
			// After its units join the city, the army row is deleted, for transports and other
			// armies alike.
			this.GOR.ISE.DBCN(" DELETE FROM MapArmy_Mode" + this.GOR.iGameMode + " Where ID =" + this.GOR.iSelectArmyID);
		}
		// Rebuild and edit exit also run when the cap refused the order.
		this.GOR.MAP.ReBuildMap();
		this.GOR.MAP.ActEditQuit();
	}

	public void ArmyAttackCity()
	{
		int rebuildMap = 0;
		this.StarAttackParticle(this.GOR.vSelectCity, this.GOR.goSelectObject.transform.parent.transform);
		// The int overload of Random.Range(0, 4) yields 0 to 3, so the loss is 0–3 tenths of the
		// attacker's number scaled by defender power over attacker power: 1,000 units at powers 50
		// vs 100 lose 0, 50, 100 or 150.
		double attackerLoss = this.GOR.iSelectArmyNum * ((double)this.GOR.iBeSelectArmyPower / this.GOR.iSelectArmyPower) / 10.0 * UnityEngine.Random.Range(0, 4);
		long cityArmyTotal = this.GOR.iCityArmysNum[0] + this.GOR.iCityArmysNum[1] + this.GOR.iCityArmysNum[2] + this.GOR.iCityArmysNum[3] + this.GOR.iCityArmysNum[4];
		// An empty city keeps a loss of 1, which is at least its total of 0, so an undefended city
		// is always captured whatever the roll.
		double defenderLoss = 1.0;
		if (cityArmyTotal != 0L)
		{
			defenderLoss = cityArmyTotal * ((double)this.GOR.iSelectArmyPower / this.GOR.iBeSelectArmyPower) / 10.0 * UnityEngine.Random.Range(0, 4);
		}
		// Finds the attacker's marker: of the four map units, the one matching iSelectArmyMapUnit
		// holds children named by army ID; children already renamed Over are skipped before the
		// integer parse, which would throw on that name.
		for (int i = 0; i < 4; i++)
		{
			if (this.GOR.MAP.iMapUnit[i] == this.GOR.iSelectArmyMapUnit)
			{
				for (int j = 0; j < this.GOR.MAP.go_mapUnit[i].transform.childCount; j++)
				{
					this.goSelectArmy = this.GOR.MAP.go_mapUnit[i].transform.GetChild(j).gameObject;
					if (this.goSelectArmy.name != "Over" && Convert.ToInt32(this.goSelectArmy.name) == this.GOR.iSelectArmyID)
					{
						// Child 0 shows the loss; child 3 shows the service label, the remaining
						// number and the level.
						this.goSelectArmy.transform.GetChild(0).GetComponent<TextMesh>().text = "-" + (long)attackerLoss;
						this.goSelectArmy.transform.GetChild(3).GetComponent<TextMesh>().text = string.Concat(new object[]
						{
							this.GOR.SYS.sGetSer(this.GOR.sSelectArmyServices),
							this.GOR.iSelectArmyNum - (long)attackerLoss,
							"\n",
							this.GOR.g_sArmyLevel[this.GOR.iSelectArmyLv]
						});
						break;
					}
				}
				break;
			}
		}
		this.GOR.textBeSelectArmyLoass.text = "-" + (long)defenderLoss;
		// Cancelling a pending call restarts the two-second window, so an earlier attack's timer
		// cannot clear this attack's labels early.
		if (base.IsInvoking("StopAttackParticle"))
		{
			base.CancelInvoke("StopAttackParticle");
		}
		base.Invoke("StopAttackParticle", 2f);
		// A roll of 0 writes nothing for the attacker; otherwise it is removed, or reduced, set to
		// Action 1, whitened and renamed Over so later searches skip it.
		if (attackerLoss != 0.0)
		{
			if (attackerLoss >= this.GOR.iSelectArmyNum)
			{
				this.GOR.ISE.DBCN(" DELETE FROM MapArmy_Mode" + this.GOR.iGameMode + " Where ID =" + this.GOR.iSelectArmyID);
				this.goSelectArmy.SetActive(false);
			}
			else
			{
				this.GOR.ISE.DBCN(string.Concat(new object[]
				{
					"UPDATE MapArmy_Mode",
					this.GOR.iGameMode,
					" SET Action = 1, Number = Number-",
					(long)attackerLoss,
					" Where ID =",
					this.GOR.iSelectArmyID
				}));
				this.goSelectArmy.transform.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
				this.goSelectArmy.name = "Over";
			}
		}
		// Any hit on the city also rewrites the defending country's Policy and GDP columns.
		if (defenderLoss != 0.0)
		{
			this.GOR.ISE.DBCN(string.Concat(new object[]
			{
				"UPDATE Country_Mode",
				this.GOR.iGameMode,
				" SET Policy=5,LGDP=10,AGDP=10,IGDP=20,BGDP=20  Where CountryID =",
				this.GOR.iSelectCountryID
			}));
			// A loss reaching the five summed stocks captures the city: owner and the player's
			// alliance move over, Capital is cleared and every stock and Recruit reset to 0.
			if (defenderLoss >= (this.GOR.iCityArmysNum[0] + this.GOR.iCityArmysNum[1] + this.GOR.iCityArmysNum[2] + this.GOR.iCityArmysNum[3] + this.GOR.iCityArmysNum[4]))
			{
				this.GOR.ISE.DBCS("SELECT Alliance FROM Country_Mode" + this.GOR.iGameMode + " where CountryID =" + this.GOR.iPlayerCountryID);
				int alliance = Convert.ToInt16(this.GOR.ISE.sqlObj);
				this.GOR.ISE.DBCN(string.Concat(new object[]
				{
					"UPDATE Map_Mode",
					this.GOR.iGameMode,
					" SET Alliance=",
					alliance,
					",Capital=0,CountryID = ",
					this.GOR.iPlayerCountryID,
					",Army = 0,Armor = 0,Fighter = 0,Warship = 0,Submarine=0,Recruit=0 Where CityID = ",
					this.GOR.iSelectCityID
				}));
				this.GOR.text_msg.text = this.GOR.LangSystem.AttackCityWin[this.GOR.iL];
				this.GOR.ui_msg.SetActive(true);
				this.GOR.imageBeSelectCityFlag.sprite = this.GOR.img_allFlag[this.GOR.iPlayerCountryID];
				this.GOR.goColFullScreen.SetActive(true);
				// If the defender now owns no city, its country row and all its armies are
				// deleted.
				this.GOR.ISE.DBCR("SELECT CountryID FROM Map_Mode" + this.GOR.iGameMode + " where  CountryID = " + this.GOR.iSelectCountryID);
				if (!this.GOR.ISE.dbReader.Read())
				{
					this.GOR.ISE.DBCN(" DELETE FROM Country_Mode" + this.GOR.iGameMode + " Where CountryID =" + this.GOR.iSelectCountryID);
					this.GOR.ISE.DBCN(" DELETE FROM MapArmy_Mode" + this.GOR.iGameMode + " Where CountryID =" + this.GOR.iSelectCountryID);
				}
				// The rebuild waits until after ActEditQuit below.
				rebuildMap = 1;
			}
			else
			{
				// Otherwise the loss is spread with fixed divisors, scaled by 100 when Army is
				// under 1,000: a loss of 2,000 against 5,000 Army removes 2,000 Army, 10 Armor, 20
				// Fighter, 2 Warship and 2 Submarine; a loss of 60 against 500 Army removes 60,
				// 30, 60, 6 and 6. Each stock is set to 0 instead of going below it.
				int multiplier = 1;
				if (this.GOR.iCityArmysNum[0] < 1000L)
				{
					multiplier = 100;
				}
				if (defenderLoss >= this.GOR.iCityArmysNum[0])
				{
					this.GOR.ISE.DBCN("UPDATE Map_Mode" + this.GOR.iGameMode + " SET Army = 0 Where  CityID = " + this.GOR.iSelectCityID);
				}
				else
				{
					this.GOR.ISE.DBCN(string.Concat(new object[]
					{
						"UPDATE Map_Mode",
						this.GOR.iGameMode,
						" SET Army = Army-",
						(long)defenderLoss,
						" Where  CityID = ",
						this.GOR.iSelectCityID
					}));
				}
				if (defenderLoss / 200.0 * multiplier >= this.GOR.iCityArmysNum[1])
				{
					this.GOR.ISE.DBCN("UPDATE Map_Mode" + this.GOR.iGameMode + " SET Armor = 0 Where  CityID = " + this.GOR.iSelectCityID);
				}
				else
				{
					this.GOR.ISE.DBCN(string.Concat(new object[]
					{
						"UPDATE Map_Mode",
						this.GOR.iGameMode,
						" SET Armor = Armor-",
						(long)(defenderLoss / 200.0 * multiplier),
						" Where  CityID = ",
						this.GOR.iSelectCityID
					}));
				}
				if (defenderLoss / 100.0 * multiplier >= this.GOR.iCityArmysNum[2])
				{
					this.GOR.ISE.DBCN("UPDATE Map_Mode" + this.GOR.iGameMode + " SET Fighter = 0 Where  CityID = " + this.GOR.iSelectCityID);
				}
				else
				{
					this.GOR.ISE.DBCN(string.Concat(new object[]
					{
						"UPDATE Map_Mode",
						this.GOR.iGameMode,
						" SET Fighter = Fighter-",
						(long)(defenderLoss / 100.0 * multiplier),
						" Where  CityID = ",
						this.GOR.iSelectCityID
					}));
				}
				if (defenderLoss / 1000.0 * multiplier >= this.GOR.iCityArmysNum[3])
				{
					this.GOR.ISE.DBCN("UPDATE Map_Mode" + this.GOR.iGameMode + " SET Warship = 0 Where  CityID = " + this.GOR.iSelectCityID);
				}
				else
				{
					this.GOR.ISE.DBCN(string.Concat(new object[]
					{
						"UPDATE Map_Mode",
						this.GOR.iGameMode,
						" SET Warship = Warship-",
						(long)(defenderLoss / 1000.0 * multiplier),
						" Where  CityID = ",
						this.GOR.iSelectCityID
					}));
				}
				if (defenderLoss / 1000.0 * multiplier >= this.GOR.iCityArmysNum[4])
				{
					this.GOR.ISE.DBCN("UPDATE Map_Mode" + this.GOR.iGameMode + " SET Submarine = 0 Where  CityID = " + this.GOR.iSelectCityID);
				}
				else
				{
					this.GOR.ISE.DBCN(string.Concat(new object[]
					{
						"UPDATE Map_Mode",
						this.GOR.iGameMode,
						" SET Submarine = Submarine-",
						(long)(defenderLoss / 1000.0 * multiplier),
						" Where  CityID = ",
						this.GOR.iSelectCityID
					}));
				}
			}
		}
		this.GOR.MAP.ActEditQuit();
		if (rebuildMap == 1)
		{
			this.GOR.MAP.ReBuildMap();
		}
	}

	public void ArmyAttackArmy()
	{
		this.StarAttackParticle(this.GOR.vBeSelectArmy, this.GOR.goSelectObject.transform.parent.transform);
		double attackerLoss = this.GOR.iSelectArmyNum * ((double)this.GOR.iBeSelectArmyPower / this.GOR.iSelectArmyPower) / 10.0 * UnityEngine.Random.Range(0, 4);
		// Here iCityArmysNum[0] is the defender size used for both the loss and the removal check;
		// a 0 is replaced by 1 in the shared GOR array itself.
		if (this.GOR.iCityArmysNum[0] == 0L)
		{
			this.GOR.iCityArmysNum[0] = 1;
		}
		double defenderLoss = this.GOR.iCityArmysNum[0] * ((double)this.GOR.iSelectArmyPower / this.GOR.iBeSelectArmyPower) / 10.0 * UnityEngine.Random.Range(0, 4);
		for (int i = 0; i < 4; i++)
		{
			if (this.GOR.MAP.iMapUnit[i] == this.GOR.iSelectArmyMapUnit)
			{
				for (int j = 0; j < this.GOR.MAP.go_mapUnit[i].transform.childCount; j++)
				{
					this.goSelectArmy = this.GOR.MAP.go_mapUnit[i].transform.GetChild(j).gameObject;
					if (this.goSelectArmy.name != "Over" && Convert.ToInt32(this.goSelectArmy.name) == this.GOR.iSelectArmyID)
					{
						this.goSelectArmy.transform.GetChild(0).GetComponent<TextMesh>().text = "-" + (long)attackerLoss;
						this.goSelectArmy.transform.GetChild(3).GetComponent<TextMesh>().text = string.Concat(new object[]
						{
							this.GOR.SYS.sGetSer(this.GOR.sSelectArmyServices),
							this.GOR.iSelectArmyNum - (long)attackerLoss,
							"\n",
							this.GOR.g_sArmyLevel[this.GOR.iSelectArmyLv]
						});
						break;
					}
				}
				break;
			}
		}
		// The shown remainder subtracts from iBeSelectArmyNum, while the removal test below
		// compares with iCityArmysNum[0].
		this.GOR.textBeSelectArmyLoass.text = "-" + (long)defenderLoss;
		this.GOR.textBeSelectArmyNum.text = string.Concat(new object[]
		{
			this.GOR.SYS.sGetSer(this.GOR.sBeSelectArmyServices),
			this.GOR.iBeSelectArmyNum - (long)defenderLoss,
			"\n",
			this.GOR.g_sArmyLevel[this.GOR.iBeSelectArmyLv]
		});
		if (base.IsInvoking("StopAttackParticle"))
		{
			base.CancelInvoke("StopAttackParticle");
		}
		base.Invoke("StopAttackParticle", 2f);
		if (attackerLoss != 0.0)
		{
			if (attackerLoss >= this.GOR.iSelectArmyNum)
			{
				this.GOR.ISE.DBCN(" DELETE FROM MapArmy_Mode" + this.GOR.iGameMode + " Where ID =" + this.GOR.iSelectArmyID);
				this.goSelectArmy.SetActive(false);
			}
			else
			{
				this.GOR.ISE.DBCN(string.Concat(new object[]
				{
					"UPDATE MapArmy_Mode",
					this.GOR.iGameMode,
					" SET Action = 1, Number = Number-",
					(long)attackerLoss,
					" Where ID =",
					this.GOR.iSelectArmyID
				}));
				this.goSelectArmy.transform.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
				this.goSelectArmy.name = "Over";
			}
		}
		// A defender whose loss reaches its size loses its row and the clicked target is hidden;
		// otherwise only its Number drops. No map rebuild follows this order.
		if (defenderLoss != 0.0)
		{
			if (defenderLoss >= this.GOR.iCityArmysNum[0])
			{
				this.GOR.ISE.DBCN(" DELETE FROM MapArmy_Mode" + this.GOR.iGameMode + " Where ID =" + this.GOR.iBeSelectArmyID);
				this.GOR.goSelectObject.SetActive(false);
			}
			else
			{
				this.GOR.ISE.DBCN(string.Concat(new object[]
				{
					"UPDATE MapArmy_Mode",
					this.GOR.iGameMode,
					" SET Number = Number-",
					(long)defenderLoss,
					" Where ID =",
					this.GOR.iBeSelectArmyID
				}));
			}
		}
		this.GOR.MAP.ActEditQuit();
	}

	/// <summary>
	/// The search only points goSelectArmy at the marker; the row gets Action 1, and outside map
	/// mode 1 the marker is also whitened and renamed Over like an army that has fought.
	/// </summary>
	public void AmryStandby()
	{
		for (int i = 0; i < 4; i++)
		{
			if (this.GOR.MAP.iMapUnit[i] == this.GOR.iSelectArmyMapUnit)
			{
				for (int j = 0; j < this.GOR.MAP.go_mapUnit[i].transform.childCount; j++)
				{
					this.goSelectArmy = this.GOR.MAP.go_mapUnit[i].transform.GetChild(j).gameObject;
					if (this.goSelectArmy.name != "Over" && Convert.ToInt32(this.goSelectArmy.name) == this.GOR.iSelectArmyID)
					{
						break;
					}
				}
				break;
			}
		}
		this.GOR.ISE.DBCN("UPDATE MapArmy_Mode" + this.GOR.iGameMode + " SET Action = 1 where ID = " + this.GOR.iSelectArmyID);
		if (this.GOR.iMapMode != 1)
		{
			this.goSelectArmy.transform.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
			this.goSelectArmy.name = "Over";
		}
		this.GOR.MAP.ActEditQuit();
	}

	/// <summary>
	/// Puts the explosion halfway between the acting army and the target: army (10,20) and target
	/// (30,40) give (20,30); with iScale 2 and map origin (5,5) that is (40,60) minus (10,10), and
	/// dividing by 100 places it at (0.3, 0.5).
	/// </summary>
	public void StarAttackParticle(Vector3 vSelectObject, Transform vSelectMapUnit)
	{
		float midX = this.GOR.vSelectArmy.x + (vSelectObject.x - this.GOR.vSelectArmy.x) / 2f;
		float midY = this.GOR.vSelectArmy.y + (vSelectObject.y - this.GOR.vSelectArmy.y) / 2f;
		Vector3 mapOrigin = new Vector3(this.GOR.MAP.fMapX * this.GOR.MAP.iScale, this.GOR.MAP.fMapY * this.GOR.MAP.iScale, 0f);
		Vector3 midPoint = new Vector3(midX * this.GOR.MAP.iScale, midY * this.GOR.MAP.iScale, 0f);
		Vector3 offset = midPoint - mapOrigin;
		this.GOR.goPtc_explode_01.transform.position = new Vector3(offset.x / 100f, offset.y / 100f, 0f);
		this.GOR.goPtc_explode_01.SetActive(true);
		this.GOR.audio_explode.Play();
	}

	/// <summary>
	/// Called by name through Invoke two seconds after an attack, so renaming it breaks that call;
	/// it hides the explosion and blanks both loss labels.
	/// </summary>
	public void StopAttackParticle()
	{
		this.GOR.goPtc_explode_01.SetActive(false);
		if (this.GOR.textBeSelectArmyLoass != null)
		{
			this.GOR.textBeSelectArmyLoass.text = null;
		}
		if (this.goSelectArmy != null)
		{
			this.goSelectArmy.transform.GetChild(0).GetComponent<TextMesh>().text = null;
		}
	}
}
