/*
 * Switches the parts of one sign-in grid cell on or off: a check mark and dark overlay once
 * claimed, a VIP badge, a circling effect and the name label, all assigned in the inspector.
 */
using UnityEngine;

public class QianDaoUnit : MonoBehaviour
{
    public UISprite GouXuan;
    public UISprite VipSpr;
    public UILabel VipText;
    public UISprite UponDarkSpr;
    public GameObject CirleEffect;
    public uint NowID;

    public void SetAlreadyGot()
    {
        GouXuan.gameObject.SetActive(true);
        UponDarkSpr.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置显示VIP
    /// </summary>
    public void SetVipShow(uint WhatVip, uint WhatID)
    {
        // NowID is stored for any VIP value; a VIP of 0 leaves the badge as it was rather than
        // hiding it.
        NowID = WhatID;
        if (WhatVip > 0)
        {
            VipSpr.gameObject.SetActive(true);
            VipText.text = "V" + WhatVip + GameApp.GetLocalization().GetText("UILocal", 28533);
        }
    }

    public void SetEffectOn()
    {
        CirleEffect.gameObject.SetActive(true);
    }

    public void SetEffectOff()
    {
        CirleEffect.gameObject.SetActive(false);
    }

    public void setNameHide()
    {
        // The child path Text/NameLabel is looked up on each call; if it is renamed, Find returns
        // null and the call throws.
        transform.Find("Text/NameLabel").gameObject.SetActive(false);
    }
}
