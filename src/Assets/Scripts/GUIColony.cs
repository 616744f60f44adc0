/*
 * Lets the player assign an enemy target to one of the countries whose Dominions value is the
 * player's country, using two dropdowns backed by the Country_Mode table of the current game mode.
 * RegionList fills both lists, CountryListSelect turns a chosen caption back into a country ID,
 * and SetEnemyRegion writes that choice with a fixed policy and GDP split. Names come from the
 * CountryN column for language index iL, so lookups match the text shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUIColony : MonoBehaviour
{
	public GOR GOR;
	public Dropdown dropdown_country;
	public Dropdown dropdown_enemyRegion;
	public int iSelectCountryID;
	public int iSelectEnemyID;
	/// <summary>
	/// Reused for each entry; a new instance is made per entry because the option list keeps the
	/// references.
	/// </summary>
	private Dropdown.OptionData op;

	/// <summary>
	/// Both lists start with a blank entry at index 0 and the enemy list adds None next; captions
	/// and both IDs are reset so no earlier choice survives a refresh.
	/// </summary>
	public void RegionList()
	{
		this.dropdown_country.options.Clear();
		this.op = new Dropdown.OptionData();
		this.op.text = string.Empty;
		this.dropdown_country.options.Add(this.op);
		this.dropdown_country.value = 0;
		this.dropdown_country.captionText.text = string.Empty;
		this.dropdown_enemyRegion.options.Clear();
		this.op = new Dropdown.OptionData();
		this.op.text = string.Empty;
		this.dropdown_enemyRegion.options.Add(this.op);
		this.dropdown_enemyRegion.value = 0;
		this.iSelectEnemyID = 0;
		this.dropdown_enemyRegion.captionText.text = string.Empty;
		this.op = new Dropdown.OptionData
		{
			text = "None"
		};
		this.dropdown_enemyRegion.options.Add(this.op);
		this.iSelectCountryID = 0;
		this.GOR.ISE.DBCR(string.Concat(new object[]
		{
			"SELECT CountryID,CountryN",
			this.GOR.iL,
			" FROM Country_Mode",
			this.GOR.iGameMode,
			" where Dominions=",
			this.GOR.iPlayerCountryID,
			"  order by CountryN",
			this.GOR.iL
		}));
		while (this.GOR.ISE.dbReader.Read())
		{
			this.op = new Dropdown.OptionData();
			this.op.text = this.GOR.ISE.dbReader["CountryN" + this.GOR.iL].ToString();
			this.dropdown_country.options.Add(this.op);
		}
		// Countries sharing the player's nonzero alliance are left out of the enemy list; alliance
		// 0 adds no filter, so every other country appears.
		this.GOR.ISE.DBCS(string.Concat(new object[]
		{
			"SELECT Alliance FROM Country_Mode",
			this.GOR.iGameMode,
			" where CountryID=",
			this.GOR.iPlayerCountryID
		}));
		int alliance = Convert.ToInt16(this.GOR.ISE.sqlObj);
		string allianceFilter = string.Empty;
		if (alliance != 0)
		{
			allianceFilter = " and Alliance!=" + alliance;
		}
		this.GOR.ISE.DBCR(string.Concat(new object[]
		{
			"SELECT CountryID,CountryN",
			this.GOR.iL,
			" FROM Country_Mode",
			this.GOR.iGameMode,
			" where CountryID!=",
			this.GOR.iPlayerCountryID,
			allianceFilter,
			" order by CountryN",
			this.GOR.iL
		}));
		while (this.GOR.ISE.dbReader.Read())
		{
			this.op = new Dropdown.OptionData();
			this.op.text = this.GOR.ISE.dbReader["CountryN" + this.GOR.iL].ToString();
			this.dropdown_enemyRegion.options.Add(this.op);
		}
	}

	/// <summary>
	/// x is 0 for the country dropdown and anything else for the enemy dropdown; the caption is
	/// matched against the language name column with single quotes doubled for SQL.
	/// </summary>
	public void CountryListSelect(int x)
	{
		string countryName = string.Empty;
		if (x == 0)
		{
			countryName = this.dropdown_country.captionText.text;
		}
		else
		{
			countryName = this.dropdown_enemyRegion.captionText.text;
		}
		this.GOR.ISE.DBCR("SELECT CountryID FROM  Country_Mode" + this.GOR.iGameMode + " where CountryN" + this.GOR.iL + "= '" + (countryName ?? string.Empty).Replace("'", "''") + "'");
		if (this.GOR.ISE.dbReader.Read())
		{
			int countryId = this.GOR.ISE.dbReader.GetInt16(this.GOR.ISE.dbReader.GetOrdinal("CountryID"));
			if (x == 0)
			{
				// Choosing a country preloads its stored EnemyRegion into the ID and the enemy
				// caption, leaving the caption blank when none is set.
				this.iSelectCountryID = countryId;
				this.GOR.ISE.DBCS("SELECT EnemyRegion FROM Country_Mode" + this.GOR.iGameMode + " where CountryID=" + countryId);
				int enemyRegionId = Convert.ToInt16(this.GOR.ISE.sqlObj);
				this.iSelectEnemyID = enemyRegionId;
				if (enemyRegionId != 0)
				{
					this.GOR.ISE.DBCS(string.Concat(new object[]
					{
						"SELECT CountryN",
						this.GOR.iL,
						" FROM Country_Mode",
						this.GOR.iGameMode,
						" where CountryID=",
						enemyRegionId
					}));
					this.dropdown_enemyRegion.captionText.text = Convert.ToString(this.GOR.ISE.sqlObj);
				}
				else
				{
					this.dropdown_enemyRegion.captionText.text = string.Empty;
				}
			}
			else
			{
				this.iSelectEnemyID = countryId;
			}
		}
		else if (x == 0)
		{
			this.iSelectCountryID = 0;
		}
		else
		{
			this.iSelectEnemyID = 0;
		}
	}

	/// <summary>
	/// Does nothing without a chosen country. With an enemy it sets Policy 5, GDP 10/20/20/10,
	/// clears Enemy1 and Enemy2 and stores EnemyRegion; without one it sets Policy 4, GDP
	/// 10/10/30/10 and EnemyRegion 0; both then show the completion message.
	/// </summary>
	public void SetEnemyRegion()
	{
		if (this.iSelectCountryID != 0)
		{
			if (this.iSelectEnemyID != 0)
			{
				this.GOR.ISE.DBCN(string.Concat(new object[]
				{
					"UPDATE Country_Mode",
					this.GOR.iGameMode,
					" SET Policy=5,LGDP=10,AGDP=20,IGDP=20,BGDP=10,Enemy1=0,Enemy2=0,EnemyRegion = ",
					this.iSelectEnemyID,
					" where CountryID=",
					this.iSelectCountryID
				}));
			}
			else
			{
				this.GOR.ISE.DBCN(string.Concat(new object[]
				{
					"UPDATE Country_Mode",
					this.GOR.iGameMode,
					" SET Policy=4,LGDP=10,AGDP=10,IGDP=30,BGDP=10,EnemyRegion = 0 where CountryID=",
					this.iSelectCountryID
				}));
			}
			this.GOR.SYS.iMsgColActive = 1;
			this.GOR.text_msg.text = "√ Completed";
			this.GOR.ui_msg.SetActive(true);
		}
	}
}
