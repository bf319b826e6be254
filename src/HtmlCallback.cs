/*
 * Keeps a static table from link type names to handlers. Init registers the card-view and
 * player-link handlers, and Add can register more. OnHtml, reached when a rendered link is
 * clicked, looks up the type and passes the parameter string on.
 */
using UnityEngine;
using System.Collections.Generic;

public class HtmlCallback
{
    public delegate bool HtmlCallbackHandle(string pram);

    /// <summary>
    /// Shared by all callers; Init must run before OnHtml can find the two built-in types.
    /// </summary>
    static Dictionary<string, HtmlCallbackHandle> HtmlCallbackDic = new Dictionary<string, HtmlCallbackHandle>();

    public static void Init()
    {
        Add("CardView", OnCardViewHtml);
        Add("PlayerLink", OnPlayerLinkHtml);
    }

    public static void OnHtml(string type, string pram)
    {
        if (HtmlCallbackDic.ContainsKey(type))
        {
            // The handler's bool result is discarded.
            HtmlCallbackDic[type](pram);
        }
        else
        {
            Debuger.LogWarning("Html<" + type + "> is not exist !");
        }
    }

    public static void Add(string type, HtmlCallbackHandle callback)
    {
        if (HtmlCallbackDic.ContainsKey(type))
        {
            // The first registration wins and later ones for the same type are ignored, so calling
            // Init twice does no harm.
            return;
        }

        HtmlCallbackDic.Add(type, callback);
    }

    public static bool OnCardViewHtml(string pram)
    {
        Debuger.Log("-----------------查看卡牌详细信息---------------------------pram=" + pram);
        int petDBID = 0;

        // A parameter that is not an integer opens nothing, yet the method still returns true.
        if (int.TryParse(pram, out petDBID))
        {
			GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
            PreviewWnd.mInstance.SetDBPetLevel(1);
            PreviewWnd.mInstance.PreviewDBInit(petDBID, false);
            PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, string.Empty);
        }

        return true;
    }

    public static bool OnPlayerLinkHtml(string pram)
    {
        Debuger.Log("-----------------与某人私聊---------------------------pram=" + pram);
        ChatWnd chatWnd = GameApp.GetUIManager().GetWnd("ChatWnd") as ChatWnd;
        if (null != chatWnd)
        {
            // An open or opening chat window gets the parameter; otherwise it goes to the player
            // info controller, if there is one.
            if (chatWnd.IsOpen() || chatWnd.IsOpening())
            {
                chatWnd.ConfirmLinkWin(pram);
            }
            else
            {
                PlayerInfoControl playerInfoControl = chatWnd.TryGetPlayerInfoController();
                if (null != playerInfoControl)
                {
                    playerInfoControl.ConfirmLinkWin(pram);
                }
            }
        }

        return true;
    }
}
