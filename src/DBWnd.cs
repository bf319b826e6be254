/*
 * Reads an XML text resource into UIWndData rows keyed by window name, one for each element child
 * of the root. LoadData fills the dictionary that GetUIWndData hands out; repeated calls add to
 * it, keeping the first row seen for each name.
 */
using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The window table: one row per window, keyed by WndName. UIManager creates each window from it.
/// </summary>
public class DBWnd
{
    private Dictionary<string, UIWndData> m_DicUIWndData = new Dictionary<string, UIWndData>();

    public Dictionary<string, UIWndData> GetUIWndData()
    {
        // The live dictionary, not a copy: changes made by a caller change the table.
        return m_DicUIWndData;
    }

    public void LoadData(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        // A missing resource leaves the table as it was and only logs a warning.
        if (textAsset == null)
        {
            Debug.LogWarning("Load DBWnd DB Failed!");
            return;
        }
        xmlDoc.Load(new StringReader(textAsset.text));

        XmlElement root = xmlDoc.DocumentElement;
        foreach (XmlNode item in root.ChildNodes)
        {
            XmlElement elem = item as XmlElement;
            if (elem == null) continue;

            UIWndData data = new UIWndData();
            data.WndName = CommonFunc.XmlGetValue<string>(elem, "WndName", string.Empty);
            data.PrefabPath = CommonFunc.XmlGetValue<string>(elem, "PrefabPath", null);
            // Flags are "0" or "1": anything but "0", a missing one too, counts as on.
            data.Modal = CommonFunc.XmlGetValue(elem, "Modal", false);
            data.ForceCenter = CommonFunc.XmlGetValue(elem, "ForceCenter", false);
            data.NeedAudio = CommonFunc.XmlGetValue(elem, "NeedAudio", true);
            data.NeedBack = CommonFunc.XmlGetValue(elem, "NeedBack", true);

            // A repeated name keeps only its first row, and so do several rows without WndName,
            // which all share the empty key.
            if (!m_DicUIWndData.ContainsKey(data.WndName))
            {
                m_DicUIWndData.Add(data.WndName, data);
            }
        }

        root = null;
        xmlDoc = null;
    }
}
