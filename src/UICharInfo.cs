/*
 * Shows a player's card: a rotatable captain model with rank stars and backdrop, plus name,
 * greeting and a table of stats. Init stores its arguments in the static mInitData and calls
 * OpenInit. OpenInit builds the model, wires the CharInfoWnd buttons and sends a role-info
 * request, and UpdateCharInfo fills the labels from the reply. Clicking the model raises
 * OnClickPet, which plays a random one-shot clip; LateUpdate returns the model to Idle and turns
 * it while it is dragged.
 */
using System;
using UnityEngine;

public class UICharInfo : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so that UIGreetEdit.ApplySaving can push a saved greeting straight into the
	/// visible card.
	/// </summary>
	public static UICharInfo Instance;
	public GameObject CharInfoObj;
	public GameObject StarObjs;
	public Transform SpawnPoint;
	public UILabel CapatinNameLabel;
	public UILabel PlayerNameLabel;
	public UILabel GreetingLabel;

	public GameObject TreasureInfoObj;
	public UILabel GoldLabel;
	public UILabel MoneyLabel;
	public UISprite VIPIconSprite;
	public UISprite[] dibanSpr;
	/// <summary>
	/// Uniform scale applied to the spawned model in SetChar; changing it through SetHeight affects
	/// only models created afterwards.
	/// </summary>
	public float ModelHeight = 270;
	//For Guide
	public ulong ActiveID = 0;
	public GameObject ClickObj;
	private GameObject mTargetObj = null;
    private Pet mTargetPet = null;

	public Transform skillParent;
	public Transform backTrans;

	private float x;
	private bool canDrag = false;

	private bool showIdle = false;

	private string[] clickAnimNames = new string[] { "Buff", "MagATK", "PhyATK", "Victory" };

	//角色属性文本显示集合
	public UILabel[] AttributeLabels = new UILabel[10];

	private uint currentLevel = 0;

	public delegate void GetPetDelegete(ulong ID);
	public event GetPetDelegete OnClickPet;
	public event GetPetDelegete OnClickPreview;

	private GameObject mShadow;

	/// <summary>
	/// Static, so the last Init arguments outlive this component and OpenInit can rebuild the card
	/// from them, for example with bFromOut set to true.
	/// </summary>
	private static CharInitData mInitData = new CharInitData();
	private string mstrOpenedByWndName = string.Empty;
	
	private ulong ID = 0;

	public bool mbIsSelfChar;

	/// <summary>
	/// Captain card level from the latest role-info reply, passed on to PreviewWnd; it stays 1
	/// until a reply arrives.
	/// </summary>
	byte mCaptainCardLevel = 1;

	void Awake()
	{
		Instance = this;
		OnClickPet += PlayAnim;
		OnClickPreview += PlayAnim;
	}

	void OnDestroy()
	{
		OnClickPet -= PlayAnim;
		OnClickPreview -= PlayAnim;
	}

    void PlayAnim(ulong id)
    {
        // Only a model currently playing Idle is interrupted, so repeated clicks do not cut a
        // running clip; an id of 0 plays nothing.
        if (id != 0 && mTargetPet.m_ObjInstance.GetComponent<Animation>().IsPlaying("Idle"))
        {
            // Range(0, 4) excludes 4, so this picks one of the four clip names in clickAnimNames.
            var tempAnim = clickAnimNames[UnityEngine.Random.Range(0, 4)];
            
            // A model that lacks the randomly chosen clip simply skips this click.
            if (!mTargetPet.m_ObjInstance.GetComponent<Animation>().GetClip(tempAnim))
            {
                return;
            }

            mTargetPet.m_ObjInstance.GetComponent<Animation>()[tempAnim].wrapMode = WrapMode.Once;

            mTargetPet.m_ObjInstance.GetComponent<Animation>().CrossFade(tempAnim);
            // Idle is queued behind the one-shot clip, and showIdle lets LateUpdate restart Idle
            // if the queue ends with nothing playing.
            mTargetPet.m_ObjInstance.GetComponent<Animation>().CrossFadeQueued("Idle");

            showIdle = true;
        }
    }

	void Start()
	{
		UIEventListener.Get(CharInfoObj).onClick = this.PreviewChar;
	}

	public void OpenInit(bool bFromOut)
	{
		// Without a friend ID from Init, nothing is built or requested.
		if (mInitData.mFriendID > 0)
		{
			SetPlayerName(mInitData.mFriendName);
			SetChar((int)mInitData.mFriendDBID);
			InitWnd(mInitData.mbSelfChar, mInitData.mbFriend, bFromOut);
			// The reply is handled by UpdateCharInfo, which ignores any reply for a different user
			// ID.
			GameApp.GetNetManager().SendReqGetRoleInfoByUID(mInitData.mFriendID);
        }
	}

	public void Init(bool bSelfChar, uint friendID, string friendName, uint friendDBID, string strOpenedByWndName = "", bool isFriend = false)
	{
		mInitData.mFriendID = friendID;
		mInitData.mFriendName = friendName;
		mInitData.mbSelfChar = bSelfChar;
		mInitData.mbFriend = isFriend;
		mInitData.mFriendDBID = friendDBID;
		
		mstrOpenedByWndName = strOpenedByWndName;

		OpenInit(false);
    }

	private void InitWnd(bool bSelfChar, bool isFriend, bool bFromOut)
	{
		//初始化窗体控件
		CharInfoWnd wnd = (CharInfoWnd)GameApp.GetUIManager().GetWnd("CharInfoWnd");

		// The button callbacks are registered on every open, and the treasure panel is shown only
		// for the player's own card.
		if (wnd != null)
		{
			wnd.SetSecretChatCallback(this.OnSecretChatBtnClicked);
			wnd.SetAddFriendCallback(OnAddFriendBtnClicked);
			wnd.SetFightWithFriendCallback(this.OnFightWithFriendBtnClicked);
			wnd.SetChatCallback(this.OnChatBtnClicked);
			wnd.SetContestCallback(this.OnContestBtnClicked);
			wnd.SetEditGreetCallback(this.OnEditGreetBtnClicked);
			wnd.SetEditVoiceCallback(this.OnEditVoiceBtnClicked);
			wnd.ChangeNameCallback(OnChangeNameClicked);
			wnd.SwitchMode(bSelfChar, isFriend, bFromOut);
            SetTreasureInfo(bSelfChar);
        }
	}

	/// <summary>
	/// uint.MaxValue and any value of 999999 or more count as missing and are shown as "---"; for
	/// example, 999998 is displayed but 999999 is not.
	/// </summary>
	private bool IsValidUint(uint srcValue)
	{
		return srcValue != uint.MaxValue && srcValue < 999999;
	}

	/// <summary>
	/// byte.MaxValue (255) marks a missing byte field.
	/// </summary>
	private bool IsValidByte(byte srcValue)
	{
		return srcValue != byte.MaxValue;
	}

	public void UpdateCharInfo(TAckMsgGetRoleInfoByUID roleInfo)
	{
        if (roleInfo.unFriendUserID == mInitData.mFriendID)
        {
			// A DB ID of 0 means Init had no captain model, so the captain ID from the reply is
			// used instead.
			if( mInitData.mFriendDBID == 0 )
				SetChar((int)roleInfo.unFriendUserCapatinID);

			mCaptainCardLevel = roleInfo.uCaptainCardLevel;

			string serverName = DBManager.GetDBServer().GetServerNameByServerType(roleInfo.uServerType);
			string friendServerName = GameApp.GetLocalization().GetText("UILocal", "10063").Replace("param1", serverName);

			// Slots 0–11 are written in a fixed order, but SetCharInfo drops any index at or past
			// AttributeLabels.Length. With a ten-label array, the achievement and star entries are
			// therefore not shown.
			SetCharInfo(0, mInitData.mFriendName); //姓名
			SetCharInfo(1, friendServerName);     //区服
			SetCharInfo(2, IsValidByte(roleInfo.uFriendUserLevel) ? roleInfo.uFriendUserLevel.ToString() : "---");   //等级
			SetCharInfo(3, roleInfo.unFriendUserID.ToString());   //ID
			SetCharInfo(4, roleInfo.unTeamLevel != uint.MaxValue ? DBManager.GetDBRank().GetRankString(roleInfo.unTeamLevel) : "---");   //阶位
            SetCharInfo(5, IsValidUint(roleInfo.usCampCost) ? roleInfo.usCampCost.ToString() : "---");   //阵营COST
			SetCharInfo(6, IsValidUint(roleInfo.unRanking) ? roleInfo.unRanking.ToString() : "---");   //巅峰排名
			SetCharInfo(7, IsValidByte(roleInfo.unRankRate) ? roleInfo.unRankRate.ToString() + "%" : "---");   //击败玩家%
			SetCharInfo(8, string.IsNullOrEmpty(roleInfo.szSocietyName) ? "---" : roleInfo.szSocietyName);   //军团名
			SetCharInfo(9, IsValidUint(roleInfo.usCurrentFriendNum)   ? roleInfo.usCurrentFriendNum.ToString() : "---");   //好友人数
			SetCharInfo(10, IsValidUint(roleInfo.usAchivement)  ? roleInfo.usAchivement.ToString() : "---");   //成就点数
			SetCharInfo(11, IsValidUint(roleInfo.usTotalStar)  ? roleInfo.usTotalStar.ToString() : "---");   //评星

            // A missing VIP level falls back to 0, giving the sprite name "VIP0".
            _SetVIPIcon((int)(IsValidUint(roleInfo.unVipLevel) ? roleInfo.unVipLevel : 0));   //VIP图标
            // The second argument is the total needed for the level: 30 current plus 70 still to
            // go shows "30/100" and a bar at 0.3 of full width.
            SetExpLvl(roleInfo.unCurrentExp, roleInfo.unCurrentExp + roleInfo.unNextLevelNeedExp);

            // The player's own greeting comes from the main role's GreetingMsg, which ApplySaving
            // updates, rather than from the server copy.
            if (roleInfo.unFriendUserID == GameApp.GetMainRole().UserID)
            {
                SetGreetingStr(GameApp.GetMainRole().GreetingMsg);
            }
            else
            {
                Debuger.Log("======================================================= Role Greeting words:" + roleInfo.szGreetingWords);
                SetGreetingStr(roleInfo.szGreetingWords);
            }
        }
	}


	private bool mbSptExpInitialized = false;
	private Vector3 mSptExpSize = new Vector3(1, 1, 1);
    public UILabel LblExp;
    public UISprite SptExp;

    public void SetExpLvl(uint curExp, uint needExp)
    {
		if (LblExp != null)
		{
			LblExp.text = curExp.ToString() + "/" + needExp.ToString();
		}

		if (SptExp != null)
		{
			// The bar's original scale is captured once, so every later call scales from the full
			// width instead of compounding earlier shrinks.
			if (!mbSptExpInitialized)
			{
				mbSptExpInitialized = true;
				mSptExpSize = SptExp.transform.localScale;
			}

			float percent = 1;
			// With a zero total, percent stays 1 and the bar is drawn full; zero current
			// experience instead gets an x scale of 0.001.
			if (needExp != 0)
			{
				percent = ((float)curExp) / needExp;
			}

			if (curExp == 0)
			{
				SptExp.transform.localScale = new Vector3(0.001f, mSptExpSize.y, mSptExpSize.z);
			}
			else
			{
				SptExp.transform.localScale = new Vector3(mSptExpSize.x * percent, mSptExpSize.y, mSptExpSize.z);
			}
		}
	}

	public void SetHeight(float modleHeight)
	{
		backTrans.localScale = new Vector3(334, 500, 1);
		skillParent.localPosition = new Vector3(0, 288, 0);
		ModelHeight = modleHeight;
	}

	public void SetChar(int id)
	{
		// Negative IDs are ignored and leave the current model in place.
		if (id < 0)
		{
			return;
		}

		ID = (ulong)id;

		//永远保持同一个索引
		ActiveID = ID;

        // The previous Pet is released first, because mTargetPet is about to be replaced and would
        // otherwise lose its reference.
        if (mTargetPet != null)
        {
            mTargetPet.Release();
            mTargetPet = null;
        }

        mTargetPet = new Pet((int)ID, 0);

        mTargetPet.CreateInstance(GlobalSetting.Layer.NONE);

        mTargetObj = mTargetPet.m_ObjInstance;



		// If no instance was created, the method stops before parenting, labels or click handlers
		// are set.
		if (mTargetPet.m_ObjInstance == null)
		{
			return;
		}

		Transform spawnTrans = SpawnPoint.Find("Spawn");

		if (spawnTrans != null)
		{
			// Without a Spawn child the model keeps its current parent, but the local position,
			// scale and rotation below are still applied.
			mTargetObj.transform.parent = spawnTrans;
		}

		mTargetObj.transform.localPosition = new Vector3(0, 0, 0);
		mTargetObj.transform.localScale = new Vector3(ModelHeight, ModelHeight, ModelHeight);
		mTargetObj.transform.localEulerAngles = new Vector3(0, 180, 0);

		Transform[] children = mTargetObj.GetComponentsInChildren<Transform>();
		// GetComponentsInChildren includes the root, so the model itself and every nested part
		// move to layer 8.
		foreach(var i in children)
		{
			i.gameObject.layer = 8;
        }

		CapatinNameLabel.text = GameApp.GetLocalization().GetText("CardNameLocal", mTargetPet.DBData.NameID);

		// Assigning with = replaces any earlier handler, so calling SetChar again does not stack
		// listeners.
		UIEventListener.Get(ClickObj).onClick = this.ActiveOBj;
        UIEventListener.Get(ClickObj).onPress = this.isActiveDrag;
        UIEventListener.Get(CharInfoObj).onPress = this.ActivePreviewPressed;

		SetStar(mTargetPet.DBData.Rank);

		SetDiBan(mTargetPet.DBData.Race, mTargetPet.DBData.Rank);

        // A fresh model that is already in Idle plays one random clip straight away.
        PlayAnim(ID);
	}

	private void SetDiBan(int Race, int Rank)
	{
		// The backdrop name is the localized text for key 1004 plus the race, followed by a rank
		// suffix. The suffix is "1" for ranks 1 and 2 and Rank − 1 above that, so rank 3 gives
		// "2".
		string spriteName = GameApp.GetLocalization().GetText("UILocal", 1004 + Race);
		if (Rank == 1)
		{
			spriteName += "1";
		}
		else
		{
			spriteName += (Rank - 1).ToString();
		}
		dibanSpr[0].spriteName = spriteName;
		dibanSpr[1].spriteName = spriteName;
	}

	private void SetStar(int NumID)
	{
        //隐藏所有星星
        UISprite[] Star = StarObjs.GetComponentsInChildren<UISprite>();
		foreach (UISprite i in Star)
		{
			i.enabled = false;
		}

		// The first NumID sprites in child order are shown. The row is then shifted left by 12.5
		// per extra star to centre it, for example to −25 for three stars.
		for (int i = 0; i < NumID; i++)
		{
			Star[i].enabled = true;
		}

		//居中问题
		StarObjs.transform.localPosition = new Vector3(-12.5f * (NumID - 1), 0, 0);
	}

	public void SetPanelPosition(float x, float y)
	{
		transform.localPosition = new Vector3(x, y, this.transform.localPosition.z);
	}
	private void LateUpdate()
	{
		// While ClickObj is held, horizontal mouse movement beyond ±0.2 turns the model at 390
		// degrees per second. Smaller movement is a dead zone, and leftward movement gives
		// positive rotation.
		x = Input.GetAxis("Mouse X");
        
		if (canDrag && mTargetObj)
		{
			if (x < -0.2)
			{
				mTargetObj.transform.transform.RotateAround(mTargetObj.transform.transform.position, transform.up, Time.deltaTime * 390);
			}
			if (x > 0.2)
			{
				mTargetObj.transform.transform.RotateAround(mTargetObj.transform.transform.position, transform.up, Time.deltaTime * -390);
			}
		}

		// Restores Idle once the one-shot clip has finished and nothing else is playing, then
		// clears the flag.
		if (showIdle && mTargetPet.m_ObjInstance != null && !mTargetPet.m_ObjInstance.GetComponent<Animation>().isPlaying && mTargetPet.m_ObjInstance.GetComponent<Animation>().GetClip("Idle") != null)
		{
			mTargetPet.m_ObjInstance.GetComponent<Animation>().CrossFade("Idle");
			showIdle = false;
		}
	}

	void ActiveOBj(GameObject go)
	{
		// Raises OnClickPet with ActiveID, which Awake wired to PlayAnim, but only once a model
		// exists.
		if (OnClickPet != null && mTargetObj != null)
		{
			OnClickPet(ActiveID);
		}
	}

    void ActivePreviewPressed(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            GameApp.GetAudioManager().PlayUIAudio("0");
        }
    }

	void ActivePreview(GameObject go)
	{
		if (OnClickPreview != null && mTargetObj != null)
		{

			OnClickPreview(ActiveID);
		}
	}

	void isActiveDrag(GameObject go, bool isActive)
	{
		if (isActive)
		{
			canDrag = true;
		}
		else
		{
			canDrag = false;
		}
	}

	public void SetPlayerName(string playerName)
	{
		PlayerNameLabel.text = playerName;
	}

	/// <summary>
	/// The gold and diamond labels are refreshed from the main role even when the panel is hidden.
	/// </summary>
	public void SetTreasureInfo(bool bShow)
	{
		TreasureInfoObj.SetActive(bShow);
		GoldLabel.text = GameApp.GetMainRole().Gold.ToString();
		MoneyLabel.text = GameApp.GetMainRole().DiamondNum.ToString();
	}

	//设置角色信息数据
	private void SetCharInfo(int infoID, string strValue)
	{
        // Out-of-range indices are skipped rather than thrown.
        if (infoID >= 0 && infoID < AttributeLabels.Length)
            AttributeLabels[infoID].text = strValue;
	}

	private void _SetVIPIcon(int level)
	{
		VIPIconSprite.spriteName = string.Format("VIP{0}", level);
        VIPIconSprite.MakePixelPerfect();
	}

	//设置角色祝福语
	public void SetGreetingStr(string strGreet)
	{
		// An empty greeting shows the default tip text instead.
		if (strGreet.Length == 0)
		{
			GreetingLabel.text = GameApp.GetLocalization().GetText("TipsLocal", "202");
		}
		else
		{
			GreetingLabel.text = strGreet;
		}
	}

	//放大对应卡牌
	private void PreviewChar(GameObject go)
	{
		// The char info window is hidden rather than closed while PreviewWnd shows the captain
		// card at the stored level.
		GameApp.GetUIManager().GetWnd("CharInfoWnd").WndRootGameobject.SetActive(false);
		GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
		PreviewWnd.mInstance.SetDBPetLevel(mCaptainCardLevel);
		PreviewWnd.mInstance.PreviewDBInit((int)ID, false);
		PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "CharInfoWnd");
	}

	public string GetOpenedByWndName()
	{
		return mstrOpenedByWndName;
	}

	#region 按钮事件
	private void OnSecretChatBtnClicked(GameObject go)
	{
		ChatWnd wnd = GameApp.GetUIManager().GetWnd("ChatWnd") as ChatWnd;

		if (wnd != null)
		{
			// Every window except chat, HUD, map and explore is closed, and the roots of the three
			// non-chat windows are re-activated if hidden.
			GameApp.GetUIManager().CloseAllWndExcept(new[] { "ChatWnd", "HUDWnd", "PushMapWnd", "ExploreWnd" });

			if (GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject != null && GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.activeInHierarchy == false)
			{
				GameApp.GetUIManager().GetWnd("HUDWnd").WndRootGameobject.SetActive(true);
			}
			if (GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject != null &&  GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.activeInHierarchy == false)
			{
				GameApp.GetUIManager().GetWnd("PushMapWnd").WndRootGameobject.SetActive(true);
			}
			if (GameApp.GetUIManager().GetWnd("ExploreWnd").WndRootGameobject != null &&  GameApp.GetUIManager().GetWnd("ExploreWnd").WndRootGameobject.activeInHierarchy == false)
			{
                GameApp.GetUIManager().GetWnd("ExploreWnd").WndRootGameobject.SetActive(true);
			}

			// TargetName is set before the chat window is opened or switched, so the chat window
			// sees the target.
			ChatWnd.TargetName = mInitData.mFriendName;

			// A chat window that is already open or opening switches to secret chat instead of
			// being opened again.
			if (wnd.IsOpen() || wnd.IsOpening())
			{
				wnd.SetSecretChatOnOpen();
			}
			else
			{
				GameApp.GetUIManager().OpenWnd("ChatWnd", false, false, eUILayer.MaxLayer);
			}
		}
		else
		{
			Debuger.LogError("ChatWnd is not exist !");
		}
	}
	private void OnAddFriendBtnClicked(GameObject go)
	{
		// Sends only when a friend ID is set, and records the send in mbAddFriendPressed.
		if (mInitData.mFriendID > 0)
		{
			GameApp.GetNetManager().SendReqInviteFriend_GS(mInitData.mFriendID);
			mbAddFriendPressed = true;
		}

	}

	public bool mbAddFriendPressed = false;

	private void OnFightWithFriendBtnClicked(GameObject go)
	{
		Debuger.LogWarning("OnFightWithFriendBtnClicked");

		SocialWnd.Instance.LastFoughtFriendName = mInitData.mFriendName;

        GameApp.GetNetManager().SendReqMsgPVE_GS(0, 0, enGameFightType.GAME_FIGHT_TYPE_FRIEND, mInitData.mFriendID, BattleType.eFightFriend);

		GameApp.GetReplayManager().BattlePreAppearUIOtherName = mInitData.mFriendName;
		// WaitingWnd is opened only when it is not already open, so repeat clicks do not reopen
		// it.
		if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen() == false)
		{
			GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
		}
	}
	private void OnContestBtnClicked(GameObject go)
	{
	}
	private void OnChatBtnClicked(GameObject go)
	{
	}


	private void OnEditGreetBtnClicked(GameObject go)
	{
		// Opens the shared editor and then selects greeting mode; the voice handler below differs
		// only in the mode it sets.
		GameApp.GetUIManager().OpenWnd("GreetingEditWnd", true, true, eUILayer.MaxLayer);

		GreetingEditWnd wnd = GameApp.GetUIManager().GetWnd("GreetingEditWnd") as GreetingEditWnd;

		if (wnd != null)
		{
			wnd.SetEditMode(GreetEditMode.eGreet);
		}
	}

	private void OnEditVoiceBtnClicked(GameObject go)
	{
		GameApp.GetUIManager().OpenWnd("GreetingEditWnd", true, true, eUILayer.MaxLayer);

		GreetingEditWnd wnd = GameApp.GetUIManager().GetWnd("GreetingEditWnd") as GreetingEditWnd;

		if (wnd != null)
		{
			wnd.SetEditMode(GreetEditMode.eVoice);
		}
	}

	private void OnChangeNameClicked(GameObject go)
	{
		GameApp.GetUIManager().OpenWnd("ChangeNameWnd", true, true, eUILayer.MaxLayer);
	}
	#endregion
}
