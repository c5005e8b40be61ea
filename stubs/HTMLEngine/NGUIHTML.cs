// Stands in for the HTMLEngine plug-in (HTML text on NGUI): NGUIHTML lays out the tags a chat line writes
// (<a href>, <u>, <br>) in lines no wider than maxLineWidth; each <a> becomes a child with NGUILinkText.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace HTMLEngine
{
    public static class HtEngine
    {
        public static int DefaultFontSize = 20;
    }
}

public class NGUIHTML : MonoBehaviour
{
    public string html = string.Empty;
    public Color m_FontColor = Color.white;
    public int maxLineWidth = 400;

    // Each <a> gets a child "linkN" that shows its text and carries its href.
    public void Process()
    {
        foreach (NGUILinkText old in GetComponentsInChildren<NGUILinkText>())
            Destroy(old.gameObject);
        MatchCollection links = Regex.Matches(html, "<a href=\"([^\"]*)\">(.*?)</a>");
        for (int i = 0; i < links.Count; i++)
        {
            GameObject go = new GameObject("link" + i);
            go.transform.parent = transform;
            go.AddComponent<NGUILinkText>().linkText = links[i].Groups[1].Value;
            UILabel label = go.AddComponent<UILabel>();
            label.text = Regex.Replace(links[i].Groups[2].Value, "<[^>]*>", string.Empty);
            label.color = m_FontColor;
        }
    }

    // The shown text, one entry a line: <br> breaks, and a line ends before a character that would pass
    // maxLineWidth (half the font size for a Latin character, the full size for a CJK one).
    public List<string> Lines
    {
        get
        {
            int size = HTMLEngine.HtEngine.DefaultFontSize;
            List<string> lines = new List<string>();
            string line = string.Empty;
            float width = 0;
            string[] parts = Regex.Split(html, "(<[^>]*>)");
            for (int i = 0; i < parts.Length; i++)
            {
                if (i % 2 == 1)
                {
                    if (parts[i] == "<br>") { lines.Add(line); line = string.Empty; width = 0; }
                    continue;
                }
                foreach (char c in parts[i])
                {
                    float w = c < 0x2E80 ? size / 2f : size;
                    if (width + w > maxLineWidth && line.Length > 0) { lines.Add(line); line = string.Empty; width = 0; }
                    line += c;
                    width += w;
                }
            }
            lines.Add(line);
            return lines;
        }
    }

    public float Height
    {
        get { return Lines.Count * HTMLEngine.HtEngine.DefaultFontSize; }
    }
}

public class NGUILinkText : MonoBehaviour
{
    public string linkText;

    void OnClick()
    {
        SendMessageUpwards("onLinkClicked", gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
