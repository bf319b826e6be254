/*
 * Opens the window with its centre anchor bound to the UI camera, and finds the shared
 * QiangHuaTemplate if none is set. QiangHuaRefreah reloads the UIGetPet panel for a pet id when
 * that panel exists, then tells the template to respond.
 */
using UnityEngine;
using System;

public class QiangHuaWnd : BaseWnd
{
    public static QiangHuaWnd mInstance;
    public string FromWnd = string.Empty;

    public QiangHuaWnd()
    {

    }

    protected override void OnOpen()
    {
        mInstance = this;

        Transform _mWndTransform = WndRootGameobject.transform.Find("Anchor-Center");
        _mWndTransform.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        QiangHuainit();
    }

    // 初始化一些组件
    public void QiangHuainit()
    {
        if (!QiangHuaTemplate.Instance)
        {
            QiangHuaTemplate.Instance = WndRootGameobject.GetComponentInChildren<QiangHuaTemplate>() as QiangHuaTemplate;
        }
    }

    public void QiangHuaRefreah(UInt64 Id)
    {
        if (UIGetPet.Instance)
        {
            UIGetPet.Instance.getPet(Id);
        }
        QiangHuaTemplate.Instance.QiangHuaRespone();
    }
}
