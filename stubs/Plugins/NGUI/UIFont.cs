// Small replacement of NGUI 2.x's UIFont, written from the game's calls; not NGUI's code. Sizes are plain:
// every character is one unit wide (units of the font size), every line one unit high.
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle { None, Uncolored, Colored }

    [SerializeField] int mSize = 20;
    [SerializeField] int mSpacingY;
    [SerializeField] int mDynamicFontSize = 20;

    public int size { get { return mSize; } }

    public int verticalSpacing { get { return mSpacingY; } }

    public int dynamicFontSize { get { return mDynamicFontSize; } }

    /// <summary>Printed size of text in units of the font size; [rrggbb] and [-] colour tags print nothing when encoding.</summary>
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        return encoding ? PrintedSize(text) : PlainSize(text);
    }

    internal static Vector2 PrintedSize(string text)
    {
        return PlainSize(StripColors(text));
    }

    static Vector2 PlainSize(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        string[] lines = text.Split('\n');
        int width = 0;
        foreach (string line in lines) width = Mathf.Max(width, line.Length);
        return new Vector2(width, lines.Length);
    }

    static string StripColors(string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < text.Length; ++i)
        {
            if (text[i] == '[')
            {
                if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
                if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text.Substring(i + 1, 6))) { i += 7; continue; }
            }
            sb.Append(text[i]);
        }
        return sb.ToString();
    }

    static bool IsHex(string s)
    {
        foreach (char c in s)
            if (!System.Uri.IsHexDigit(c)) return false;
        return true;
    }
}
