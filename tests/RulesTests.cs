/*
 * Checks rules that several game parts must share: the GDP step that a policy ratio gives in the
 * monthly turn and in the war AI must match the label on the policy panel, and each unit service
 * must give a one-letter code and a radar range.
 */
using UnityEngine;
using Xunit;

// The rules the month's economy, the policy panel and the map icons rest on.
public class RulesTests
{
    [Fact]
    public void GdpStepsAgreeBetweenTheTurnTheAiAndThePolicyPanel()
    {
        GOR gor = Game.NewGame("Dovland");
        int[] ratios = { 0, 10, 20, 30, 40 };
        string[] shown = { "-1", "+0", "+1", "+2", "+3" };
        for (int i = 0; i < ratios.Length; i++)
        {
            // Each 10 of ratio adds one step, starting from -1 at ratio 0, so ratio 30 at i=3
            // gives 2 and the label "+2". The ratio 50 is outside the table, so it gives 0 and an
            // empty label.
            Assert.Equal(i - 1, gor.AIOperation.GDPadd(ratios[i]));
            Assert.Equal(i - 1, gor.AI_War.GDPadd(ratios[i]));
            Assert.Equal(shown[i], gor.GUIPolicy.RatioConvertToAdd(ratios[i]));
        }
        Assert.Equal(0, gor.AIOperation.GDPadd(50));
        Assert.Equal(string.Empty, gor.GUIPolicy.RatioConvertToAdd(50));
    }

    [Fact]
    public void ServiceLettersAndRangesFollowTheService()
    {
        GOR gor = Game.NewGame("Dovland");
        string[] services = { "Army", "Armor", "Fighter", "Warship", "Submarine", "Transport", "Other" };
        string[] letters = { "A", "R", "F", "N", "S", "T", "" };
        float[] ranges = { 1.02f, 1.02f, 3.06f, 2.04f, 2.04f, 3.06f, 2.04f };
        for (int i = 0; i < services.Length; i++)
        {
            Assert.Equal(letters[i], gor.SYS.sGetSer(services[i]));
            // IniRangeRader writes its result into g_fRadeRange instead of returning it, so it
            // must run before the field is read.
            gor.SYS.IniRangeRader(services[i]);
            Assert.Equal(ranges[i], gor.g_fRadeRange, 3);
        }
    }
}
