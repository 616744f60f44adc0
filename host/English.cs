// The English text of each LangSystem message (the scene holds 13 copies, one per language index),
// worded after the field's comment and its use in the scripts.
using System.Collections.Generic;

/// <summary>
/// Every LangSystem field gets its text from here by name: Scenes.Values fills all 13 language
/// slots of a field with the one entry whose key is that field's name, so every language index the
/// game reads shows the same English text.
/// </summary>
public static class English
{
    /// <summary>
    /// Each key must equal a public instance field of LangSystem, or the lookup in Scenes.Values
    /// throws KeyNotFoundException and the Main scene is not built; a key added twice throws in
    /// this initializer. The "\\n" entries hold a backslash and an n, not a line break. Texts
    /// ending in a space are meant to have a value written straight after them.
    /// </summary>
    public static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
    {
        { "MsgGDP1", "Not enough ratio left: only " }, { "MsgGDP2", "% remains." },
        { "PolicyLTitle", "Livelihood policy" }, { "PolicyATitle", "Agriculture policy" }, { "PolicyITitle", "Industry policy" },
        { "PolicyBTitle", "Business policy" }, { "PolicySTitle", "Naval policy" },
        { "PolicyL", "Spending on livelihood raises every city's livelihood each month." },
        { "PolicyA", "Spending on agriculture raises farming and fishing, and army recruits." },
        { "PolicyI", "Spending on industry raises industry and the output of arms." },
        { "PolicyB", "Spending on business raises trade and the taxes it brings." },
        { "PolicyS", "Spending on the navy raises the fleet's strength." },
        { "PolicyLNote", "Livelihood\\n10% keeps it, 20-40% raises it, 0% lowers it" },
        { "PolicyANote", "Agriculture\\n10% keeps it, 20-40% raises it, 0% lowers it" },
        { "PolicyINote", "Industry\\n10% keeps it, 20-40% raises it, 0% lowers it" },
        { "PolicyBNote", "Business\\n10% keeps it, 20-40% raises it, 0% lowers it" },
        { "PolicySNote", "Navy\\n10% keeps it, 20-40% raises it, 0% lowers it" },
        { "ArmyBuyOK", "The armament is bought." }, { "ArmyBuyNoMoney", "Not enough money for this armament." },
        { "ArmyBuy1", "Buy this armament for " }, { "ArmyBuy2", "?" }, { "Popularity", "Popularity" },
        { "Livelihood", "Livelihood: " }, { "Agriculture", "Agriculture: " }, { "Industry", "Industry: " },
        { "Business", "Business: " }, { "Income", "Income: " }, { "CityAlliance", "Alliance" }, { "Number", "Number" },
        { "Production", "Production" }, { "ArmysMoveNo", "No troops chosen to move." },
        { "ArmysMoveNoLand", "Land troops cannot go there." }, { "NavyMoveNoSea", "Ships cannot go there." },
        { "ArmyMNoWay", "Out of range: no way there." }, { "ArmyMToClose", "Too close to a city or an army." },
        { "ArmyMTooFar", "Too far from the target." }, { "Attack", "Attack" }, { "Garrisoned", "Garrison" },
        { "AttackCityWin", "Victory: the city is taken." }, { "Total", "Total" }, { "NoAlliance", "No alliance." },
        { "HaveAlliance", "You are already in an alliance." },
        { "AllianceJoinWarring", "Change your alliance? Wars under way go on." },
        { "AllianceJoinFail", "No alliance credit left: you cannot join." },
        { "AllianceJoinSuccess", "Joined the alliance." }, { "AllianceCooling", "Invite this country? After a refusal it waits five years." },
        { "AllianceQuit", "You left the alliance: one alliance credit lost." }, { "NoMoreAlliance", "No country left to invite." },
        { "AllianceMoneyEd", "In deficit: you cannot leave the alliance." }, { "AIOperation", "deploys its troops" },
        { "CityArmyFull", "The garrison is full." }, { "ColonysResumeSuccess", "The country is restored as your dominion." },
        { "BanAlliance", "A dominion cannot manage alliances." }, { "TakeOver", "taken" }, { "City", "City" },
    };
}
