/*
 * Registers, for the two battle result boxes, the regrouping of their labels under named group
 * objects, which groups start active, and the win and lose background textures. The newer box also
 * has a thief boss group and sets string ids on two of its labels.
 */
using UnityEngine;

static partial class Prefabs
{
    static partial void AddBattle()
    {
        // Moves the named children of go under its child group; groups that are off in the prefab start inactive.
        System.Action<GameObject, string, bool, string[]> group = (go, name, on, children) =>
        {
            // Find looks one level under go, so each group and each named child must already be a
            // direct child, as the default Fill makes them from the script's fields.
            GameObject g = Find(go, name);
            foreach (string c in children) Find(go, c).transform.parent = g.transform;
            // Activeness is set after the reparenting, so the moved labels follow their group. In
            // both boxes, QitaGroup and WorldTreeGroup start on and RongyuGroup and RankGroup
            // start off.
            g.SetActive(on);
        };
        Extra["CommonWindows/Battle_NewResult_MsgBox"] = go =>
        {
            group(go, "QitaGroup", true, new[] { "m_pobjLabelCoins", "m_pobjLabelExp" });
            group(go, "RongyuGroup", false, new[] { "m_pobjLabelRongyu" });
            group(go, "RankGroup", false, new[] { "m_pobjLabelCoins2", "m_pobjLabelExp2", "m_pobjLabelRongyu2" });
            group(go, "WorldTreeGroup", true, new[] { "m_Label_Score", "m_Sprite_Combo", "m_Label_Combo" });
            group(go, "ThiefBossGroup", true, new[] { "m_Label_Gold", "m_Label_Point", "m_Label_Reduce" });
            Battle_NewResult_MsgBox box = go.GetComponent<Battle_NewResult_MsgBox>();
            // Assigning stringID hands these labels the ids of their localised texts.
            box.m_Label_Point.stringID = "thiefBossPoint";
            box.m_Label_Reduce.stringID = "thiefBossReduce";
            box.winbg = (Texture)Resources.Load("Texture/Battle/WinBG");
            box.lostbg = (Texture)Resources.Load("Texture/Battle/LoseBG");
        };
        Extra["CommonWindows/Battle_Result_MsgBox"] = go =>
        {
            group(go, "QitaGroup", true, new[] { "m_pobjLabelCoins", "m_pobjLabelExp" });
            group(go, "RongyuGroup", false, new[] { "m_pobjLabelRongyu" });
            group(go, "RankGroup", false, new[] { "m_pobjLabelCoins2", "m_pobjLabelExp2", "m_pobjLabelRongyu2" });
            // The older box's world tree group also holds the score and combo sprites and the X
            // labels, and this box has no thief boss group.
            group(go, "WorldTreeGroup", true, new[] { "m_Sprite_Score", "m_Label_ScoreX", "m_Label_Score", "m_Sprite_Combo", "m_Label_ComboX", "m_Label_Combo" });
            Battle_Result_MsgBox box = go.GetComponent<Battle_Result_MsgBox>();
            box.winbg = (Texture)Resources.Load("Texture/Battle/WinBG");
            box.lostbg = (Texture)Resources.Load("Texture/Battle/LoseBG");
        };
    }
}
