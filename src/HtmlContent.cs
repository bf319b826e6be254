/*
 * Turns a marked-up string into positioned text pieces for an NGUI label, and also holds several
 * unrelated UI components. HtmlContent's constructor runs the whole pipeline. Colour tags
 * "[rrggbb]…[-]" are swapped for fixed-length placeholder tokens, and the text is cut on newlines,
 * link markup and tokens into TEXT, HREF, COLOR and BR nodes. The tokens are then turned back into
 * the original tags, and the nodes are wrapped to a maximum width, each getting a row index and an
 * x offset. HtmlCommonFunc supplies the static width, tag and split helpers. HtmlSymbolMrg is a
 * lazily created singleton that holds the link delimiters.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Pairs one original colour tag (oldValue) with the placeholder token that replaced it (newValue);
/// stored in a dictionary keyed by that token.
/// </summary>
public class ReplaceStruct
{
    public string oldValue = string.Empty;
    public string newValue = string.Empty;
}



public class HtmlCommonFunc
{
    /// <summary>
    /// START and END label the positions of colour openers and closers in _GetColorText; TOTAL is
    /// only the default of HtmlColorStruct.
    /// </summary>
    public enum ColorType
    {
        START,
        END,
        TOTAL,
    }

    /// <summary>
    /// 获取文字总长度
    /// </summary>
    public static int GetTextTotalWidth(float nowScaleX,string text,UIFont font)
    {
        // Estimates width without measuring glyphs: each character in U+4E00–U+9FFF adds
        // nowScaleX, and every other character adds half of it, truncated per character. For
        // example, with nowScaleX 25, "ab中" gives 12 + 12 + 25 = 49.
        if (string.IsNullOrEmpty(text))
            return 0;

        int result = 0;

        for (int i = 0; i < text.Length; i++)
        {
            if (IsChineseLetter(text, i))
            {
                result += (int)(nowScaleX);
            }
            else
            {
                result += (int)(0.5f * nowScaleX);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns half of nowScaleY, truncated, for any non-empty text, and 0 for null or empty; for
    /// example, 25 gives 12.
    /// </summary>
    public static int GetTextRowHeight(float nowScaleY,string text, UIFont font)
    {
        if (string.IsNullOrEmpty(text))
            return 0;

        return (int)(0.5f * nowScaleY);
    }

    /// <summary>
    /// 按宽度分割文字
    /// </summary>
    public static string SplitStringByWidth(ref string text,int width,UIFont font, float scale, out int index)
    {
        // Cuts at the first character whose width would push the running total past width. text is
        // left holding the fitting prefix, the rest is returned, and index is the cut position.
        // Example: width 30, four characters of width 10 each. The first three bring the total to
        // 30, and the fourth would make 40, so index is 3 and one character is returned. If
        // everything fits, nothing is returned and index equals the length. If the first character
        // alone is too wide, index is 0 and text ends up empty.
        string oldText = string.Copy(text);

        // text is rebuilt below one character at a time as the prefix that fits.
        text = string.Empty;

        string returnText = string.Empty;

        int totalWidth = 0;

        index = oldText.Length;

        for (int i = 0; i < oldText.Length; i++)
        {
            // Width comes from the font's printed size of the single character, scaled by the
            // caller's factor.
            int singleWidth = (int)(font.CalculatePrintedSize(oldText[i].ToString(),true,UIFont.SymbolStyle.Uncolored).x * scale);
            if (totalWidth <= width && totalWidth + singleWidth > width)
            {
                index = i;
                returnText = oldText.Substring(i);
                break;
            }

            totalWidth += singleWidth;
            text += oldText[i];
        }
        return returnText;
    }

    public static bool IsChineseLetter(string input, int index)
    {
        if (string.IsNullOrEmpty(input))
        {
            return false;
        }

        // Punctuation and surrogate halves are rejected before ConvertToUtf32, which would throw
        // on a lone surrogate.
        if (System.Char.IsPunctuation(input, index) || System.Char.IsSurrogate(input, index))
            return false;

        //[/u4e00-/u9fff]是unicode编码中汉字的范围。  
        int chfrom = Convert.ToInt32("4e00", 16);    //范围（0x4e00～0x9fff）转换成int（chfrom～chend）  
        int chend = Convert.ToInt32("9fff", 16);

        int utf32 = System.Char.ConvertToUtf32(input, index);
        if (utf32 >= chfrom && utf32 <= chend)
        {
            return true; //当截取的值介于转换后的编码之间，则返回真  
        }
        return false;  //返回假  
    }

    public static HtmlNode GetBrHtmlNode()
    {
        // A BR node carries only its type; it has no text and zero width.
        HtmlNode node = new HtmlNode();
        node.Type = HtmlNode.NodeType.BR;

        return node;
    }

    /// <summary>
    /// 获取无颜色的文字
    /// </summary>
    public static string GetNohtmlContent(string htmlContent)
    {
        // Each pass of ReplaceColorCode strips the outer layer of matches, so nested tags are
        // peeled off over several passes. For example, "[ff0000]a[00ff00]b[-][-]" becomes
        // "a[00ff00]b[-]" and then "ab". The loop stops once a pass finds nothing; any unpaired
        // tags are left as they are.
        string plainText = htmlContent;

        while (true)
        {
            if (!ReplaceColorCode(ref plainText))
            {
                break;
            }
        }

        return plainText;
    }

    public static MatchCollection CalculateColorCodeCount(string text,string regex)
    {
        // Builds a new Regex on every call and returns all non-overlapping matches, not just a
        // count.
        Regex r = new Regex(regex);
        return r.Matches(text);
    }

    public static bool ReplaceColorCode(ref string content)
    {
        // Matches "[rrggbb]", then any text on the same line, then "[-]". The .*? is lazy, so each
        // match runs from an opener to the nearest closer after it.
        MatchCollection mc = CalculateColorCodeCount(content, "[[][0-9a-fA-F]{6}[]].*?[[]-[]]");

        for (int i = 0; i < mc.Count; i++)
        {
            Match match = mc[i];

            // Drops the 8-character opener "[rrggbb]" and the 3-character closer "[-]", hence the
            // 11. For example, "[ff0000]hi[-]" (length 13) gives Substring(8, 2) = "hi".
            string value = match.Value.Substring(8, match.Value.Length - 11);

            // string.Replace rewrites every identical occurrence of this span, not only the
            // matched one.
            content = content.Replace(match.Value, value);
        }

        // True means something was stripped this pass, which keeps GetNohtmlContent looping.
        return mc.Count == 0 ? false : true;
    }

    public static bool ReplaceColorCode(ref string content, ref Dictionary<string, ReplaceStruct> replaces)
    {
        // Finds one innermost opener/closer pair per call and replaces both tags with placeholder
        // tokens. The original tags are recorded in replaces, keyed by token.
        string oldValue = _GetColorText(content);
        if (!string.IsNullOrEmpty(oldValue))
        {
            // Each call adds two entries, so replaces.Count runs 0, 2, 4…, and the ten-digit
            // suffix keeps every key unique.
            string key = "HTML_$$$$$$$$$$" + replaces.Count.ToString("D10");

            ReplaceStruct startTag = new ReplaceStruct();
            startTag.oldValue = oldValue.Substring(0, 8);
            // "_Start]" and "_Ender]" are both seven characters, so start and end tokens have
            // equal length; _HtmlNodeAnalysis relies on that when it cuts each token with one
            // fixed length.
            startTag.newValue = "[" + key + "_Start]";
            replaces.Add(startTag.newValue, startTag);

            ReplaceStruct endTag = new ReplaceStruct();
            endTag.oldValue = oldValue.Substring(oldValue.Length - 3, 3);
            endTag.newValue = "[" + key + "_Ender]";
            replaces.Add(endTag.newValue, endTag);

            // Rewrites the whole pair span, keeping the inner text. The new tokens contain no
            // six-hex-digit tag and no "[-]", so later calls skip them and reach the enclosing
            // pair next.
            content = content.Replace(oldValue, startTag.newValue + oldValue.Substring(8, oldValue.Length - 11) + endTag.newValue);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Position of one colour tag in the content and whether it opens or closes.
    /// </summary>
    public class HtmlColorStruct
    {
        public int Index;
        public ColorType Type = ColorType.TOTAL;
    }

    private static string _GetColorText(string content)
    {
        // Returns the span of the first opener that is directly followed by a closer once all tags
        // are sorted by position, which is an innermost pair, including its "[-]". Example:
        // "[ff0000]a[00ff00]b[-]c[-]" sorts to START 0, START 9, END 18, END 22, and yields
        // "[00ff00]b[-]". Returns empty when there are fewer than two tags or no adjacent
        // START/END.
        List<HtmlColorStruct> colorAnalysis = new List<HtmlColorStruct>();

        MatchCollection mc_color_start = HtmlCommonFunc.CalculateColorCodeCount(content, "[[][0-9a-fA-F]{6}[]]");
        for (int i = 0; i < mc_color_start.Count; i++)
        {
            HtmlCommonFunc.HtmlColorStruct struct_input = new HtmlCommonFunc.HtmlColorStruct();
            struct_input.Index = mc_color_start[i].Index;
            struct_input.Type = ColorType.START;
            colorAnalysis.Add(struct_input);
        }

        MatchCollection mc_color_end = HtmlCommonFunc.CalculateColorCodeCount(content, "[[]-[]]");
        for (int i = 0; i < mc_color_end.Count; i++)
        {
            HtmlCommonFunc.HtmlColorStruct struct_input = new HtmlCommonFunc.HtmlColorStruct();
            struct_input.Index = mc_color_end[i].Index;
            struct_input.Type = ColorType.END;
            colorAnalysis.Add(struct_input);
        }

        if (colorAnalysis.Count < 2)
        {
            return string.Empty;
        }

        colorAnalysis.Sort(new Comparison<HtmlColorStruct>(Compare));

        int start = 0, end = 0;

        for (int i = 0; ; i++)
        {
            // Stops once fewer than two entries remain from i, meaning no opener is directly
            // followed by a closer.
            if (colorAnalysis.Count < i + 2)
            {
                return string.Empty;
            }

            if (colorAnalysis[i].Type == ColorType.START && colorAnalysis[i + 1].Type == ColorType.END)
            {
                start = colorAnalysis[i].Index;
                end = colorAnalysis[i + 1].Index;
                break;
            }
        }

        // Adding 3 covers the "[-]" closer.
        return content.Substring(start, end + 3 - start);
    }

    private static int Compare(HtmlColorStruct value0, HtmlColorStruct value1)
    {
        // Ascending by position. Ties cannot occur, because an opener and a closer differ in their
        // second character and so cannot start at the same index.
        if (value0.Index < value1.Index)
        {
            return -1;
        }
        if (value0.Index > value1.Index)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// 获取被替换前文字最近的Index
    /// </summary>
    public static int GetSplitIndex(string proPart,string splitStr,int startIndex)
    {
        // Finds where proPart occurs literally in splitStr; the text is escaped so that brackets
        // and other regex characters match as they are. A single occurrence is returned directly.
        // With several, the first at or after startIndex wins; for example, "ab" in "ab ab" from
        // startIndex 2 gives 3. With no usable match, it returns splitStr.Length, so the whole
        // string stays in the first half.
        MatchCollection mc_0 = HtmlCommonFunc.CalculateColorCodeCount(splitStr, Regex.Escape(proPart));
        if (mc_0.Count == 1)
        {
            return mc_0[0].Index;
        }

        for (int i = 0; i < mc_0.Count; i++)
        {
            if (mc_0[i].Index < startIndex)
            {
                continue;
            }

            return mc_0[i].Index;
        }

        return splitStr.Length;
    }

    public static Hashtable Hash(params object[] args)
    {
        // Builds a table from alternating key/value arguments. An odd count logs an error and
        // returns null, and Hashtable.Add throws on a repeated key.
        Hashtable hashtable = new Hashtable(args.Length / 2);

        if (args.Length % 2 != 0)
        {
            Debug.LogError("HTML Error: Hash requires an even number of arguments!");
            return null;
        }
        else
        {
            for (int i = 0; i < args.Length - 1; i += 2)
            {
                hashtable.Add(args[i], args[i + 1]);
            }
        }

        return hashtable;
    }
}             

/// <summary>
/// Registry of delimiter sets per symbol type; the constructor registers HREF, the only type
/// defined.
/// </summary>
public class HtmlSymbolMrg
{
    public enum HtmlSymbolType
    {
        HREF = 0,
    }

    /// <summary>
    /// Start and end delimiters, each held both split into prefix and suffix and joined.
    /// </summary>
    public class HtmlSymbol
    {
        public HtmlSymbolType Type;
        public string SymbolStart = string.Empty;
        public string SymbolStartPrefix = string.Empty;
        public string SymbolStartProfix = string.Empty;
        public string SymbolEnd = string.Empty;
        public string SymbolEndPrefix = string.Empty;
        public string SymbolEndProfix = string.Empty;
    }

    private Dictionary<HtmlSymbolType, HtmlSymbol> htmlSymbolDics = new Dictionary<HtmlSymbolType, HtmlSymbol>();

    private static HtmlSymbolMrg _instance = null;

    /// <summary>
    /// The constructor stores itself in _instance, so the getter returns the object it just built.
    /// Any later direct construction returns early without registering anything, so that object's
    /// GetHtmlSymbol returns null.
    /// </summary>
    public static HtmlSymbolMrg Instance
    {
        get
        {
            if (_instance == null)
            {
                new HtmlSymbolMrg();
            }
            return _instance;
        }
    }

    public HtmlSymbolMrg()
    {
        if (_instance != null)
        {
            return;
        }

        _instance = this;

        // A link therefore reads "<a href='f' pram='p'/>label</a>": start "<a " + "/>", end "</a"
        // + ">".
        _Add(HtmlSymbolType.HREF, "<a ", "/>", "</a", ">");
    }

    private void _Add(HtmlSymbolType type, string startPrefix, string startProfix, string endPrefix, string endProfix)
    {
        HtmlSymbol htmlAnalysiser = new HtmlSymbol();
        htmlAnalysiser.Type = type;
        htmlAnalysiser.SymbolStart = startPrefix + startProfix;
        htmlAnalysiser.SymbolStartPrefix = startPrefix;
        htmlAnalysiser.SymbolStartProfix = startProfix;
        htmlAnalysiser.SymbolEnd = endPrefix + endProfix;
        htmlAnalysiser.SymbolEndPrefix = endPrefix;
        htmlAnalysiser.SymbolEndProfix = endProfix;
        htmlSymbolDics.Add(type, htmlAnalysiser);
    }

    public HtmlSymbol GetHtmlSymbol(HtmlSymbolType type)
    {
        // Returns null for a type that was never registered.
        if (htmlSymbolDics.ContainsKey(type))
        {
            return htmlSymbolDics[type];
        }

        return null;
    }
}


public class HtmlContent
{
    /// <summary>
    /// Analysis runs immediately, so nodes, ShowContent and RowCount are ready once construction
    /// returns.
    /// </summary>
    public HtmlContent(string text, UIFont font, Vector3 defaultScale, int maxWidth)
    {
        _text = text;
        _font = font;
        _defaultScale = defaultScale;
        _maxWidth = maxWidth;

        _HtmlNodeAnalysis();
    }

    #region Members

    /// <summary>
    /// Set only after the full pipeline completes; it stays false for null or empty text.
    /// </summary>
    bool _isAnalysised = false;

    string _text = string.Empty;

    public string ShowContent
    {
        get
        {
            // Joins each node's ShowText, with every BR, original or inserted by wrapping, written
            // as "\n". COLOR nodes contribute their restored tags, so NGUI colour markup survives
            // while link markup does not.
            string show_text = string.Empty;

            if (_isAnalysised)
            {
                for (int i = 0; i < Nodes.Count; i++)
                {
                    if (Nodes[i].Type == HtmlNode.NodeType.BR)
                    {
                        show_text += "\n";
                        continue;
                    }
                    else
                        show_text += Nodes[i].ShowText;
                }
            }
            else
            {
                show_text = "Html is not Analysised !";
            }

            return show_text;
        }
    }

    /// <summary>
    /// Null until analysis runs, and stays null for empty input.
    /// </summary>
    List<HtmlNode> Nodes;

    /// <summary>
    /// Row limit, compared against node widths measured with the font and multiplied by
    /// _defaultScale.x.
    /// </summary>
    private int _maxWidth = 0;


    private UIFont _font;


    /// <summary>
    /// x scales measured widths; wrapping also uses it as the smallest leftover room worth
    /// splitting a node into.
    /// </summary>
    private Vector3 _defaultScale;

    #endregion

    #region Interface

    /// <summary>
    /// 行数
    /// </summary>
    private int rowCount;

    /// <summary>
    /// Counts BR nodes in the final list, so it is the index of the last row; "a\nb" gives 1.
    /// </summary>
    public int RowCount
    {
        get { return rowCount; }
    }


    /// <summary>
    /// 文本节点集
    /// </summary>
    public List<HtmlNode> GetHtmlNodes
    {
        get
        {
            return Nodes;
        }
    }
    #endregion

    #region Html

    private void _HtmlNodeAnalysis()
    {
        if (string.IsNullOrEmpty(_text))
            return;

        // Tokens go in before splitting so that each colour tag becomes one separate COLOR node.
        // _text itself is rewritten here.
        var replaceStruct = _ReplaceColorCode();

        Nodes = _GetHtmlNodes(_text);

        // Restoring comes before wrapping because this step also assigns every node's width.
        Nodes = _RestoreColorCode(Nodes, replaceStruct);

        Nodes = _SplitHtmlNodeByWidth2(Nodes, _maxWidth);

        _isAnalysised = true;
    }

    /// <summary>
    /// 获取Html节点
    /// </summary>
    private List<HtmlNode> _GetHtmlNodes(string text)
    {
        // Cuts on '\n' and places a BR between segments, so "a\n\nb" gives TEXT, BR, BR, TEXT;
        // empty segments add no node.
        string[] nodeTexts = text.Split(new char[] { '\n' });

        List<HtmlNode> nodes = new List<HtmlNode>();

        for (int i = 0; i < nodeTexts.Length; i++)
        {
            if (i != 0)
            {
                nodes.Add(HtmlCommonFunc.GetBrHtmlNode());
            }

            var oldNodeText = nodeTexts[i];

            while (!string.IsNullOrEmpty(oldNodeText))
            {
                HtmlNode node = new HtmlNode();
                // Each call peels one node off the front of oldNodeText. On a false result the
                // text has still been advanced, so that piece is dropped.
                var result = _HtmlNodeAnalysis(HtmlSymbolMrg.Instance.GetHtmlSymbol(HtmlSymbolMrg.HtmlSymbolType.HREF), ref oldNodeText, ref node);
                if (result == true)
                {
                    nodes.Add(node);
                }
            }
        }

        return nodes;
    }

    /// <summary>
    /// 分割只有链接的节点。
    /// </summary>
    /// <param name="symbol">特殊字符解析器</param>
    /// <param name="text">返回需要处理的文本（后半部分）</param>
    /// <param name="node">返回解析后的节点信息（前半部分）</param>
    private bool _HtmlNodeAnalysis(HtmlSymbolMrg.HtmlSymbol symbol, ref string text, ref HtmlNode node)
    {
        // Whichever comes first, a link start or a colour token, decides the case. For example,
        // "hi<a href='f' pram='p'/>go</a>!" yields TEXT "hi", then HREF "go", then TEXT "!" over
        // three calls.
        int index = text.IndexOf(symbol.SymbolStartPrefix);
        int index_color = text.IndexOf("[HTML_$$$$$$$$$$");

        // A colour token comes first, or there is no link at all.
        if (index_color != -1 && (index > index_color || index == -1))
        {
            if (index_color == 0)
            {
                // A token is 33 characters: "[", 15-character prefix, 10 digits, and the
                // seven-character "_Start]" or "_Ender]".
                node.HtmlText = text.Substring(0, 33);
                node.SingleText = string.Empty;
                node.ShowText = node.HtmlText;
                node.Type = HtmlNode.NodeType.COLOR;

                text = text.Substring(index_color + 33);
                return true;
            }

            // Text in front of the token becomes a TEXT node through the shared code below.
            index = index_color;
        }
        else
        {
            if (index == -1)
            {
                node.HtmlText = text;
                node.ShowText = text;
                node.Type = HtmlNode.NodeType.TEXT;
                node.SingleText = node.ShowText;

                text = string.Empty;
                return true;
            }
            else if (index == 0)
            {
                // The link node runs from "<a " through the first "</a>" after it.
                int endIndex = text.IndexOf(symbol.SymbolEnd) + symbol.SymbolEnd.Length;
                bool returnValue = _HtmlNodeAnalysis(symbol, text.Substring(0, endIndex), ref node);

                text = text.Substring(endIndex);

                return returnValue;
            }
        }
        // Plain text up to the next link or token; the remainder starts at that item.
        node.HtmlText = text.Substring(0, index);
        node.ShowText = text.Substring(0, index);
        node.Type = HtmlNode.NodeType.TEXT;
        node.SingleText = node.ShowText;

        text = text.Substring(index);
        return true;
    }

    /// <summary>
    /// 解析链接节点。
    /// </summary>
    /// <param name="symbol">特殊字符解析器</param>
    /// <param name="text">需要解析的链接文本</param>
    /// <param name="node">返回解析后的节点信息</param>
    private bool _HtmlNodeAnalysis(HtmlSymbolMrg.HtmlSymbol symbol, string text, ref HtmlNode node)
    {
        // The label is the text between the first "/>" and "</a". An empty or out-of-order label
        // returns false and leaves the node unset. For example, "<a href='Open'
        // pram='7'/>Shop</a>" gives ShowText "Shop", HtmlFun "Open" and HtmlPram "7".
        int startPro = text.IndexOf(symbol.SymbolStartProfix) + symbol.SymbolStartProfix.Length;

        int end = text.IndexOf(symbol.SymbolEndPrefix);
        if (startPro >= end)
        {
            return false;
        }

        node.HtmlText = text;
        // Only link nodes, and halves split from them, carry IsHtml.
        node.IsHtml = true;
        node.ShowText = text.Substring(startPro, end - startPro);
        node.Type = HtmlNode.NodeType.HREF;
        node.SingleText = node.ShowText;

        int startFun = text.IndexOf(symbol.SymbolStartPrefix) + symbol.SymbolStartPrefix.Length;
        // The attribute text lies between "<a " and "/>".
        string htmlHref = text.Substring(startFun, text.IndexOf(symbol.SymbolStartProfix) - startFun);

        string function = string.Empty;
        string param = string.Empty;

        _GetHtmlPram(htmlHref, out function, out param);

        node.HtmlFun = function;
        node.HtmlPram = param;

        return true;
    }

    //<a href='' pram=''/>
    private void _GetHtmlPram(string htmlHref, out string fun, out string pram)
    {
        // Expects exactly href='…' pram='…'. The function name starts after the 6-character
        // "href='" and ends at "' pram='". The parameter runs from there to the end, less its
        // final quote. For "href='Open' pram='7'" this gives "Open" and "7".
        string href = "href='";
        string param = "' pram='";

        fun = htmlHref.Substring(href.Length, htmlHref.IndexOf(param) - href.Length);

        pram = htmlHref.Substring(htmlHref.IndexOf(param) + param.Length, htmlHref.Length - 1 - htmlHref.IndexOf(param) - param.Length);
    }

    /// <summary>
    /// Walks the nodes with count as cursor and widthTotal as the width used on the current row;
    /// _AddNode is what advances count. The checks use _maxWidth.
    /// </summary>
    private List<HtmlNode> _SplitHtmlNodeByWidth2(List<HtmlNode> nodes, int width)
    {
        int widthTotal = 0;

        List<HtmlNode> returnNodes = new List<HtmlNode>();

        int count = 0;
        rowCount = 0;

        while (count < nodes.Count)
        {
            var node = nodes[count];

            if (node.Type == HtmlNode.NodeType.BR)
            {
                _AddNode(ref returnNodes, ref count, ref rowCount, ref widthTotal, node);
            }
            else if (widthTotal < _maxWidth && widthTotal + node.Width > _maxWidth)//如果超出需要加换行，并将末尾截断
            {
                // At least _defaultScale.x is left, so the node is split into a head that fits and
                // a tail. Example: _maxWidth 100, widthTotal 70, scale 20. The 30 left is at least
                // 20, so the head fills up to 30, a BR follows, and the tail is reconsidered at
                // the start of the next row.
                if ((_maxWidth - widthTotal) >= _defaultScale.x)
                {
                    HtmlNode newNode = new HtmlNode();

                    _SplitHtmlNode(widthTotal, ref node, ref newNode);

                    _AddNode(ref returnNodes, ref count, ref rowCount, ref widthTotal, node);
                    // count-- undoes _AddNode's advance so the cursor stays on this input slot.
                    count--;
                    _AddNode(ref returnNodes, ref count, ref rowCount, ref widthTotal, HtmlCommonFunc.GetBrHtmlNode());
                    count--;
                    // If nothing fitted, the tail is added straight after the BR. Otherwise the
                    // tail replaces this slot and is examined again, so it may be split once more.
                    if (string.IsNullOrEmpty(node.SingleText))
                        _AddNode(ref returnNodes, ref count, ref rowCount, ref widthTotal, newNode);
                    else
                        nodes[count] = newNode;
                }
                else
                {
                    // Too little room to split, so the row is ended first and count stays on the
                    // node.
                    _AddNode(ref returnNodes, ref count, ref rowCount, ref widthTotal, HtmlCommonFunc.GetBrHtmlNode());
                    count--;
                    // Added now only if it fits a whole row or the limit is below the minimum.
                    // Otherwise the next pass meets it at widthTotal 0, where it takes the split
                    // branch.
                    if (node.Width <= _maxWidth || _maxWidth < _defaultScale.x)
                        _AddNode(ref returnNodes, ref count, ref rowCount, ref widthTotal, node);
                }
            }
            else
            {
                // The node fits, or the row has already reached the limit.
                _AddNode(ref returnNodes, ref count, ref rowCount, ref widthTotal, node);
            }
        }

        return returnNodes;
    }

    /// <summary>
    /// 添加节点，并设置该节点的各种属性
    /// </summary>
    private void _AddNode(ref List<HtmlNode> returnNodes,ref int count,ref int rowCount,ref int widthTotal,HtmlNode node)
    {
        // BR nodes reset the row width and bump the row counter. Other nodes are stamped with
        // their x offset and row before widening the row. Both paths advance count, which callers
        // undo with count-- when the node did not come from the input list. The ref rowCount
        // argument is the field, so RowCount is updated here.
        if (node.Type == HtmlNode.NodeType.BR)
        {
            widthTotal = 0;
            rowCount++;
            count++;

            returnNodes.Add(node);
        }
        else
        {
            node.PosX = widthTotal;
            node.RowCount = rowCount;

            returnNodes.Add(node);

            widthTotal += node.Width;
            count++;
        }
    }

    /// <summary>
    /// 切割节点
    /// </summary>
    private bool _SplitHtmlNode(int widthTotal, ref HtmlNode node, ref HtmlNode newNode)
    {
        // Both halves keep the link function, parameter, flag and type, so a wrapped link stays
        // clickable on both rows.
        newNode.HtmlFun = node.HtmlFun;
        newNode.HtmlPram = node.HtmlPram;
        newNode.IsHtml = node.IsHtml;
        newNode.Type = node.Type;

        int index;

        string oldSingle = node.SingleText;

        string oldSingleCopy = oldSingle;

        // The head may use only the space left on the current row.
        string newSingle = HtmlCommonFunc.SplitStringByWidth(ref oldSingle, _maxWidth - widthTotal,_font, _defaultScale.x, out index);

        node.SingleText = oldSingle;
        newNode.SingleText = newSingle;

        // For plain text, HtmlText and ShowText equal SingleText and are cut at the same point.
        if (node.HtmlText == oldSingleCopy)
        {
            node.HtmlText = oldSingle;
            newNode.HtmlText = newSingle;
        }
        else
        {
            //将Html切割
            string oldHtmlText = node.HtmlText;

            // Link markup wraps the label, so the cut is found by searching for the tail text at
            // or after the plain-text cut. For example, "<a href='f' pram='p'/>Shopping</a>" split
            // as "Shop"/"ping" gives a head ending "…/>Shop" and the tail "ping</a>".
            int splitIndex = HtmlCommonFunc.GetSplitIndex(newNode.SingleText, oldHtmlText, index);

            node.HtmlText = oldHtmlText.Substring(0, splitIndex);
            newNode.HtmlText = oldHtmlText.Substring(splitIndex);
        }

        if (node.ShowText == oldSingleCopy)
        {
            node.ShowText = oldSingle;
            newNode.ShowText = newSingle;
        }
        else
        {
            //将显示文字切割
            string oldShowText = node.ShowText;
            int splitIndex = HtmlCommonFunc.GetSplitIndex(newNode.SingleText, oldShowText, index);

            node.ShowText = oldShowText.Substring(0, splitIndex);
            newNode.ShowText = oldShowText.Substring(splitIndex);
        }

        //为节点设置宽度
        node.Width = (int)(_font.CalculatePrintedSize(node.SingleText,true,UIFont.SymbolStyle.Uncolored).x * _defaultScale.x);
        newNode.Width = (int)(_font.CalculatePrintedSize(newNode.SingleText, true, UIFont.SymbolStyle.Uncolored).x * _defaultScale.x);

        return true;
    }

    #endregion

    #region Color

    private Dictionary<string, ReplaceStruct> _ReplaceColorCode()
    {
        // Repeats until no tag pair is left. Inner pairs are replaced first, so an outer pair's
        // content already holds tokens. Returns a map from token to original tag.
        Dictionary<string, ReplaceStruct> replaceDics = new Dictionary<string, ReplaceStruct>();

        while (true)
        {
            if (!HtmlCommonFunc.ReplaceColorCode(ref _text, ref replaceDics))
            {
                break;
            }
        }

        return replaceDics;
    }

    private List<HtmlNode> _RestoreColorCode(List<HtmlNode> nodes, Dictionary<string, ReplaceStruct> replaceKeyValues)
    {
        List<HtmlNode> returnNodes = new List<HtmlNode>();

        for (int i = 0; i < nodes.Count; i++)
        {
            HtmlNode node = nodes[i];

            if (node.Type == HtmlNode.NodeType.COLOR)
            {
                // Replacing a string's whole text with a value just yields that value, so both
                // fields become the original opener or closer.
                node.HtmlText = node.HtmlText.Replace(node.HtmlText, replaceKeyValues[node.HtmlText].oldValue);
                node.ShowText = node.ShowText.Replace(node.ShowText, replaceKeyValues[node.ShowText].oldValue);

                // Colour tags take no horizontal space when wrapping.
                node.Width = 0;
            }
            else
            {
                node.Width = (int)(_font.CalculatePrintedSize(node.SingleText, true, UIFont.SymbolStyle.Uncolored).x * _defaultScale.x);
            }

            returnNodes.Add(node);
        }

        return returnNodes;
    }

    #endregion
}


/// <summary>
/// One positioned piece of the laid-out text.
/// </summary>
public class HtmlNode
{
    public enum NodeType
    {
        HREF = 0,   //链接节点
        BR = 1,     //换行节点
        TEXT = 2,   //文本节点
        /// <summary>
        /// A colour tag with zero width; after restoring, its text is an original opener or closer.
        /// </summary>
        COLOR = 3
    }

    /// <summary>
    /// 是否包含Html
    /// </summary>
    public bool IsHtml = false;

    /// <summary>
    /// 节点显示文字,不包含Html内容
    /// </summary>
    public string ShowText = string.Empty;

    /// <summary>
    /// 节点文字,包含Html内容
    /// </summary>
    public string HtmlText = string.Empty;
    
    /// <summary>
    /// 节点下一个单体文字
    /// </summary>
    public string SingleText = string.Empty;

    /// <summary>
    /// 节点的宽度
    /// </summary>
    public int Width;

    /// <summary>
    /// 节点类型
    /// </summary>
    public NodeType Type;

    /// <summary>
    /// Html函数名
    /// </summary>
    public string HtmlFun = string.Empty;

    /// <summary>
    /// Html参数
    /// </summary>
    public string HtmlPram = string.Empty;

    /// <summary>
    /// 节点在行中横坐标
    /// </summary>
    public float PosX;

    /// <summary>
    /// 行数0,1,2...
    /// </summary>
    public int RowCount;
}   

/// <summary>
/// NGUI button wrapper that sets background, icon, label and state, and forwards clicks and press
/// sounds. Most methods read btnGroup, so it must be assigned first.
/// </summary>
public class SingleButton : MonoBehaviour
{
    public UISprite sprtBackground;
    public UISprite sprtCoverBackground;
    public UISprite sprtIcon;
    public UILabel lblText;
    public NotifyLabelCtrl notifyLabel;

    /// <summary>
    /// Replaced, not extended, by SetClickedEventListener.
    /// </summary>
    UIEventListener.VoidDelegate onClick;

    private ButtonGroup.ButtonStatus _state;

    /// <summary>
    /// Sound id played on press-down through the audio manager.
    /// </summary>
    private string clickSoundName = "0";

    public UIEventListener.VoidDelegate OnClickCallBack
    {
        get
        {
            return onClick;
        }
    }

    public ButtonGroup.ButtonStatus State
    {
        get
        {
            return _state;
        }
    }

    public ButtonGroup btnGroup;

    public void SetButtonColor(string colorSprt)
    {
        // In the new group mode the background sprite is fixed regardless of the requested colour.
        if(btnGroup.isNewButtonGroupMode)
            sprtBackground.spriteName = "YuanAnNiu";
        else
            sprtBackground.spriteName = colorSprt;
    }

    public void SetButtonColor(ButtonGroup.ButtonColor color)
    {
        if (btnGroup.isNewButtonGroupMode)
            sprtBackground.spriteName = "YuanAnNiu";
        else
            sprtBackground.spriteName = btnGroup.buttonColorsSprtName[(int)color];
    }

    public void SetButtonText(string textId)
    {
        string localizedText = GameApp.GetLocalization().GetText("UILocal", textId);

        // A failed lookup returns "no string", and the raw id is then shown instead.
        if (localizedText.Equals("no string"))
            lblText.text = textId;
        else
            lblText.text = localizedText;

        if (btnGroup != null && btnGroup.isAutoAdjustFontSize == true)
            AutoAdjustFontSize();
    }

    public void SetButtonIcon(string sprtIconName)
    {
        sprtIcon.spriteName = sprtIconName;
        sprtIcon.MakePixelPerfect();
    }

    public void SetScale(float scaleFactor)
    {
        // Only the exact values 1.0 and 1.1 are remapped (to 0.91 and 1.0); other factors pass
        // through unchanged. z scale stays 1.
        if (btnGroup.isNewButtonGroupMode)
        {
            if (scaleFactor == 1.0f)
                scaleFactor = 0.91f;
            else if (scaleFactor == 1.1f)
                scaleFactor = 1.0f;
        }

        var v3Scale = Vector3.one;
        v3Scale.x *= scaleFactor;
        v3Scale.y *= scaleFactor;
        transform.localScale = v3Scale;
    }

    public void SetFontSize(float fontSize)
    {
        // Font size is applied as the x/y scale of the label's transform.
        var v3Scale = Vector3.one;
        v3Scale.x = fontSize;
        v3Scale.y = fontSize;
        lblText.transform.localScale = v3Scale;
    }

    /// <summary>
    /// 根据文字来修改文字大小
    /// </summary>
    public void AutoAdjustFontSize()
    {
        // The reference width is the printed width of localized entry "10212". Text wider than
        // that drops to 20, and anything else uses 24.
        float nowBtnWidth = lblText.font.CalculatePrintedSize(GameApp.GetLocalization().GetText("UILocal", "10212"), true, UIFont.SymbolStyle.Uncolored).x;
        float nowTextWidth = lblText.font.CalculatePrintedSize(lblText.text, true, UIFont.SymbolStyle.Uncolored).x;
        if (nowTextWidth > nowBtnWidth)
            SetFontSize(20);
        else
            SetFontSize(24);
    }

    public void SetState(ButtonGroup.ButtonStatus state)
    {
        // Repeating the current state does nothing.
        if (_state == state)
            return;

        switch (state)
        {
            case ButtonGroup.ButtonStatus.eBS_NORMAL:
                NGUITools.SetActive(this.gameObject, true);
                this.collider.enabled = true;
                sprtBackground.atlas = btnGroup.NormalAtlas;
                sprtIcon.atlas = btnGroup.NormalAtlas;
                this.sprtCoverBackground.enabled = false;
                this.GetComponent<UIButton>().enabled = true;
                this.sprtBackground.color = Color.white;
                this.sprtIcon.color = Color.white;
                break;
            case ButtonGroup.ButtonStatus.eBS_DISABLED:
                NGUITools.SetActive(this.gameObject, true);
                // Stays visible but collider and UIButton are off, with a gray icon and the cover
                // sprite shown.
                this.collider.enabled = false;
                sprtIcon.atlas = btnGroup.GrayAtlas;
                this.sprtCoverBackground.enabled = true;
                this.GetComponent<UIButton>().enabled = false;
                this.sprtBackground.color = Color.white;
                this.sprtIcon.color = Color.white;
                break;
            case ButtonGroup.ButtonStatus.eBS_HIDE:
                NGUITools.SetActive(this.gameObject, false);
                this.collider.enabled = false;
                this.sprtCoverBackground.enabled = false;
                this.GetComponent<UIButton>().enabled = true;
                this.sprtBackground.color = Color.white;
                this.sprtIcon.color = Color.white;
                break;
            case ButtonGroup.ButtonStatus.eBS_UNOPEN:
                NGUITools.SetActive(this.gameObject, true);
                // Unlike disabled, the collider stays on, so OnClick still fires while the
                // UIButton visuals are off.
                this.collider.enabled = true;
                sprtBackground.atlas = btnGroup.NormalAtlas;
                sprtIcon.atlas = btnGroup.GrayAtlas;
                this.sprtCoverBackground.enabled = true;
                this.GetComponent<UIButton>().enabled = false;
                this.sprtBackground.color = Color.white;
                this.sprtIcon.color = Color.white;
                break;
        }

        _state = state;
    }

    public void SetColliderDepthOffset(float depthOffset)
    {
        // Moves only the collider's z centre, keeping x and y; without a BoxCollider nothing
        // changes.
        var collider = this.gameObject.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.center = new Vector3(collider.center.x, collider.center.y, depthOffset);
        }
    }

    public void SetClickedSound(string soundId)
    {
        clickSoundName = soundId;
    }

    public void SetClickedEventListener(UIEventListener.VoidDelegate listener)
    {
        // Clearing first means a new listener replaces any earlier one, and passing null removes
        // it.
        onClick = null;
        onClick += listener;
    }

    void OnClick()
    {
        // NGUI sends OnClick after a completed click; the sound is played earlier, in OnPress.
        if (onClick != null)
        {
            onClick(this.gameObject);
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            GameApp.GetAudioManager().PlayUIAudio(clickSoundName, 0f);
        }
    }
}
/// <summary>
/// Every frame, in the editor too, copies alpha onto the UIWidgets found under this object. Widgets
/// added after the list is gathered are not affected.
/// </summary>
[ExecuteInEditMode]
public class UIAlphaAni : MonoBehaviour
{
    UIWidget[] mWidgets;

    public float alpha = 1f;

    void Awake()
    {
        mWidgets = this.gameObject.GetComponentsInChildren<UIWidget>();
    }
    void Update()
    {
        if (mWidgets == null)
        {
            mWidgets = this.gameObject.GetComponentsInChildren<UIWidget>();
        }
        for (int i = 0; i < mWidgets.Length; i++)
        {
            mWidgets[i].alpha = alpha;
        }
    }
}
/// <summary>
/// After a drag ends, or when enabled, springs the parent draggable panel so that a chosen child
/// lands on AnchorPos.
/// </summary>
public class UIAutoAnchorOnChild : MonoBehaviour
{
    public Vector2 AnchorPos;
    public AutoAnchorType autoAnchorType;

    private UIDraggablePanel mDrag;

    [HideInInspector]
    public GameObject mAnchorObject;

    /// <summary>
    /// 锚定的GameObject
    /// </summary>
    public GameObject anchoredObject { get { return mAnchorObject; } }

    /// <summary>
    /// 执行重新锚定
    /// </summary>
    void OnEnable() { Reanchor(); }

    /// <summary>
    /// 每一次拖动结束，都执行
    /// </summary>
    void OnDragFinished() { if (enabled) Reanchor(); }

    /// <summary>
    /// 重新锚定
    /// </summary>
    public void Reanchor()
    {
        // 如果没有滚动条，则先绑定上
        if (mDrag == null)
        {
            // Found once and cached. Without it, the component warns and disables itself.
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

            if (mDrag == null)
            {
                Debug.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
                enabled = false;
                return;
            }
            else
            {
                // Takes over the panel's drag-finished callback so every drag end re-anchors.
                mDrag.onDragFinished = OnDragFinished;
            }
        }

        // 没有面板时，也返回
        if (mDrag.panel == null) return;

        // 计算锚点的世界坐标
        Vector4 clip = mDrag.panel.clipRange;
        Transform panelTrans = mDrag.panel.cachedTransform;

        Vector3 center = panelTrans.localPosition;
        center.x += clip.x;
        center.y += clip.y;
        // AnchorPos replaces x and y, so the anchor is AnchorPos in the panel parent's space, at
        // the panel's own z.
        center.x = AnchorPos.x;
        center.y = AnchorPos.y;
        center = panelTrans.parent.TransformPoint(center);
        // Shifts the probe point against the drag's momentum. Zeroing that momentum then leaves
        // the spring as the only motion.
        Vector3 panelCenter = center - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
        mDrag.currentMomentum = Vector3.zero;

        // 区分何时使用哪种校准方式
        float min = float.MaxValue;
        Transform closest = null;
        Transform trans = transform;

        switch (autoAnchorType)
        {
            // Picks the active child nearest the probe point by squared world distance; on a tie
            // the first is kept.
            case AutoAnchorType.Closest:
                for (int i = 0, imax = trans.childCount; i < imax; ++i)
                {
                    Transform child = trans.GetChild(i);
                    if (!child.gameObject.activeSelf) continue;
                    float sqrDist = Vector3.SqrMagnitude(child.position - panelCenter);

                    if (sqrDist < min)
                    {
                        min = sqrDist;
                        closest = child;
                    }
                }
                break;
            // Picks the child with the highest local y, including inactive ones.
            case AutoAnchorType.Top:
                for (int i = 0, imax = trans.childCount; i < imax; ++i)
                {
                    Transform child = trans.GetChild(i);
                    if (closest != null)
                    {
                        if (closest.localPosition.y < child.localPosition.y)
                        {
                            closest = child;
                        }
                    }
                    else
                    {
                        closest = child;
                    }
                }
                break;
        }

        // 直接校准
        if (closest != null)
        {
            mAnchorObject = closest.gameObject;

            // The offset is taken in panel space and zeroed on axes the drag does not scroll, so
            // the panel only moves along its drag axes.
            Vector3 localPos = panelTrans.InverseTransformPoint(closest.position);
            Vector3 localCenter = panelTrans.InverseTransformPoint(center);
            Vector3 offset = localPos - localCenter;

            if (mDrag.scale.x == 0f) offset.x = 0f;
            if (mDrag.scale.y == 0f) offset.y = 0f;
            if (mDrag.scale.z == 0f) offset.z = 0f;

            SpringPanel.Begin(mDrag.gameObject, panelTrans.localPosition - offset, 8f);
        }
        else mAnchorObject = null;
    }

    /// <summary>
    /// Springs to the given object instead of searching. It relies on mDrag already being set by an
    /// earlier Reanchor, such as the one from OnEnable.
    /// </summary>
    public void OnPress(GameObject selectedGo, float strength = 8f)
    {
        // 目标绝对偏移量计算
        Vector4 clip = mDrag.panel.clipRange;
        Transform panelTrans = mDrag.panel.cachedTransform;

        Vector3 center = panelTrans.localPosition;
        center.x += clip.x;
        center.y += clip.y;
        center.x = AnchorPos.x;
        center.y = AnchorPos.y;
        center = panelTrans.parent.TransformPoint(center);

        // 校准计算
        mAnchorObject = selectedGo.gameObject;
        Vector3 pressPos = panelTrans.InverseTransformPoint(selectedGo.transform.position);
        Vector3 localCenter = panelTrans.InverseTransformPoint(center);
        Vector3 offset = pressPos - localCenter;

        if (mDrag.scale.x == 0f) offset.x = 0f;
        if (mDrag.scale.y == 0f) offset.y = 0f;
        if (mDrag.scale.z == 0f) offset.z = 0f;

        SpringPanel.Begin(mDrag.gameObject, panelTrans.localPosition - offset, strength);
    }
}
