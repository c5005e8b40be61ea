using System;

public static class Common
{
    public enum ChatMessageType
    {
        ChatMessageType_Normal,
        ChatMessageType_BossComingNotice,
    }

    /// <summary>
    /// The chat window's width, kept for right-to-left layout.
    /// </summary>
    public static int _chatuiwith;

    /// <summary>
    /// Fills {0}, {1}... of the template with the parameters in order.
    /// </summary>
    public static string FillString(string template, string[] paramList)
    {
        if (template == null || paramList == null)
        {
            return template;
        }
        for (int i = 0; i < paramList.Length; i++)
        {
            template = template.Replace("{" + i + "}", paramList[i]);
        }
        return template;
    }

    /// <summary>
    /// A server time, seconds since 1970 as text, in local time.
    /// </summary>
    public static DateTime GetTime(string seconds)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(long.Parse(seconds)).ToLocalTime();
    }

    public static string GetCardHeadPath(string cardId)
    {
        return "Texture/CardHead/" + cardId;
    }

    public static string GetCardHeadPath(string avatar, string sex)
    {
        return "Texture/Head/" + avatar + "_" + sex;
    }

    public static string GetCardImgPath(string cardId)
    {
        return "Texture/CardImg/" + cardId;
    }

    public static string GetRuneImgPath(string runeId)
    {
        return "Texture/Rune/" + runeId;
    }
}
