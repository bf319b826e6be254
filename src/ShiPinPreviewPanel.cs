/*
 * Exposes public fields for a preview panel's mask, colored frame, icon, name, description and two
 * extra labels.
 */
using System;

using UnityEngine;

public class ShiPinPreviewPanel : MonoBehaviour
{
    public GameObject MengBan;
    public UISprite ColorBackSpr;             //颜色光框底板
    public UISprite IconSpr;                  //图标
    public UILabel lblItemDesc;               //饰品描述
    public UILabel IconName_;
    public UILabel[] addText_ = new UILabel[2];

    public void SetFaBaoDetail(UInt64 ID)
    {


    }
}
