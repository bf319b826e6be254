/*
 * Renders tagged text under a parent. The parent's children are removed, and a fresh root holds
 * one label showing HtmlContent's display text. Each non-text node gets a copy of a link-line
 * template with an underline sprite and a box collider sized to that node. Each copy stores
 * "function|parameter" in a UIBindData, and its click handler splits that string and hands both
 * parts to HtmlCallback.OnHtml.
 */
using UnityEngine;

public class HtmlComponent {
    /// <summary>
    /// Template for link lines, kept in a static field, so each CreateHtml call replaces the one
    /// used before.
    /// </summary>
    private static GameObject _HtmlLinkLineObj;

    private static string HtmlNodeName = "HtmlNodeName";

    public static HtmlContent CreateHtml(GameObject parent,GameObject htmlLinkLineObj, string text, int lineMaxWidth, Vector3 scale,UIFont font)
    {
        if (parent == null)
            return null;

        // Old content is cleared before the empty-text check, so null or empty text leaves the
        // parent empty and returns null.
        _ClearChildrens(parent);

        if (string.IsNullOrEmpty(text))
            return null;
        _HtmlLinkLineObj = htmlLinkLineObj;

        GameObject htmlObj = _CreateHtmlObj(parent, scale);

        return _CreateHtml(htmlObj, text, scale, font, lineMaxWidth);
    }

    #region Html

    private static GameObject _CreateHtmlObj(GameObject parent, Vector3 scale) {
        GameObject newRoot = NGUITools.AddChild(parent);
        newRoot.name = HtmlNodeName;
        newRoot.layer = parent.layer;
        newRoot.transform.localScale = Vector3.one;
        newRoot.transform.localPosition = new Vector3(0f, scale.y, -1f);

        return newRoot;
    }

    private static UILabel _GetUILabel(GameObject parent, string name, Vector3 pos, Vector3 scale, UIFont font) {
        GameObject newRoot = NGUITools.AddChild(parent);
        newRoot.name = name;
        UILabel label = newRoot.AddComponent<UILabel>();
        label.transform.localScale = scale;
        label.font = font;
        label.pivot = UIWidget.Pivot.TopLeft;
        newRoot.transform.localPosition = pos;
        return label;
    }

    private static void _ClearChildrens(GameObject parent) {
        // The loop ends only if NGUITools.Destroy detaches child 0 at once; a destroy deferred to
        // frame end would leave childCount unchanged.
        while (parent.transform.childCount > 0) {
            NGUITools.Destroy(parent.transform.GetChild(0).gameObject);
        }
    }

    private static HtmlContent _CreateHtml(GameObject parent, string html, Vector3 scale, UIFont font, int lineMaxWidth) 
    {
        HtmlContent htmlContent = new HtmlContent(html, font, scale, lineMaxWidth);

        UILabel label = _GetUILabel(parent, "Content", new Vector3(0, 2), scale, font);
        label.text = htmlContent.ShowContent;

        var nodes = htmlContent.GetHtmlNodes;

        string content = HtmlCommonFunc.GetNohtmlContent(htmlContent.ShowContent);

        for (int i = 0; i < nodes.Count; i++)
        {
            if (nodes[i].Type != HtmlNode.NodeType.TEXT)
            {
                // The template is switched on just for the copy, so the copy starts active while
                // the template stays hidden.
                _HtmlLinkLineObj.SetActive(true);
                GameObject newGo = NGUITools.AddChild(parent, _HtmlLinkLineObj);
                _HtmlLinkLineObj.SetActive(false);
                // The row step is the line height plus the scaled vertical spacing. Example:
                // scale.y 20, verticalSpacing 4 and font.size 20 give 24 per row, so row 2 sits at
                // y −48.
                newGo.transform.localPosition = new Vector3(nodes[i].PosX, -nodes[i].RowCount * (scale.y + font.verticalSpacing * scale.y / font.size), -1f);

                UISprite sprite = newGo.GetComponentInChildren<UISprite>();
                // The sprite is stretched to the node's width at 2 units high, placed one line
                // height below the row top.
                sprite.transform.localScale = new Vector3((float)nodes[i].Width, 2, 1);
                sprite.transform.localPosition = new Vector3(0, -scale.y, 0);

                BoxCollider boxCollider = newGo.gameObject.AddComponent<BoxCollider>();
                // The collider is 1.5 line heights tall and spans from PosX to PosX plus the
                // width, because its center sits at half the width.
                boxCollider.size = new Vector3((float)nodes[i].Width, scale.y* 1.5f, -1f);
                boxCollider.center = new Vector3(0.5f * nodes[i].Width, -12f, -1f);
                UIBindData uiDataBind = newGo.gameObject.AddComponent<UIBindData>();
                uiDataBind.UserData = nodes[i].HtmlFun + "|" + nodes[i].HtmlPram;
                UIEventListener.Get(newGo.gameObject).onClick = OnHtmlClickCallback;
            }
        }

        return htmlContent;
    }

    private static  void OnHtmlClickCallback(GameObject go)
    {
        UIBindData uiBindData = go.GetComponent<UIBindData>();
        if (uiBindData == null)
        {
            return;
        }
        var message = (string)uiBindData.UserData;

        var msgs = message.Split('|');

        // A function or parameter containing '|' splits into more than two parts, and the click is
        // then ignored; "CardView|12" gives exactly two.
        if (msgs.Length != 2)
        {
            return;
        }

        HtmlCallback.OnHtml(msgs[0], msgs[1]);
    }

    #endregion

}
