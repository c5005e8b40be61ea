/*
 * Registers what the loader adds to the daily activity panel and to its task row beyond the
 * default build. The panel entry gives each of the four chest objects an ActivenessEle with a
 * point threshold. It turns the list object into a one-column grid and replaces the list template
 * with the row prefab loaded separately. It then adds a Number object with three digit sprites.
 */
using UnityEngine;

static partial class Prefabs
{
    static partial void AddActiveness()
    {
        // The daily activity panel: four chests with their points, the task list and the three digit sprites.
        Extra["Activeness/Activeness"] = go =>
        {
            Activeness panel = go.GetComponent<Activeness>();
            GameObject[] chests = { panel._wood, panel._silver, panel._gold, panel._top };
            for (int i = 0; i < chests.Length; i++)
            {
                ActivenessEle ele = chests[i].AddComponent<ActivenessEle>();
                // The thresholds rise by 20 from 40: wood 40, silver 60, gold 80 and top 100 for i
                // = 0 to 3.
                ele.point = 40 + 20 * i;
                // Depth 1 makes the recursion in Fill stop one level sooner than for a root
                // script, which starts at 0.
                Fill(ele, 1);
            }
            UIGrid grid = panel._list.AddComponent<UIGrid>();
            grid.maxPerLine = 1;
            grid.cellHeight = 60f;
            Object.Destroy(panel._listItem);
            // Make loads the row as a prefab of its own, so it gets the four children that the
            // ActivenessItem entry below adds.
            panel._listItem = Make("Activeness/ActivenessItem");
            GameObject number = new GameObject("Number");
            number.transform.parent = go.transform;
            foreach (string digit in new[] { "1", "2", "3" })
            {
                new GameObject(digit).AddComponent<UISprite>().transform.parent = number.transform;
            }
        };
        // One task row of the panel's list.
        Extra["Activeness/ActivenessItem"] = go =>
        {
            new GameObject("name").AddComponent<UILabel>().transform.parent = go.transform;
            new GameObject("number").AddComponent<UILabel>().transform.parent = go.transform;
            new GameObject("backgroud").AddComponent<UISprite>().transform.parent = go.transform;
            new GameObject("point").AddComponent<UILabel>().transform.parent = go.transform;
        };
    }
}
