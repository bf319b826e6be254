/*
 * Window that previews either an ornament item or a random equipment fragment in one of two
 * panels. OnOpen binds the anchor to the UI camera, sets the root's z to -2900 and finds both
 * panels; clicking the ornament panel's mask closes the window. Each preview method opens the
 * window, shows its own panel and hides the other, then fills in the icon, background, name and
 * text.
 */
using UnityEngine;

public class ShiPinPreviewWnd : BaseWnd
{
	//0.初始化属性
	#region	Attributes

	// 装饰物预览面板
	private ShiPinPreviewPanel myFaBaoPreviewPanel;

	// 随机装备预览面板
	private ShiPinPreviewPanel randomEquipPreviewPanel;

	#endregion	// Attributes


	#region Window Override
	protected override void OnOpen()
	{
		Transform anchorTransform = WndRootGameobject.transform.Find("Anchor-Center");
		anchorTransform.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
		WndRootGameobject.transform.localPosition = new Vector3(0, 0, -2900);

		myFaBaoPreviewPanel = anchorTransform.Find("FaBaoShowPanel").GetComponentInChildren<ShiPinPreviewPanel>();
		randomEquipPreviewPanel = anchorTransform.Find("RandomFaBaoShowPanel").GetComponentInChildren<ShiPinPreviewPanel>();

		UIEventListener.Get(myFaBaoPreviewPanel.MengBan).onClick += CloseThis;
	}
    #endregion	// Window Override

	// 随机预览装备装备时先设定装备品质
	public void PreviewRandomEquip(uint equipQuality)
	{
		Debuger.Log("Random equip quality : " + equipQuality);

		GameApp.GetUIManager().OpenWnd("ShiPinPreviewWnd", true, true, eUILayer.MaxLayer);

		myFaBaoPreviewPanel.gameObject.SetActive(false);
		randomEquipPreviewPanel.gameObject.SetActive(true);

		randomEquipPreviewPanel.IconSpr.spriteName = "suipian" + equipQuality;
		randomEquipPreviewPanel.IconSpr.MakePixelPerfect();

		if(randomEquipPreviewPanel.ColorBackSpr != null)
		{
			// Qualities 1 to 5 map to background sprites; any other value leaves the previous
			// background sprite in place.
			if(equipQuality == 1)
			{
				randomEquipPreviewPanel.ColorBackSpr.spriteName = "Color3";
			}

			if(equipQuality == 2)
			{
				randomEquipPreviewPanel.ColorBackSpr.spriteName = "Color2";
			}

			if(equipQuality == 3)
			{
				randomEquipPreviewPanel.ColorBackSpr.spriteName = "Color4";
			}

			if(equipQuality == 4)
			{
				randomEquipPreviewPanel.ColorBackSpr.spriteName = "Color1";
			}

			if(equipQuality == 5)
			{
				randomEquipPreviewPanel.ColorBackSpr.spriteName = "Color0";
			}

		}

		// 随机装备碎片名称
		// 随机出来的瑰宝碎片道具本地化ID范围为： 28518(洪荒碎片) 到 28514(传说碎片)
		randomEquipPreviewPanel.IconName_.text = GameApp.GetLocalization().GetText("UILocal", 28513 + (int)equipQuality);
		// The description is a localized prefix followed by the fragment name just set.
		randomEquipPreviewPanel.lblItemDesc.text = GameApp.GetLocalization().GetText("UILocal", "10455") + randomEquipPreviewPanel.IconName_.text;
	}

	// 预览装饰物
	public void previewFaBaoByDBID(uint DBID)
	{
		GameApp.GetUIManager().OpenWnd("ShiPinPreviewWnd", true, true, eUILayer.MaxLayer);

		myFaBaoPreviewPanel.gameObject.SetActive(true);
		randomEquipPreviewPanel.gameObject.SetActive(false);

		OrnamentData ornamentData = CardDegreeData.Instance().GetOrnamentData(DBID);

		myFaBaoPreviewPanel.IconSpr.spriteName = ornamentData.IconName;
		myFaBaoPreviewPanel.IconSpr.MakePixelPerfect();
        // The background sprite comes from the package table entry indexed by the same id as the
        // ornament.
        myFaBaoPreviewPanel.ColorBackSpr.spriteName = DBPackage.packageDBData[(int)DBID].IconName;

		myFaBaoPreviewPanel.IconName_.text = GameApp.GetLocalization().GetText("UILocal", (int)ornamentData.LocalID);

		int textIndex = 0;

		// All stat lines are hidden first so that lines from an earlier preview do not remain.
		foreach(var labelText in myFaBaoPreviewPanel.addText_)
		{
			labelText.gameObject.SetActive(false);
		}

		if(ornamentData.ATKAdd != 0)
		{
			myFaBaoPreviewPanel.addText_[textIndex].gameObject.SetActive(true);
			myFaBaoPreviewPanel.addText_[textIndex].text = GameApp.GetLocalization().GetText("UILocal", 30622) + FontMgr.FontColor_Red + "+" + ornamentData.ATKAdd;

			textIndex = 1;
		}

		// The HP line goes into slot 1 when an ATK line was shown, otherwise into slot 0.
		if(ornamentData.HPAdd != 0)
		{
			myFaBaoPreviewPanel.addText_[textIndex].gameObject.SetActive(true);
			myFaBaoPreviewPanel.addText_[textIndex].text = GameApp.GetLocalization().GetText("UILocal", 30623) + FontMgr.FontColor_Green + "+" + ornamentData.HPAdd;

			textIndex = 1;
		}
	}

	// 关闭预览界面
	private void CloseThis(GameObject go)
	{
		// Closes only if the UI manager reports this window as open.
		if(GameApp.GetUIManager().GetWnd("ShiPinPreviewWnd").IsOpen())
		{
			CloseWnd();
		}
	}
}
