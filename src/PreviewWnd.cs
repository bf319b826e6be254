/*
 * A window that previews a pet, monster or drawn card by forwarding each setup call to a
 * PreviewGetPet component under the window root. Every forwarding method first fills
 * PreviewGetPet.Instance from the window's children if it is unset, so after OnOpen these methods
 * can be called in any order. For a card draw, InitCards copies the list and shows the first card.
 * Each CloseWnd then reopens the window for the next card until the list runs out.
 * OnPreviewWndClosed runs at the first close after it is set and is then cleared.
 */
using UnityEngine;

/// <summary>
/// 预览窗口，用于查看怪物信息, 抽到的卡牌信息、竞技场查询对方英雄信息
/// </summary>
public class PreviewWnd : BaseWnd
{   
    /// <summary>
    /// Set in OnOpen; InitCards and CloseWnd fill the card preview through it, so a window must
    /// have opened first.
    /// </summary>
    public static PreviewWnd mInstance;

    /// <summary>
    /// True while a card sequence is in progress; CloseWnd clears it after the last card.
    /// </summary>
    public bool mbShowCards = false;

    private CardShowParam[] mCardList;
    
    /// <summary>
    /// Index of the next card to show; it starts at 1 because InitCards already shows card 0.
    /// </summary>
    private int mCardIndex;

	public delegate void VoidDelegate();
	public VoidDelegate OnPreviewWndClosed = null;
	
	/// <summary>
	/// 打开窗口
	/// </summary>
    protected override void OnOpen()
    {
        mInstance = this;
        UnityEngine.Transform anchorCenter = WndRootGameobject.transform.Find("Anchor-Center");
        // Points the centre anchor at the UI manager's camera; a missing Anchor-Center child makes
        // this line throw.
        anchorCenter.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
    }
	
	/// <summary>
	/// 抽卡部分
	/// </summary>
	/// <param name="cardList"></param>
    public void InitCards(CardShowParam[] cardList)
    {
        mbShowCards = true;
        // Copies the array so the sequence keeps its own list; an empty array throws at the
        // index-0 read below.
        mCardList = new CardShowParam[cardList.Length];
        for (int i = 0; i < mCardList.Length; i++)
        {
            mCardList[i] = cardList[i];
        }
        mCardIndex = 1;
  
        // Sets the level before the DB init, the same order CloseWnd uses for later cards.
        mInstance.SetDBPetLevel((int)mCardList[0].mCardLevel);
        mInstance.PreviewDBInit((int)mCardList[0].mDBId);
        
    }

    /// <summary>
    /// 根据宠物Id初始化预览
    /// </summary>
    /// <param name="id"></param>
    public void PreviewWndInit(ulong id)
    {
        // Unity's bool test treats a destroyed component as false, so a stale instance left by a
        // closed window is replaced too.
        if (!PreviewGetPet.Instance)
        {   
            PreviewGetPet.Instance = WndRootGameobject.GetComponentInChildren<PreviewGetPet>();
        }
        PreviewGetPet.Instance.getPet(id);
    }

    /// <summary>
    /// 宠物树妖的预览窗口初始化，因为是已经创建出来的Pet，所以需要单独处理
    /// </summary>
    /// <param name="tempPet"></param>
    /// <param name="atk"></param>
    /// <param name="hp"></param>
    /// <param name="degree"></param>
    public void DreamlandPreviewWndInit(Pet tempPet, int atk, int hp, int degree)
    {
        // The pet object and its stats are passed directly, rather than an id to look up.
        if (!PreviewGetPet.Instance)
        {
            PreviewGetPet.Instance = WndRootGameobject.GetComponentInChildren<PreviewGetPet>();
        }
        PreviewGetPet.Instance.SetDreamlandPet(tempPet, atk, hp, degree);
    }   
    
    /// <summary>
    /// 从DB中读取数据，包括仙魔，宠物，战侍
    /// </summary>
    /// <param name="id"></param>
    /// <param name="isZhanShu">如果是战侍的话，那么就需要由Pet类来获得它的属性值，战侍级别的信息传进去</param>
    public void PreviewDBInit(int id, bool isZhanShu = false)
    {
        if (!PreviewGetPet.Instance)
        {
            PreviewGetPet.Instance = WndRootGameobject.GetComponentInChildren<PreviewGetPet>();
        }
        PreviewGetPet.Instance.getPetByDB(id, isZhanShu);
    }

    public void SetDBPetLevel(int level)
    {
        if (!PreviewGetPet.Instance)
        {
            PreviewGetPet.Instance = WndRootGameobject.GetComponentInChildren<PreviewGetPet>();
        }
        PreviewGetPet.Instance.SetPetLevel(level);
    }

    public void SetFaBaoInfo(int Atk, int Hp)
    {
        if (!PreviewGetPet.Instance)
        {
            PreviewGetPet.Instance = WndRootGameobject.GetComponentInChildren<PreviewGetPet>();
        }
        PreviewGetPet.Instance.AddFaBaoInfo(Atk, Hp);
    }
    
    /// <summary>
    /// 这几个值是和按钮有关，所以从界面传进来
    /// </summary>
    /// <param name="reselectWnd"></param>
    /// <param name="GobacksWnd"></param>
    /// <param name="ReActiveWnd"></param>
    public void InitWndStr(string reselectWnd, string GobacksWnd, string ReActiveWnd = "")
    {
        if (!PreviewGetPet.Instance)
        {
            PreviewGetPet.Instance = WndRootGameobject.GetComponentInChildren<PreviewGetPet>();
        }
        // Passes a null callback; the overload below supplies one.
        PreviewGetPet.Instance.InitWndStr(reselectWnd, GobacksWnd, ReActiveWnd, null);
    }
    
    public void InitWndStr(UIDelegate.VoidDelegate callback, string reselectWnd, string GobacksWnd, string ReActiveWnd = "")
    {
        if (!PreviewGetPet.Instance)
        {
            PreviewGetPet.Instance = WndRootGameobject.GetComponentInChildren<PreviewGetPet>();
        }
        PreviewGetPet.Instance.InitWndStr(reselectWnd, GobacksWnd, ReActiveWnd, callback);
    }

    public void AddMonstValue(int atkrate, int hprate, uint petdbid, int fakelevel)
    {
        if (!PreviewGetPet.Instance)
        {
            PreviewGetPet.Instance = WndRootGameobject.GetComponentInChildren<PreviewGetPet>();
        }
        PreviewGetPet.Instance.AddDBMonstValue(atkrate, hprate, petdbid, fakelevel);
    }

    public void SetHpAtk(string atk,string hp)
    {
        if (!PreviewGetPet.Instance)
        {
            PreviewGetPet.Instance = WndRootGameobject.GetComponentInChildren<PreviewGetPet>();
        }
        PreviewGetPet.Instance.SetATKAndHP(atk, hp);
    }

	public override void CloseWnd()
	{
        base.CloseWnd();
		if (mbShowCards)
		{
			// Example: with 3 cards, InitCards shows card 0 and sets the index to 1. The next two
			// closes show cards 1 and 2, and the third close finds index 3 and ends the sequence.
			if (mCardIndex < mCardList.Length)
			{
				// Reopens PreviewWnd on the maximum UI layer, then fills it through mInstance with
				// the next card's level and DB id and empty button window names.
				GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
                mInstance.SetDBPetLevel((int)mCardList[mCardIndex].mCardLevel);
				mInstance.PreviewDBInit((int)mCardList[mCardIndex].mDBId);
				mInstance.InitWndStr(string.Empty, string.Empty, string.Empty);
				
				mCardIndex++;
			}
			else
			{
				mbShowCards = false;
			}
		}
		
		// Cleared after running, so it fires once even though a card sequence closes the window
		// several times.
		if (OnPreviewWndClosed != null)
		{
			OnPreviewWndClosed();
			OnPreviewWndClosed = null;
		}
	}
}
