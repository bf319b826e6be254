/*
 * Plays a card reveal in groups of up to five and then hands off to a preview window. InitCards
 * copies the parameters, marks special cards and sets mbIsShowing. From then on Update chains the
 * cards: each card shows once the one before it reports shown, the group hides from the head in
 * the same way, and the next group loads when every card reports over. When the list runs out, the
 * item list stays empty, IsAllHided is vacuously true, and ShowOver closes the window, opens a
 * preview or runs the callback, then clears the state. Clicking the background jumps straight to
 * ShowOver.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowCardWnd : BaseWnd
{
    public ShowCardComp.OnCompleteCallback OnShowCardComplete;

    // prefab
    private GameObject mCardPrefab;

    // parent of the cards
    private GameObject mCardParent;

    // card list need to show
    private CardShowParam[] mCardParamList;

    // index of the first card of the next group
    private int mLastCardIndex = 0;

    private List<ShowCardItem> mShowCardItems = new List<ShowCardItem>();
    private Vector3 mInitialPosition = Vector3.zero;

    private bool mbIsShowOvered;
    private bool mbAutoPreview;

    private bool mbIsShowing = false;

    private UISprite sprtChipMask;

    protected override void OnOpen()
    {
        sprtChipMask = WndRootGameobject.transform.Find("Anchor-Center/ChipMask").GetComponent<UISprite>();

        mCardParent = WndRootGameobject.transform.Find("Anchor-Center").gameObject;
        // The anchor is given the UI manager's camera so it can place the cards relative to the
        // screen.
        mCardParent.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        mCardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        GameObject bg = WndRootGameobject.transform.Find("Anchor-Center/Background").gameObject;

        UIEventListener.Get(bg).onClick = OnSkipClicked;
    }

    private void Reset()
    {
        mCardPrefab = null;
        mCardParent = null;
        mCardParamList = null;
        mLastCardIndex = 0;
        mShowCardItems.Clear();
        mbIsShowOvered = false;
        mbAutoPreview = false;
    }

    /// <summary>
    /// Unlike Reset, this releases each live card item before clearing the list, and it does
    /// nothing when no show is running.
    /// </summary>
    public void DiscardShow()
    {
        if (mbIsShowing)
        {
            mCardPrefab = null;
            mCardParent = null;
            mCardParamList = null;
            mLastCardIndex = 0;
            for (int i = 0; i < mShowCardItems.Count; i++)
            {
                mShowCardItems[i].Release();
            }
            mShowCardItems.Clear();
            mbIsShowOvered = false;
            mbAutoPreview = false;
            mbIsShowing = false;
        }
    }

    public void InitCards(CardShowParam[] cardList, Vector3 initalPosition, bool bAutoPreview = false, ShowCardComp.OnCompleteCallback onCompleteCallBack = null)
    {
        mbAutoPreview = bAutoPreview;
        mCardParamList = new CardShowParam[cardList.Length];
        for (int i = 0; i < mCardParamList.Length; i++)
        {
            mCardParamList[i] = cardList[i];

            Pet pet = new Pet((int)mCardParamList[i].mDBId, 0);

            if (pet == null || pet.DBData == null)
                continue;

            // A card is special when its DB rank is 4 or more and it is not a chip: rank 4
            // non-chip is special, rank 5 chip is not. Entries without DB data are skipped by the
            // continue above and keep the mbSpecialCard value they arrived with.
            if (pet.DBData.Rank >= 4 && mCardParamList[i].mIsChip == false)
            {
                mCardParamList[i].mbSpecialCard = true;
            }
            else
            {
                mCardParamList[i].mbSpecialCard = false;
            }
        }

        // Keeps the window root's z, so the cards sit in the window's plane whatever depth the
        // caller passed.
        mInitialPosition = new Vector3(initalPosition.x, initalPosition.y, WndRootGameobject.transform.position.z);
        mbIsShowing = true;

        OnShowCardComplete = onCompleteCallBack;
    }

    /// <summary>
    /// release the current cards and add the next group of up to 5 cards
    /// </summary>
    private void AddCardGroup()
    {
        for (int i = 0; i < mShowCardItems.Count; i++)
        {
            mShowCardItems[i].Release();
        }

        mShowCardItems.Clear();

        // add group
        // create new
        if (mLastCardIndex < mCardParamList.Length)
        {
            // For a group that starts at index s and stops before end, the offset i - s -
            // (end-1-s)/2 centres the row on zero. Five cards give -2 to 2, and a last group of
            // three (indices 5 to 7 of eight) gives -1, 0, 1.
            for (int i = mLastCardIndex, end = Mathf.Min(mCardParamList.Length, mLastCardIndex + 5); i < end; i++)
            {
                ShowCardItem card = new ShowCardItem(mCardParent, mCardParamList[i].mDBId, i - mLastCardIndex - (end - 1 - mLastCardIndex) * 0.5f, mCardParamList[i], mInitialPosition, sprtChipMask, mCardParamList[i].mIsChip);

                mShowCardItems.Add(card);
            }
            // This advances by a full five even for a short last group. Seven cards go 0, 5, 10,
            // so the next call finds 10 past the end and adds nothing.
            mLastCardIndex += 5;
        }

        // show the first card
        if (mShowCardItems.Count > 0)
        {
            mShowCardItems[0].Show();
        }
    }

    private bool IsGroupOver()
    {
        for (int i = 0; i < mShowCardItems.Count; i++)
        {
            if (mShowCardItems[i].IsOver())
            {
                continue;
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    private bool IsAllShowed()
    {
        for (int i = 0; i < mShowCardItems.Count; i++)
        {
            if (mShowCardItems[i].IsShowed())
            {
                continue;
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    private bool IsAllHided()
    {
        for (int i = 0; i < mShowCardItems.Count; i++)
        {
            if (mShowCardItems[i].IsHided())
            {
                continue;
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    public override void Update()
    {
        // Before the first group the item list is empty, which makes IsGroupOver true, so the
        // first frame after InitCards loads the first group. An empty card list falls through to
        // ShowOver in that same frame.
        if (!mbIsShowing)
            return;

        // not over
        if (!IsAllShowed())
        {
            // Card i is shown only once card i-1 already reports shown; card 0 was shown by
            // AddCardGroup.
            bool bPreShowed = false;
            for (int i = 0; i < mShowCardItems.Count; i++)
            {
                if (bPreShowed)
                    mShowCardItems[i].Show();

                bPreShowed = mShowCardItems[i].IsShowed();
            }
        }

        // have shown a group
        if (IsGroupOver())
        {
            AddCardGroup();
        }

        if (IsAllShowed())
        {
            // Starts true so that the first card hides at once; each later card waits until the
            // previous one reports hidden.
            bool bHideNow = true;

            // all over, hide from head
            for (int i = 0; i < mShowCardItems.Count; i++)
            {
                if (bHideNow)
                {
                    mShowCardItems[i].Hide();
                }
                bHideNow = mShowCardItems[i].IsHided();
            }
        }

        if (IsAllHided())
        {
            ShowOver();
        }
    }

    private void ShowOver()
    {
        // Stops the background click and Update from both ending the same show.
        if (mbIsShowOvered)
            return;

        mbIsShowOvered = true;
        GameApp.GetUIManager().CloseWnd("ShowCardWnd");

        if (mbAutoPreview)
        {
            // A single non-chip, non-special card goes to PreviewWnd, and anything else goes to
            // RewardCardPreviewWnd. With auto preview, the completion callback is deferred until
            // that preview window closes.
            if (mCardParamList.Length == 1 && mCardParamList[0].mIsChip == false && CommonFunc.IsSpecialCard((int)mCardParamList[0].mDBId) == false)
            {
                GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
                PreviewWnd.mInstance.InitCards(mCardParamList);
                PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, string.Empty);

                if (OnShowCardComplete != null)
                {
                    PreviewWnd.mInstance.OnPreviewWndClosed = delegate
                    {
                        OnShowCardComplete();
                    };
                }
            }
            else
            {
                GameApp.GetUIManager().OpenWnd("RewardCardPreviewWnd", true, true, eUILayer.MaxLayer);
                if (UIRewardCardPreview.Instance != null)
                {
                    UIRewardCardPreview.Instance.InitCards(mCardParamList);
                }

                if (OnShowCardComplete != null)
                {
                    RewardCardPreviewWnd.mInstance.OnPreviewWndClosed = delegate
                    {
                        OnShowCardComplete();
                    };
                }
            }
        }
        else if (OnShowCardComplete != null)
        {
            // Without auto preview, the callback runs straight away.
            OnShowCardComplete();
        }

        // Clears the card data after the preview has been handed the list and ends the show,
        // so Update stops running.
        Reset();
        mbIsShowing = false;
    }

    private void OnSkipClicked(GameObject go)
    {
        ShowOver();
    }
}
