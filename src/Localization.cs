using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the current language, one file per group under DB/Localization/ (UILocal,
/// TipsLocal, CardNameLocal ...), each row an element with id and text attributes like
/// UILocal_Loading. A file is read the first time one of its texts is asked for.
/// </summary>
public class Localization
{
    public string currentLanguage = "Chinese";

    /// <summary>
    /// The font every window label is given.
    /// </summary>
    public UIFont ReferenceFont;

    private Dictionary<string, Dictionary<string, string>> m_DicLocalFile = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Runs after DBPlayerBasic has loaded the fonts; the label font is the one UIFontSelect
    /// defaults to.
    /// </summary>
    public void Init()
    {
        DBPlayerBasic.DBFont.TryGetValue("CAI978Font", out ReferenceFont);
    }

    public string GetText(string fileName, int id)
    {
        return GetText(fileName, id.ToString());
    }

    /// <summary>
    /// An unknown id or file gives "no string", which the windows check for to show the id itself
    /// as the text.
    /// </summary>
    public string GetText(string fileName, string id)
    {
        string text = null;
        if (GetLocalFile(fileName).TryGetValue(id, out text))
        {
            return text;
        }
        return "no string";
    }

    /// <summary>
    /// The number of texts in the file.
    /// </summary>
    public int GetNum(string fileName)
    {
        return GetLocalFile(fileName).Count;
    }

    private Dictionary<string, string> GetLocalFile(string fileName)
    {
        Dictionary<string, string> dicText = null;
        if (m_DicLocalFile.TryGetValue(fileName, out dicText))
        {
            return dicText;
        }

        // Kept even when the file is missing, so it is not asked for again.
        dicText = new Dictionary<string, string>();
        m_DicLocalFile.Add(fileName, dicText);

        TextAsset textAsset = GameApp.GetResourceManager().GetResource("DB/Localization/" + currentLanguage + "/" + fileName) as TextAsset;
        if (textAsset == null)
        {
            Debug.LogWarning("Load Localization " + fileName + " Failed!");
            return dicText;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(new StringReader(textAsset.text));

        foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
        {
            XmlElement elem = node as XmlElement;
            if (elem == null)
                continue;

            string id = CommonFunc.XmlGetValue(elem, "id", string.Empty);
            if (!dicText.ContainsKey(id))
            {
                dicText.Add(id, CommonFunc.XmlGetValue(elem, "text", string.Empty));
            }
        }

        return dicText;
    }
}
