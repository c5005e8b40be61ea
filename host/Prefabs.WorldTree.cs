using UnityEngine;

static partial class Prefabs
{
    static partial void AddWorldTree()
    {
        // The main screen: its bottom bar holds the world tree button.
        Extra["Main/UIMain"] = go =>
        {
            GameObject bar = new GameObject("Bottom_Button");
            bar.AddComponent<Bottom_Button>();
            bar.transform.parent = go.transform;
            GameObject button = new GameObject("WorldTreeButton");
            button.AddComponent<WorldTreeMainButton>();
            button.transform.parent = bar.transform;
        };
    }
}
