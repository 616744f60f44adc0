/*
 * Shows and edits the player's four sector ratios, stored as LGDP, AGDP, IGDP and BGDP in
 * Country_Mode<gameMode>. IniCount reads them with Popular and displays them. It sets
 * iPlayerRRatio to 100 minus their sum, which drives its income estimate and GUIMilCommand's
 * income label. MenuSwitch picks one sector, shows its text and top five cities, and ticks the
 * toggle for its ratio. It copies that ratio from fields IniCount fills, so IniCount must run
 * first. GDPToggleSelect writes a new ratio for the sector and calls IniCount to refresh.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUIPolicy : MonoBehaviour
{
    public GOR GOR;

    public RawImage[] imgMenu;
    public RawImage imgInsert;
    public Texture[] imgInsertGroup;

    public Toggle[] toggle_playerRatio;
    public Text
    text_playerPopular, text_playerLRatio, text_playerARatio, text_playerIRatio, text_playerBRatio,
    text_playerLivelihoodAdd, text_playerAgricultureAdd, text_playerIndustryAdd, text_playerBusinessAdd, text_playerRemainRatio,
    text_playerNotReCity, text_playerTotalIncome, text_playerIncome,
    text_policyTitle, text_policy;

    public Slider slider_popular;
    public Slider[] slider_topCity;
    public Text[] text_topCity;

    public int iSerRatio;
    public string sSer, sType;
    /// <summary>
    /// iPlayerRatio is the ratio of the sector chosen in MenuSwitch. iPlayerRRatio is the
    /// unassigned share: ratios 20, 10, 30 and 10 leave 30.
    /// </summary>
    public int iPlayerRatio, iPlayerPRatio, iPlayerARatio, iPlayerIRatio, iPlayerBRatio, iPlayerRRatio;

    public void IniCount()
    {
        //取得民心
        int iCountPRatio = 0;
        GOR.ISE.DBCR("SELECT LGDP,AGDP,IGDP,BGDP,Popular FROM Country_Mode" + GOR.iGameMode + " where CountryID=" + GOR.iPlayerCountryID);
        // If no country row matches, iCountPRatio stays 0, so iPlayerRRatio becomes 100.
        while (GOR.ISE.dbReader.Read())
        {
            float fPopular = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("Popular"));
            text_playerPopular.text = fPopular + "%";
            // The slider runs 0 to 1, so Popular 75 becomes 0.75.
            slider_popular.value = fPopular / 100f;

            iPlayerPRatio = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("LGDP"));
            iPlayerARatio = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("AGDP"));
            iPlayerIRatio = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("IGDP"));
            iPlayerBRatio = GOR.ISE.dbReader.GetInt16(GOR.ISE.dbReader.GetOrdinal("BGDP"));

            text_playerLRatio.text = iPlayerPRatio + "%";
            text_playerARatio.text = iPlayerARatio + "%";
            text_playerIRatio.text = iPlayerIRatio + "%";
            text_playerBRatio.text = iPlayerBRatio + "%";

            text_playerLivelihoodAdd.text = RatioConvertToAdd(iPlayerPRatio);
            text_playerAgricultureAdd.text = RatioConvertToAdd(iPlayerARatio);
            text_playerIndustryAdd.text = RatioConvertToAdd(iPlayerIRatio);
            text_playerBusinessAdd.text = RatioConvertToAdd(iPlayerBRatio);

            iCountPRatio = iPlayerPRatio + iPlayerARatio + iPlayerIRatio + iPlayerBRatio;
            // Subtraction binds before string concatenation, so 20+10+30+10 shows "30%".
            text_playerRemainRatio.text = 100 - iCountPRatio + "%";
        }

        //計算不集中都市數，稅收
        GOR.ISE.DBCS("SELECT count(*) FROM Map_Mode" + GOR.iGameMode + " where Recruit=0 and CountryID=" + GOR.iPlayerCountryID);
        string sNPCity = System.Convert.ToString(GOR.ISE.sqlObj);
        // An empty count result is shown as 0.
        if (sNPCity != string.Empty)
        {
            text_playerNotReCity.text = sNPCity;
        }
        else
        {
            text_playerNotReCity.text = "0";
        }
        int iCityBusiness = 0;
        GOR.ISE.DBCS("SELECT sum(Business) FROM Map_Mode" + GOR.iGameMode + " where Recruit=0 and CountryID=" + GOR.iPlayerCountryID);
        sNPCity = System.Convert.ToString(GOR.ISE.sqlObj);
        if (sNPCity != string.Empty)
        {
            iCityBusiness = System.Convert.ToInt32(sNPCity);
        }
        double dTax = 0;
        iPlayerRRatio = 100 - iCountPRatio;
        // The Business sum of Recruit=0 cities times 20 is the total. The unassigned ratio as a
        // fraction scales it into income: Business 50 and ratio 20 give +1000 and +200. The
        // product is a double, so fractions can appear.
        dTax = iPlayerRRatio * 0.01;

        text_playerTotalIncome.text = "+" + (iCityBusiness * 20);
        text_playerIncome.text = "+" + (iCityBusiness * 20 * dTax);
    }

    /// <summary>
    /// s is the sector index 0 to 3. It also indexes imgInsertGroup and imgMenu and becomes
    /// GUIMsgSelect.iBuyServices. sSer names the Country_Mode ratio column, and sType names the
    /// Map_Mode column ranked for top cities.
    /// </summary>
    public void MenuSwitch(int s)
    {
        imgInsert.texture = imgInsertGroup[s];
        GOR.GUIMsgSelect.iBuyServices = s;
        switch (s)
        {
            case 0:
                sSer = "LGDP";
                sType = "Livelihood";
                iPlayerRatio = iPlayerPRatio;
                text_policyTitle.text = GOR.LangSystem.PolicyLNote[GOR.iL];
                text_policy.text = GOR.LangSystem.PolicyL[GOR.iL];
                break;
            case 1:
                sSer = "AGDP";
                sType = "Agriculture";
                iPlayerRatio = iPlayerARatio;
                text_policyTitle.text = GOR.LangSystem.PolicyANote[GOR.iL];
                text_policy.text = GOR.LangSystem.PolicyA[GOR.iL];
                break;
            case 2:
                sSer = "IGDP";
                sType = "Industry";
                iPlayerRatio = iPlayerIRatio;
                text_policyTitle.text = GOR.LangSystem.PolicyINote[GOR.iL];
                text_policy.text = GOR.LangSystem.PolicyI[GOR.iL];
                break;
            case 3:
                sSer = "BGDP";
                sType = "Business";
                iPlayerRatio = iPlayerBRatio;
                text_policyTitle.text = GOR.LangSystem.PolicyBNote[GOR.iL];
                text_policy.text = GOR.LangSystem.PolicyB[GOR.iL];
                break;
        }
        // Turns literal backslash-n sequences in the localized text into real line breaks.
        text_policyTitle.text = text_policyTitle.text.Replace("\\n", "\n");
        text_policy.text = text_policy.text.Replace("\\n", "\n");

        for (int s2 = 0; s2 < 4; s2++)
        {
            imgMenu[s2].color = new Color(0, 0, 0, 0.41f);
        }
        // All four tabs are dimmed first, then the chosen one is highlighted.
        imgMenu[s].color = new Color(0, 51f / 255f, 153f / 255f, 255f / 255f);

        //GDP
        GOR.ISE.DBCS("SELECT " + sSer + " FROM Country_Mode" + GOR.iGameMode + " where CountryID =" + GOR.iPlayerCountryID);
        iSerRatio = System.Convert.ToInt16(GOR.ISE.sqlObj);


        // Clearing all five slots leaves unused ones blank when the country has fewer than five
        // cities.
        for (int iC = 0; iC < 5; iC++)
        {
            text_topCity[iC].text = " ";
            slider_topCity[iC].value = 0;
        }

        if (sType == "Science")
        {
            for (int iC = 0; iC < 5; iC++)
            {
                text_topCity[iC].text = " ";
                slider_topCity[iC].value = 0;
            }
        }
        else
        {
            //top city
            GOR.ISE.DBCR("SELECT CityName" + GOR.iL + "," + sType + " FROM Map_Mode" + GOR.iGameMode + " where CountryID =" + GOR.iPlayerCountryID + " order by " + sType + " DESC limit 5");
            int iC = 0;
            while (GOR.ISE.dbReader.Read())
            {
                float fCityValue = GOR.ISE.dbReader.GetInt32(GOR.ISE.dbReader.GetOrdinal(sType));
                text_topCity[iC].text = GOR.ISE.dbReader["CityName" + GOR.iL].ToString() + " : " + fCityValue;
                // City values are scaled by 1/1000 for the slider, so 450 becomes 0.45.
                slider_topCity[iC].value = fCityValue / 1000f;
                iC++;
            }
        }
        // The stored ratio picks the toggle, e.g. 30 ticks toggle 3, so ratios must be multiples
        // of 10 within the toggle array.
        toggle_playerRatio[iSerRatio / 10].isOn = true;
    }

    /// <summary>
    /// Acts only when toggle i is on and differs from the current ratio. The new ratio is i * 10,
    /// and the increase must not exceed the unassigned share. With current 10 and unassigned 20,
    /// toggle 4 asks for +30 and is refused, while toggle 3 asks for +20 and is written. Lowering a
    /// ratio gives a negative change and always passes.
    /// </summary>
    public void GDPToggleSelect(int i)
    {
        if (toggle_playerRatio[i].isOn && i * 10 != iPlayerRatio)
        {
            int iNewRatio = i * 10;
            int iAddRatio = 0;

            switch (i)
            {
                case 0:
                    iAddRatio = iNewRatio - iPlayerRatio;
                    break;
                case 1:
                    iAddRatio = iNewRatio - iPlayerRatio;
                    break;
                case 2:
                    iAddRatio = iNewRatio - iPlayerRatio;
                    break;
                case 3:
                    iAddRatio = iNewRatio - iPlayerRatio;
                    break;
                case 4:
                    iAddRatio = iNewRatio - iPlayerRatio;
                    break;
                default:
                    break;
            }

            if (iAddRatio > iPlayerRRatio)
            {
                GOR.text_msg.text = GOR.LangSystem.MsgGDP1[GOR.iL] + iPlayerRRatio + GOR.LangSystem.MsgGDP2[GOR.iL];
                GOR.SYS.iMsgColActive = 1;
                GOR.ui_msg.SetActive(true);
                GOR.goColFullScreen.SetActive(true);
                // Restoring the old toggle can re-enter this method with i * 10 equal to
                // iPlayerRatio, which the first check turns into a no-op.
                toggle_playerRatio[iPlayerRatio / 10].isOn = true;
            }
            else
            {
                GOR.ISE.DBCN("UPDATE Country_Mode" + GOR.iGameMode + " SET " + sSer + "=" + iNewRatio + " where CountryID = " + GOR.iPlayerCountryID);
                // IniCount does not update iPlayerRatio, so setting it here keeps the next
                // toggle's change relative to the stored value.
                iPlayerRatio = iNewRatio;
            }
            IniCount();
        }
    }

    /// <summary>
    /// Turns a ratio of 0, 10, 20, 30 or 40 into ratio / 10 - 1, shown as "-1" to "+3". Any other
    /// value gives an empty string.
    /// </summary>
    public string RatioConvertToAdd(int iRatio)
    {
        string sAdd = string.Empty;
        switch (iRatio)
        {
            case 0:
                sAdd = "-1";
                break;
            case 10:
                sAdd = "+0";
                break;
            case 20:
                sAdd = "+1";
                break;
            case 30:
                sAdd = "+2";
                break;
            case 40:
                sAdd = "+3";
                break;
            default:
                break;
        }
        return sAdd;
    }

}
