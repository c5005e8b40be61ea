// Small working replacements of the NGUI plug-in widgets that the game's scripts use: they keep what a widget
// shows (text, colour, sprite, texture, value) and UIGrid lays its children out. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
    public Color color = Color.white;
    public int lineWidth;
    public int maxLineCount;
    public bool ifUserAbLine = true;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public float fillAmount = 1f;

    /// <summary>Snaps the widget to whole pixels.</summary>
    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
    public string value;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Children in a row; 0 puts them all in one row.</summary>
    public int maxPerLine;

    /// <summary>Lays the active children out in rows, left to right and downwards, in their order.</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
            i++;
        }
    }
}
