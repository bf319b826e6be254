/*
 * Fills a popup with one slot per equipment item for a chosen card and, on its button, sends one
 * request to equip every listed item to that card. SetItems must run before OpenPop so the card id
 * and item ids that OnEquipAll sends are current. OpenPop wires the button and background clicks,
 * and both ways of closing end in OnClosePop.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

public class CardAllEquipPopComponent : MonoBehaviour
{
	public List<Transform> TranItems = new List<Transform>();

	public UILabel ItemNum;
	public GameObject ClickButton;
	public GameObject BackGround;

	private int mSelectedCard;

	private List<ulong> mEquipList = new List<ulong>();

	public void SetItems(int cardId, List<string> spriteNames, List<string> rimNames, List<int> nums, List<ulong> equipList)
	{
		// Cleared and refilled instead of reassigned, so later changes to the caller's list don't
		// reach the request.
		mEquipList.Clear();
		mEquipList.AddRange(equipList);

		mSelectedCard = cardId;

		if (ItemNum != null)
		{
			ItemNum.text = spriteNames.Count.ToString();
		}
		int i = 0;
		// Stops at the shorter of names and slots: 3 names and 5 slots fills slots 0 to 2, and the
		// loop below hides 3 and 4. nums and rimNames share the index, so they need as many
		// entries.
		for (i = 0; (i < spriteNames.Count) && (i < TranItems.Count); ++i)
		{
			if (TranItems[i].Find("ItemSprite/Sprite") != null)
			{
                GameObject atlasObj = AtlasManager.GetInstance().GetAtlasByID("ShiPinAtlas");
                if (atlasObj != null)
                {
                    TranItems[i].Find("ItemSprite/Sprite").GetComponent<UISprite>().atlas = atlasObj.GetComponent<UIAtlas>();
                }
				TranItems[i].Find("ItemSprite/Sprite").GetComponent<UISprite>().spriteName = spriteNames[i];
				TranItems[i].Find("ItemSprite/Sprite").GetComponent<UISprite>().MakePixelPerfect();
			}
			if (TranItems[i].Find("Label") != null)
			{
				TranItems[i].Find("Label").GetComponent<UILabel>().text = nums[i].ToString();
			}
			Transform itemBG = TranItems[i].Find("ItemBackSprite");
			itemBG.GetComponent<UISprite>().spriteName = rimNames[i];
			NGUITools.SetActive(TranItems[i].gameObject, true);
		}
		while (i < TranItems.Count)
		{
			NGUITools.SetActive(TranItems[i++].gameObject, false);
		}
	}

	public void OpenPop()
	{
		UIEventListener.Get(ClickButton).onClick = OnEquipAll;
		UIEventListener.Get(BackGround).onClick = OnClosePop;
		NGUITools.SetActive(this.gameObject, true);

	}

	public void ClosePop()
	{
		OnClosePop(null);
	}

	public void OnClosePop(GameObject go)
	{
		NGUITools.SetActive(this.gameObject, false);
	}
	
	public void OnEquipAll(GameObject go)
	{
		GameApp.GetNetManager().SendGSTReqEquipCard(mSelectedCard, mEquipList.ToArray());
		ClosePop();
		WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
		if (wnd.IsClose())
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd");
		}
		
	}
}
