// Replacement for the RTLService plug-in: turns text into right-to-left display order for a left-to-right renderer.
using System.Text;
using System.Text.RegularExpressions;

namespace RTLService
{
    public static class RTL
    {
        public enum NumberFormat { Arabic, Hindi }

        // Runs of Latin letters/digits and {n} placeholders keep their reading order; everything else is reversed,
        // brackets mirrored. Hindi writes 0-9 as Arabic-Indic digits (placeholders left for FillString).
        public static string GetText(string text, NumberFormat format, bool x, int y)
        {
            if (text == null)
                return string.Empty;
            MatchCollection tokens = Regex.Matches(text, @"\{\d+\}|[A-Za-z0-9]+|.", RegexOptions.Singleline);
            var sb = new StringBuilder(text.Length);
            for (int i = tokens.Count - 1; i >= 0; i--)
            {
                string t = tokens[i].Value;
                if (t.Length > 1 && t[0] == '{')
                    sb.Append(t);
                else if (t.Length == 1 && "()[]{}<>".IndexOf(t[0]) >= 0)
                    sb.Append(")(][}{><"["()[]{}<>".IndexOf(t[0])]);
                else
                    foreach (char c in t)
                        sb.Append(format == NumberFormat.Hindi && c >= '0' && c <= '9' ? (char)('\u0660' + c - '0') : c);
            }
            return sb.ToString();
        }
    }
}
