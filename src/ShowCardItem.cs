/*
 * Creates one card under a UI anchor and drives its reveal and hide through a ShowCardComp. The
 * constructor builds the card from CardTemplate, lays a chip mask sprite over it, and hides it at
 * scale zero at its target slot. It also stores the point the reveal starts from. Show and Hide
 * each start their animation once, and the completion callbacks set the flags that IsShowed,
 * IsHided and IsOver report. Release destroys the card object.
 */
using UnityEngine;

public class ShowCardItem
{
    private GameObject mParentAnchor;
    private uint mCardIndex;
    private float mHorizontalOffset;
    private GameObject mCardPrefab;
    private GameObject mCardObject;
    private bool mbIsShowed;
    private bool mbIsHided;
    private bool mbShowOp;
    private bool mbHideOp;
    private Vector3 mInitialPosition;

    //宽度调整（由于数据结构问题，得微调）
    private float mWidthOffset = 0.4f;
    private Vector3 mTargetPosition = Vector3.zero;
    private CardShowParam mShowParam = new CardShowParam();
    private string mStrCardShowSoundID = "86";
    /// <summary>
    /// Static, so all items share it. Each constructor call replaces it with a new ShowAnimObj
    /// carrying a ShowCardComp, and Show and Hide use whichever one is current.
    /// </summary>
    private static GameObject iTweenAnimObj = null;

    public ShowCardItem(
        GameObject parentAnchor,
        uint cardIndex,
        float horizontalOffset,
        CardShowParam showParam,
        Vector3 intialPosition,
        UISprite sprtChipMaskTemplate,
        bool isChip)
    {
        mCardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        mHorizontalOffset = horizontalOffset;
        mParentAnchor = parentAnchor;
        mCardIndex = cardIndex;

        mCardObject = NGUITools.AddChild(mParentAnchor, mCardPrefab);

        // The chip overlay is always added but enabled only when isChip is true. Local scale 86 by
        // 145 and z -1 size and place it over the card.
        UISprite sprtChip = NGUITools.AddChild(mCardObject, sprtChipMaskTemplate.gameObject).GetComponent<UISprite>();
        sprtChip.enabled = isChip;
        sprtChip.transform.localScale = new Vector3(86.0f, 145.0f, 1.0f);
        sprtChip.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);

        // Special IDs go through SpecialCardInit with the ID as text. Other IDs are built from a
        // Pet made with that ID and 0.
        if (CommonFunc.IsSpecialCard((int)cardIndex))
        {
            mCardObject.GetComponent<CardTemplateControl>().SpecialCardInit(cardIndex.ToString(), false, false, 1f);
        }
        else
        {
            Pet petInfo = new Pet((int)cardIndex, 0);
            mCardObject.GetComponent<CardTemplateControl>().CardInit(false, false, 1f, petInfo, false);
        }
        mCardObject.transform.localScale = Vector3.zero;
        // Spreads cards along x at 0.4 world units per offset step, so an offset of 3 gives x 1.2.
        // Show later reads this world position back as the tween target.
        mTargetPosition = new Vector3(horizontalOffset * mWidthOffset, 0f, 0f);
        mCardObject.transform.position = mTargetPosition;

        mShowParam = showParam;
        mInitialPosition = intialPosition;

        iTweenAnimObj = new GameObject("ShowAnimObj");
        iTweenAnimObj.AddComponent<ShowCardComp>();
    }

    public void Show()
    {
        if (!mbShowOp)
        {
            mbShowOp = true;
            ShowCardComp anim = iTweenAnimObj.GetComponent<ShowCardComp>();

            // The flight starts 0.5 left of and 0.5 below the given initial position. mbShowOp
            // makes repeat calls do nothing, while mbIsShowed turns true only when the tween
            // completes.
            anim.ShowCard(mCardObject, mInitialPosition - new Vector3(0.5f, 0.5f, 0f), mCardObject.transform.position, mShowParam.mbSpecialCard, new ShowCardComp.OnCompleteCallback(this.ShowComplete));
            GameApp.GetAudioManager().PlayUIAudio(mStrCardShowSoundID, 0f); 
        }
    }

    public void ShowComplete()
    {
        mbIsShowed = true;
    }

    public bool IsShowed()
    {
        return mbIsShowed;
    }

    public void Hide()
    {
        if (!mbHideOp)
        {
            mbHideOp = true;
            ShowCardComp anim = iTweenAnimObj.GetComponent<ShowCardComp>();
            // mbMoveOut in the show parameters chooses between shrinking away and scaling to 1.
            anim.HideCard(mCardObject, mShowParam.mbMoveOut, new ShowCardComp.OnCompleteCallback(this.HideComplete));
        }
    }

    public void HideComplete()
    {
        mbIsHided = true;
    }

    public bool IsHided()
    {
        return mbIsHided;
    }

    public bool IsOver()
    {
        // True only after both the show and the hide tween have completed.
        if (mbIsShowed && mbIsHided)
        {
            return true;
        }
        return false;
    }

    public void Release()
    {
        UnityEngine.GameObject.Destroy(mCardObject);
    }
}
