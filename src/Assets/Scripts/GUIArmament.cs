/*
 * Builds an armament screen for the player's country by querying the game database through GOR.ISE
 * and writing the results into Unity UI widgets. IniData fills city totals and five armament
 * slots, and must run first, because the other methods reuse its money, city count and slot
 * widgets. SelectArmamaentData stores the chosen slot in iSID, which the upgrade, buy-list and
 * paging methods use to pick the service columns. Both the upgrade path (SelectArmamaentUPData)
 * and the buy path (ShowArmamentInfo) leave a candidate id in iUPArmamentID and a price in
 * iUPMoney. ArmamentUpgrade turns these into an UPDATE statement that waits for confirmation in
 * GOR.GUIMsgSelect instead of running it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Data;

public class GUIArmament : MonoBehaviour {

	public GOR GOR;	

	public RawImage[] goMenu;
	
	public Image img_activeIMG;
	public Text text_activeTypeName;
	public Text text_activeLevel;
	public Text text_activePrice;
    public Text text_activeInfo;

	public Image img_upgradeIMG;
	public Text text_upgradeTypeName;
	public Text text_upgradeLevel;
	public Text text_upgradePrice;
	public Text text_upgradeInfo;
    /// <summary>
    /// Level of each slot's armament, used as an index into GOR.g_sArmyLevel; SelectArmamaentData
    /// treats zero as an empty slot.
    /// </summary>
    public int[] iLevel;

	public Text[] text_cityData;
    public GameObject[] goArmament;
    public GameObject[] goArmamentNull;
    public Image[] imgArmament;
    public Image[] imgArmamentPType;
    public Image[] imgArmamentFlag;
    public Sprite[] spriteArmamentPType;
    public GameObject[] imgArmamentUPCBTn;
    public GameObject[] imgArmamentUPPBTn;

	public Text[] text_armamentName;
	public Text[] text_armamentModel;
	public Text[] text_armamentLevel;
	public Text[] text_armamentProduction;
	public Slider[] slider_armamentATK;
	public Slider[] slider_armamentDEF;
	/// <summary>
	/// Five slot ids, filled in the order of the AArmamentID, RArmamentID, FArmamentID, NArmamentID
	/// and SArmamentID columns.
	/// </summary>
	public int[] ArmamentID;
	public int iMoney;
	
	public GameObject[] goPanelArmament;
	public int iSelectArmamentID;

	public string[] sArmamentDESC;

	public Text[] text_armamentInfo;
	public Slider[] sliderArmamentInfo;
	public Image[] imgArmamentInfo;

	/// <summary>
	/// Candidate armament for upgrade or purchase; while it is zero ArmamentUpgrade does nothing.
	/// </summary>
	public int iUPArmamentID=0;
	public int iUPMoney;
	public Text[] text_armamentInfoUP;
	public Image[] imgArmamentInfoUP;


	/// <summary>
	/// iPageAll is zero when the alliance list is empty, which PagaChange uses to block paging.
	/// </summary>
	public int iPageAll;
	public int iPageNow;
	/// <summary>
	/// ipca holds the player's alliance id, iaid the armament in the selected slot and iapw that
	/// armament's Power, the threshold for the buy list.
	/// </summary>
	public int ipca;
	public int iaid;
	public int iapw;
	public GameObject pre_armamentListItem;
	public Text text_page;
	/// <summary>
	/// Indexed by pool slot number, not by list position, so it must be at least as long as the
	/// armament item pool.
	/// </summary>
	public int[] iBuyArmamentID;
	public Text[] text_armamentInfoBuy;
	public Slider[] sliderArmamentInfoBuy;
	public Image[] imgArmamentInfoBuy;

	/// <summary>
	/// Set by SelectArmamaentData to the slot index 0 to 4, which then indexes GOR.sServices and
	/// GOR.sSer.
	/// </summary>
	public int iSID;//services id
	public int iSerLevel;
	public string sServices;
	public string sSer;
	public int iCityNum;
	public int iPlayerMoney;

	public void IniData()
	{
		// Ends up as the number of player cities with Recruit=1, and scales both the income and
		// production figures below.
		int k=0;
		long industry=0;
		long agriculture=0;
		long business=0;
		
		// Resets the five labels so that any query whose scalar comes back empty still shows zero.
		for (int i=0;i<5;i++) {
			text_cityData [i].text = "0";
		}
		GOR.ISE.DBCS ("SELECT sum(Industry) FROM Map_Mode" + GOR.iGameMode + " where CountryID="+GOR.iPlayerCountryID);
		// Parsing is skipped when the scalar converts to an empty string, which leaves the local
		// total at zero.
		if (System.Convert.ToString (GOR.ISE.sqlObj) != string.Empty) {
			industry = System.Convert.ToInt64 (GOR.ISE.sqlObj);
			text_cityData [0].text = "" + industry;
		}
		GOR.ISE.DBCS ("SELECT sum(Agriculture) FROM Map_Mode" + GOR.iGameMode + " where CountryID="+GOR.iPlayerCountryID);
		if (System.Convert.ToString (GOR.ISE.sqlObj) != string.Empty) {
			agriculture = System.Convert.ToInt64 (GOR.ISE.sqlObj);
			text_cityData [0].text = "" + industry;
		}
		GOR.ISE.DBCS ("SELECT sum(Business) FROM Map_Mode" + GOR.iGameMode + " where CountryID="+GOR.iPlayerCountryID);
		if (System.Convert.ToString (GOR.ISE.sqlObj) != string.Empty) {
			business = System.Convert.ToInt64 (GOR.ISE.sqlObj);
			text_cityData [1].text = "" + business;
		}
		GOR.ISE.DBCS ("SELECT count(*) FROM Map_Mode" + GOR.iGameMode + " where CountryID="+GOR.iPlayerCountryID);
		if (System.Convert.ToString (GOR.ISE.sqlObj) != string.Empty) {
			iCityNum = System.Convert.ToInt16 (GOR.ISE.sqlObj);
			text_cityData [2].text = "" + iCityNum;
		}
		GOR.ISE.DBCS ("SELECT count(*) FROM Map_Mode" + GOR.iGameMode + " where CountryID="+GOR.iPlayerCountryID+" and Recruit=1");
		if (System.Convert.ToString (GOR.ISE.sqlObj) != string.Empty) {
			k = System.Convert.ToInt16 (GOR.ISE.sqlObj);
			text_cityData [3].text = "" + k;
		}

		// Reads the treasury and four GDP percentage columns; iPlayerMoney feeds the upgrade price
		// in SelectArmamaentUPData.
		GOR.ISE.DBCR ("SELECT Money,LGDP,AGDP,IGDP,BGDP FROM Country_Mode" + GOR.iGameMode + " where CountryID="+GOR.iPlayerCountryID);
		if (GOR.ISE.dbReader.Read ()) {
			iPlayerMoney = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Money"));
			int iGDPL=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("LGDP"));
			int iGDPA=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("AGDP"));
			int iGDPI=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("IGDP"));
			int iGDPB=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("BGDP"));
			
			// Example: shares adding to 30 give dPGDP 0.7; with business 1000, k 2 and iCityNum 4
			// the label reads 1000*20*0.7*2/4 = 7000.
			int iSGDP=iGDPL+iGDPA+iGDPI+iGDPB;
			double dPGDP=(100-iSGDP)*0.01;
			text_cityData [4].text = "" + (int)(business * 20 * dPGDP * k / iCityNum);
		}

		// Money is read again into iMoney, the balance ArmamentUpgrade checks against iUPMoney.
		GOR.ISE.DBCR ("SELECT Money,AArmamentID,RArmamentID,FArmamentID,NArmamentID,SArmamentID FROM Country_Mode" + GOR.iGameMode + " where CountryID="+GOR.iPlayerCountryID);
		if (GOR.ISE.dbReader.Read ()) {
			
			iMoney=GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal("Money"));
			ArmamentID[0]=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("AArmamentID"));
			ArmamentID[1]=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("RArmamentID"));
			ArmamentID[2]=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("FArmamentID"));
			ArmamentID[3]=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("NArmamentID"));
			ArmamentID[4]=GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("SArmamentID"));
			// Slots with id zero are skipped, so their widgets and iLevel entry keep whatever
			// state they already had.
			for(int i=0;i<5;i++){

				if (ArmamentID[i] != 0) {
					// Reusing dbReader here is fine because all five ids were copied out of the
					// outer row before the loop.
					this.GOR.ISE.DBCR("SELECT * FROM Armament where ID = "+ArmamentID[i]);
					if (this.GOR.ISE.dbReader.Read ()) {
						iLevel[i]=this.GOR.ISE.dbReader.GetInt16(this.GOR.ISE.dbReader.GetOrdinal("Level"));
						imgArmament[i].sprite=GOR.img_armament[ArmamentID[i]];
						text_armamentName[i].text=this.GOR.ISE.dbReader["Name"+this.GOR.iL].ToString();
						text_armamentModel[i].text=this.GOR.ISE.dbReader["Model"].ToString();
						text_armamentLevel[i].text=this.GOR.g_sArmyLevel[iLevel[i]];
						sArmamentDESC[i]=this.GOR.ISE.dbReader["Info"+this.GOR.iL].ToString();

						float production=this.GOR.ISE.dbReader.GetFloat(this.GOR.ISE.dbReader.GetOrdinal("Production"));
						// Slot 0 scales with agriculture and the others with industry; example:
						// production 0.5, industry 2000, k 2, iCityNum 4 gives "MP：+500 /
						// Monthly".
						if(i==0){
							text_armamentProduction[i].text="MP：+"+(int)(production*agriculture*k/iCityNum)+" / Monthly";
						}else{
							text_armamentProduction[i].text="MP：+"+(int)(production*industry*k/iCityNum)+" / Monthly";
						}

						slider_armamentATK[i].value=this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("Power"));
						slider_armamentDEF[i].value=this.GOR.ISE.dbReader.GetInt32(this.GOR.ISE.dbReader.GetOrdinal("Defense"));

						int iArmamentCountry=this.GOR.ISE.dbReader.GetInt16(this.GOR.ISE.dbReader.GetOrdinal("ManufacturerID"));
						// Manufacturer 0 or the player's own country shows the first type sprite
						// and the UPC button; any other manufacturer shows its flag and the UPP
						// button.
						if(iArmamentCountry==0 || iArmamentCountry==GOR.iPlayerCountryID){
							imgArmamentPType[i].sprite=spriteArmamentPType[0];
							imgArmamentFlag[i].gameObject.SetActive(false);
							imgArmamentUPCBTn[i].SetActive(true);
							imgArmamentUPPBTn[i].SetActive(false);
						}else{
							imgArmamentPType[i].sprite=spriteArmamentPType[1];
							imgArmamentFlag[i].sprite=GOR.img_allFlag[iArmamentCountry];
							imgArmamentFlag[i].gameObject.SetActive(true);
							imgArmamentUPCBTn[i].SetActive(false);
							imgArmamentUPPBTn[i].SetActive(true);
						}
					}

					// Toggled whenever the id is nonzero, even if no Armament row was found.
					goArmament[i].SetActive(true);
					goArmamentNull[i].SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Clears iUPArmamentID so a candidate from an earlier selection cannot be confirmed, then
	/// copies the slot's widgets into the detail panel without querying again.
	/// </summary>
	public void SelectArmamaentData(int t){
		iUPArmamentID = 0;
		iSID = t;
		if (iLevel [t] == 0) {
			imgArmamentInfo[0].gameObject.SetActive(false);
			imgArmamentInfo[1].gameObject.SetActive(false);
			text_armamentInfo [0].text = "None";
			text_armamentInfo [1].text = "None";
			text_armamentInfo [2].text = string.Empty;
			text_armamentInfo [3].text = string.Empty;
			sliderArmamentInfo [0].value = 0;
			sliderArmamentInfo [1].value = 0;
		}else{
			imgArmamentInfo[0].gameObject.SetActive(true);
			imgArmamentInfo[0].sprite=imgArmament[t].sprite;
			// The slot flag is only active for foreign-made armament, so the detail flag follows
			// it.
			if(imgArmamentFlag[t].gameObject.activeSelf){
				imgArmamentInfo[1].gameObject.SetActive(true);
				imgArmamentInfo[1].sprite=imgArmamentFlag[t].sprite;
			}else{
				imgArmamentInfo[1].gameObject.SetActive(false);
			}

			text_armamentInfo [0].text = text_armamentName[t].text;
			text_armamentInfo [1].text="Model："+text_armamentModel[t].text;
			text_armamentInfo [2].text="Level："+text_armamentLevel[t].text;
			text_armamentInfo [3].text = sArmamentDESC[t];
			sliderArmamentInfo [0].value = slider_armamentATK[t].value;
			sliderArmamentInfo [1].value = slider_armamentDEF[t].value;
		}
	}

	public void SelectArmamaentUPData(){

		int iPower=0,iManufacturerID=0;
		// If the current armament row is missing, iPower and iManufacturerID stay zero, so any
		// positive-power model of this service qualifies.
		this.GOR.ISE.DBCR2 ("SELECT Power,ManufacturerID FROM Armament where ID="+ArmamentID[iSID]);
		if (this.GOR.ISE.dbReader2.Read ()) {
			iPower=this.GOR.ISE.dbReader2.GetInt32(this.GOR.ISE.dbReader2.GetOrdinal("Power"));
			iManufacturerID=this.GOR.ISE.dbReader2.GetInt16(this.GOR.ISE.dbReader2.GetOrdinal("ManufacturerID"));
		}

		// If the player's country makes any stronger model for this service, the search below
		// switches to that manufacturer; otherwise it stays with the current one.
		this.GOR.ISE.DBCR2 ("SELECT Power FROM Armament where ManufacturerID="+GOR.iPlayerCountryID+" and Services='" + GOR.sServices [iSID] +"' and Power>"+iPower +" limit 1");
		if (this.GOR.ISE.dbReader2.Read ()) {
			iManufacturerID=GOR.iPlayerCountryID;
		}

		// Takes one row of the chosen manufacturer and service whose Power is above the current
		// value.
		this.GOR.ISE.DBCR2 ("SELECT ID,Price,Model,Level,Power,Defense,Name" + this.GOR.iL+",Info"+this.GOR.iL +" FROM Armament where  ManufacturerID="+iManufacturerID+" and Services='" + GOR.sServices [iSID] +"' and Power>"+iPower +" limit 1");
		if (this.GOR.ISE.dbReader2.Read ()) {
			iUPArmamentID=this.GOR.ISE.dbReader2.GetInt16(this.GOR.ISE.dbReader2.GetOrdinal("ID"));
			text_armamentInfoUP [5].text = "ATK：" + this.GOR.ISE.dbReader2.GetInt32 (this.GOR.ISE.dbReader2.GetOrdinal ("Power")); 
			text_armamentInfoUP [6].text = "DEF：" + this.GOR.ISE.dbReader2.GetInt32 (this.GOR.ISE.dbReader2.GetOrdinal ("Defense"));
			text_armamentInfoUP [0].text=this.GOR.ISE.dbReader2 ["Model"].ToString ();
			text_armamentInfoUP [1].text = this.GOR.g_sArmyLevel[this.GOR.ISE.dbReader2.GetInt32(this.GOR.ISE.dbReader2.GetOrdinal("Level"))]; 
			text_armamentInfoUP [2].text = this.GOR.ISE.dbReader2 ["Name"+this.GOR.iL].ToString ();
			text_armamentInfoUP [3].text = this.GOR.ISE.dbReader2 ["Info"+this.GOR.iL].ToString ();

			// Only the year of the mode's date is used.
			GOR.ISE.DBCS("SELECT strftime('%Y',Date) as DD FROM System where ModeID ="+GOR.iGameMode);
			int iY=System.Convert.ToInt16(this.GOR.ISE.sqlObj);
			// iY becomes iD capped at 100 and feeds an integer-divided factor; example: year 1940
			// gives iD 26, factor 1+26/10 = 3, and with 4 cities 26*4*10000*3 = 3,120,000 is
			// subtracted.
			int iD=iY-1914;
			if(iD>100){
				iY=100;
			}else{
				iY=iD;
			}

			int iMoneyAll=this.iPlayerMoney-iD*iCityNum*10000*(1+iY/10);
			// Clamped so a deduction larger than the treasury adds nothing to the price.
			if(iMoneyAll<0){
				iMoneyAll=0;
			}

			// Base cost Price*iCityNum*5000 plus 80% of the clamped remainder; example: price 3
			// with 4 cities and remainder 100000 gives 60000 + 80000 = 140000.
			iUPMoney=this.GOR.ISE.dbReader2.GetInt32(this.GOR.ISE.dbReader2.GetOrdinal("Price"))*iCityNum*5000+(int)(iMoneyAll*0.8); 
			text_armamentInfoUP [4].text = "M:" + iUPMoney;
			imgArmamentInfoUP [0].gameObject.SetActive (true);
			imgArmamentInfoUP [0].sprite = GOR.img_armament [iUPArmamentID];
			// Same flag rule as the slot list: home-made or unowned models hide the flag.
			if (iManufacturerID == 0 || iManufacturerID == GOR.iPlayerCountryID) {
				imgArmamentInfoUP [1].gameObject.SetActive (false);
			} else {
				imgArmamentInfoUP [1].sprite = GOR.img_allFlag [iManufacturerID];	
				imgArmamentInfoUP [1].gameObject.SetActive (true);
			}
		} else {
			text_armamentInfoUP [5].text = string.Empty;
			text_armamentInfoUP [6].text = string.Empty;
			text_armamentInfoUP [0].text = string.Empty; 
			text_armamentInfoUP [1].text = string.Empty;
			text_armamentInfoUP [2].text = "None";
			text_armamentInfoUP [3].text = string.Empty;
			text_armamentInfoUP [4].text = "None";
			imgArmamentInfoUP [0].gameObject.SetActive (false);
			imgArmamentInfoUP [1].gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// iMoney comes from IniData, so the check uses the balance as of the last refresh.
	/// </summary>
	public void ArmamentUpgrade(){

		if (iUPArmamentID != 0) {
			GOR.SYS.iMsgColActive = 1;
			if (iMoney < iUPMoney) {
				GOR.text_msg.text = GOR.LangSystem.ArmyBuyNoMoney[GOR.iL];	
				GOR.ui_msg.SetActive (true);
				GOR.goColFullScreen.SetActive (true);
			} else {
				GOR.GUIMsgSelect.e=1;
				// sSer[iSID] is a column-name prefix and must match one of the ArmamentID columns
				// read in IniData; the statement is only stored with e=1 here and runs after the
				// player confirms.
				GOR.GUIMsgSelect.str = "UPDATE Country_Mode"+GOR.iGameMode+" SET "+GOR.sSer [iSID] +"ArmamentID = "+iUPArmamentID+",Money = Money-"+iUPMoney+" Where CountryID =" + GOR.iPlayerCountryID;
				GOR.text_msgSelect.text = GOR.LangSystem.ArmyBuy1[GOR.iL] + iUPMoney + GOR.LangSystem.ArmyBuy2[GOR.iL];
				GOR.ui_msgSelect.SetActive(true);
				// Hides panels 1, 3 and 4 so the confirmation dialog is the only active view.
				goPanelArmament[1].SetActive(false);
				goPanelArmament[3].SetActive(false);
				goPanelArmament[4].SetActive(false);
				GOR.goColFullScreen.SetActive (true);
			}
		}
	}

	public void ShowArmamaentBuy(){
		// When the player has no alliance, no list is built and page values from an earlier call
		// remain.
		iPageNow = 1;
		GOR.ISE.DBCR("SELECT Alliance,"+GOR.sSer [iSID] +"ArmamentID FROM Country_Mode"+GOR.iGameMode+" where CountryID = "+GOR.iPlayerCountryID);
		if (GOR.ISE.dbReader.Read()) {
			ipca= GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal ("Alliance"));
			iaid= GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal (GOR.sSer [iSID] +"ArmamentID"));
			GOR.ISE.DBCS("SELECT Power FROM Armament where ID = "+iaid);
			iapw= System.Convert.ToInt32(GOR.ISE.sqlObj);
		}		
		if (ipca != 0) {
			GOR.ISE.DBCR("SELECT CountryID,"+GOR.sSer [iSID] +"ArmamentID FROM Country_Mode"+GOR.iGameMode+" where Alliance = "+ipca);
			// Writes each ally's current armament Power into its APower column for this service,
			// so the filter below compares fresh values.
			while (GOR.ISE.dbReader.Read()) {
				int iCountryID= GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal ("CountryID"));
				int iArmamentID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal (GOR.sSer [iSID] +"ArmamentID"));
				GOR.ISE.DBCS("SELECT Power FROM Armament where ID = "+iArmamentID);
				GOR.ISE.DBCN("UPDATE Country_Mode"+GOR.iGameMode+" SET "+GOR.sSer [iSID] +"APower = "+System.Convert.ToInt32(GOR.ISE.sqlObj)+" where CountryID = "+iCountryID);
			}
			GOR.ISE.DBCS("SELECT count(*) FROM Country_Mode"+GOR.iGameMode+" where Alliance= "+ipca +" and "+GOR.sSer [iSID] +"APower >"+iapw+"  and CountryID != "+GOR.iPlayerCountryID);
			if (System.Convert.ToString (GOR.ISE.sqlObj) != string.Empty) {
				int iPA= System.Convert.ToInt16(GOR.ISE.sqlObj);
				// Ceiling division by ten: 23 rows give 3 pages, 20 give 2, and 0 give 0.
				iPageAll = iPA / 10 + 1;
				int iNC = iPA % 10;
				if (iNC == 0) {
					iPageAll = iPA / 10;
				}
			}
			// The first page has no offset; rows are ordered by CityNum descending, the same order
			// PagaChange pages through.
			string sqlstr="SELECT * FROM Country_Mode"+GOR.iGameMode+" where Alliance= "+ipca +" and "+GOR.sSer[iSID] +"APower >"+iapw+"  and CountryID != "+GOR.iPlayerCountryID+"  order by CityNum DESC limit 10";
			ReadItemData (sqlstr);
		}

	}

	/// <summary>
	/// Deactivates the panel's existing items, then reuses pooled items for each row, so the
	/// caller's query decides what a page contains.
	/// </summary>
	public void ReadItemData(string sqlstr){
		GOR.SYS.GSetFalseALL(goPanelArmament[2]);
		GOR.ISE.DBCR(sqlstr);
		while (GOR.ISE.dbReader.Read()) {
			
			GOR.POL.iSetPoolType = 0;
			int ib = GOR.POL.iGetPoolNum (GOR.POL.poolArmamentItem, pre_armamentListItem);
			GOR.POL.poolArmamentItem[ib].GetComponent<RectTransform>().SetParent(goPanelArmament[2].GetComponent<RectTransform>());
			// Resets scale and position after reparenting, since SetParent keeps the world
			// transform by default.
			GOR.POL.poolArmamentItem [ib].transform.localScale = new Vector3 (1, 1, 1);
			GOR.POL.poolArmamentItem [ib].transform.localPosition = new Vector3 (0, 0, 0);
			
			int id= GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal ("CountryID"));
			// Child order is fixed: 0 flag, 1 model, 2 level, 3 price, 4 button.
			GOR.POL.poolArmamentItem [ib].transform.GetChild (0).GetComponent<Image> ().sprite = GOR.img_allFlag [id];
			
			int iArmamentID = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal (GOR.sSer [iSID] +"ArmamentID"));
			GOR.ISE.DBCR2("SELECT Level,Model,Price FROM Armament where ID = "+iArmamentID);
			if (GOR.ISE.dbReader2.Read ()) {
				GOR.POL.poolArmamentItem [ib].transform.GetChild (1).GetComponent<Text> ().text = GOR.ISE.dbReader2 ["Model"].ToString ();
				GOR.POL.poolArmamentItem [ib].transform.GetChild (2).GetComponent<Text> ().text = GOR.g_sArmyLevel[GOR.ISE.dbReader2.GetInt32(GOR.ISE.dbReader2.GetOrdinal("Level"))]; 
				// List price uses a 1000 multiplier; example: price 3 with 4 cities shows
				// "M:12000".
				GOR.POL.poolArmamentItem [ib].transform.GetChild (3).GetComponent<Text> ().text = "M:" + GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Price"))*iCityNum*1000;
			}
			
			GOR.POL.poolArmamentItem [ib].transform.GetChild (4).GetComponent<EvenPublicBtn> ().iType = 1;
			// The button carries the pool index, which ShowArmamentInfo uses to look up
			// iBuyArmamentID.
			GOR.POL.poolArmamentItem [ib].transform.GetChild (4).GetComponent<EvenPublicBtn> ().iBtnID = ib;
			iBuyArmamentID [ib] = iArmamentID;
		}
		
		text_page.text=iPageNow+"/"+iPageAll;	
	}
	
	/// <summary>
	/// 1 goes back and 2 goes forward; offset is (iPageNow-1)*10, so page 3 starts at row 20. The
	/// filter is rebuilt from ipca, iapw and iSID, so ShowArmamaentBuy must run first.
	/// </summary>
	public void PagaChange(int ipageType){
		switch (ipageType) {
		case 1:
			if (iPageAll != 0 && iPageNow != 1) {
				iPageNow--;
				string sqlstr="SELECT * FROM Country_Mode"+GOR.iGameMode+" where Alliance= "+ipca +" and "+GOR.sSer[iSID] +"APower >"+iapw+"  and CountryID != "+GOR.iPlayerCountryID+"  order by CityNum DESC limit 10 offset "+((iPageNow-1)*10);
				ReadItemData(sqlstr);
			}
			break;
		case 2:
			if (iPageAll != 0 && iPageNow != iPageAll) {
				iPageNow++;
				string sqlstr="SELECT * FROM Country_Mode"+GOR.iGameMode+" where Alliance= "+ipca +" and "+GOR.sSer[iSID] +"APower >"+iapw+"  and CountryID != "+GOR.iPlayerCountryID+"  order by CityNum DESC limit 10 offset "+((iPageNow-1)*10);
				ReadItemData(sqlstr);
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Sets iUPArmamentID and iUPMoney for the chosen entry so ArmamentUpgrade can confirm the
	/// purchase; if no row is found, the earlier candidate stays.
	/// </summary>
	public void ShowArmamentInfo(int iBtnID){
		GOR.ISE.DBCR2 ("SELECT Price,Model,Level,Power,ManufacturerID,Defense,Name" + this.GOR.iL+",Info"+this.GOR.iL +" FROM Armament where  ID="+iBuyArmamentID[iBtnID]);
		if (GOR.ISE.dbReader2.Read ()) {
			iUPArmamentID=iBuyArmamentID [iBtnID];
			sliderArmamentInfoBuy [0].value = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Power"));
			sliderArmamentInfoBuy [1].value = GOR.ISE.dbReader2.GetInt32 (GOR.ISE.dbReader2.GetOrdinal ("Defense"));
			text_armamentInfoBuy [1].text ="Model："+ GOR.ISE.dbReader2 ["Model"].ToString ();
			text_armamentInfoBuy [2].text ="Level："+ GOR.g_sArmyLevel[GOR.ISE.dbReader2.GetInt32(GOR.ISE.dbReader2.GetOrdinal("Level"))]; 
			text_armamentInfoBuy [0].text = GOR.ISE.dbReader2 ["Name"+this.GOR.iL].ToString ();
			text_armamentInfoBuy [3].text = GOR.ISE.dbReader2 ["Info"+this.GOR.iL].ToString ();
			// Same Price*iCityNum*1000 price as the list, with none of the year-based addition
			// used for upgrades.
			iUPMoney=GOR.ISE.dbReader2.GetInt32(GOR.ISE.dbReader2.GetOrdinal("Price"))*iCityNum*1000;	
			
			int iArmamentCountry = GOR.ISE.dbReader2.GetInt16 (GOR.ISE.dbReader2.GetOrdinal ("ManufacturerID"));
			imgArmamentInfoBuy [0].sprite = GOR.img_armament [iUPArmamentID];
			if (iArmamentCountry == 0 || iArmamentCountry == GOR.iPlayerCountryID) {
				imgArmamentInfoBuy [1].gameObject.SetActive (false);
			} else {
				imgArmamentInfoBuy [1].sprite = GOR.img_allFlag [iArmamentCountry];
				imgArmamentInfoBuy [1].gameObject.SetActive (true);
			}
			goPanelArmament [4].SetActive (true);
		}
	}


}
