/*
 * Holds one event monster's server record together with an optional list-row GameObject and an
 * optional single-monster view, keeps its countdown current, and decides which action (attack,
 * record or reward) its button performs. Init copies a TUserMonsterInfoList into the record, or
 * the second Init shares another item's record, and SetObject attaches the list row. While the
 * item is not removed, each Update recomputes the countdown from server time, pushes the data to
 * whichever views exist and lowers the attack cooldown. Polling IsCanRemove runs OutOfDateCheck,
 * which sets the removed flag once a state-dependent deadline plus MonTimeOut has passed. Clicks
 * go through OnOpBtnClicked or ExecuteOp, and ResponseReward marks the reward as collected.
 */
using System;
using System.Timers;
using UnityEngine;

// Monster items for attack
public class EventMonsterItem
{
	/// <summary>
	/// Grace period in seconds added to the reward, finish or escape time before OutOfDateCheck
	/// flags the item; with a reward time of 1000 the item stays until server time reaches 1300.
	/// </summary>
	const uint MonTimeOut = 300;
	/// <summary>
	/// Cooldown in seconds that Attack puts on mAtkTimer; UpdateAtkTimer subtracts frame time, so
	/// another attack needs about a second of Update calls.
	/// </summary>
	const float AtkDuration = 1.0f;
	public GameObject mObject;
	/// <summary>
	/// Component of the list row, found in SetObject; it stays null until a row is attached, and
	/// DataToCtrls and SetupState then skip it.
	/// </summary>
	MonTemplateControl mMonCtrl;
	/// <summary>
	/// Only OutOfDateCheck sets this and nothing resets it; once true, Update does nothing and
	/// IsCanRemove returns true.
	/// </summary>
	private bool mbIsRemoved = false;
	private bool mbIsCountdownStart = false;
	private int mCountDownTimer = 0;
	private float mRealStartTime = 0;
	private float mHelpDeltaTime = 0;
	private bool mbAskedData = false;
	private bool mbFromFriend = false;
	/// <summary>
	/// A reference shared with any item passed to the second Init, so changes made through one item
	/// show in the other.
	/// </summary>
	private EventMonsterRecord mRecord = new EventMonsterRecord();
	private MonsterHelpState mHelpState = 0;
	/// <summary>
	/// Derived from mbIsGetReward in the first Init, copied by the second, and set to eGot by
	/// ResponseReward.
	/// </summary>
	private MonsterRewardState mRewardState = 0;
	/// <summary>
	/// Recomputed by SetupState and SetUpStateForNotify; ExecuteOp, OnOpBtnClicked, Reward and
	/// CanReward all branch on it.
	/// </summary>
	private MonsterOpState mOpState = 0;
	/// <summary>
	/// Gates OnOpBtnClicked, so only the selected row reacts to a click.
	/// </summary>
	private bool mbIsSelected = false;
	private FocusOnTarget mFocusCtrl;
	private UIGrid mGrid;
	/// <summary>
	/// Set by either Init; IsNull and IsGotData read it to tell an item with data from an empty
	/// one.
	/// </summary>
	private bool mbIsDataInited = false;
	private SingleMonster mSingleMonCtrl;
	/// <summary>
	/// Starts at zero, so the first Attack is allowed at once.
	/// </summary>
	private float mAtkTimer = 0;

	public EventMonsterRecord RecordInfo
	{
		get
		{
			return mRecord;
		}
	}

	/// <summary>
	/// mTotalCountDown keeps the server's countdown as the fixed base from which CountDown later
	/// recomputes mCountDown using the find time.
	/// </summary>
	public void Init(TUserMonsterInfoList record, FocusOnTarget focusCtrl, UIGrid grid, bool bFromFriend, SingleMonster singleMonster = null)
	{
		mbFromFriend = bFromFriend;
		mRecord.mMonsterUUID = record.unMonsterUUID;
		mRecord.mMonsterType = record.uMonsterType;
		mRecord.mDamage = record.unDamage;
		mRecord.mATKCount = record.unATKCount;
		mRecord.mbIsGetReward = record.IsGetReward;
		mFocusCtrl = focusCtrl;
		mGrid = grid;

		mRecord.mCardDBID = record.unCardDBID;
		mRecord.mCardLevel = record.unCardLevel;
		mRecord.mCurrentHP = record.unCurrentHP;
		mRecord.mMaxHp	= record.unMaxHP;

		mRecord.mFindTime = record.unFindTime;
		mRecord.mFindUserID = record.unFindUserID;
		mRecord.mFindUserName = record.szFindUserName;

		mRecord.mTotalCountDown = record.unCountdown;
		mRecord.mCountDown = record.unCountdown;
		mRecord.mbIsAtked = record.uISATK;
		mRecord.mDeadTime = record.unDeadTime;
		mRecord.mRewardTime = record.unRewardTime;
		mRecord.mMapID = record.uMapID;

		// Any nonzero mbIsGetReward counts as collected.
		mRewardState = (mRecord.mbIsGetReward > 0) ? MonsterRewardState.eGot : MonsterRewardState.eToGet;

		mbIsCountdownStart = true;

		// Name and texture are filled only when the card id is found in the pet table; otherwise
		// they keep the record's defaults.
		DBPetData bPetData = DBManager.GetDBPet().GetPetData((int)mRecord.mCardDBID);

		if (bPetData != null)
		{
			mRecord.mMonsterName = GameApp.GetLocalization().GetText("CardNameLocal", bPetData.NameID);
			mRecord.mMonsterTex = bPetData.Card;
		}

		mRealStartTime = Time.realtimeSinceStartup;

		// Zero HP takes precedence over a zero countdown; when neither holds, mState keeps the
		// record's existing value.
		if (mRecord.mCurrentHP <= 0)
		{
			mRecord.mState = ((int)EventMonsterState.eDefeated);
		}
		else if (mRecord.mCountDown <= 0)
		{
			mRecord.mState = ((int)EventMonsterState.eEscaped);
		}

		mbIsDataInited = true;

		// When no single-monster view is given, only the list row (if any) is updated.
		mSingleMonCtrl = singleMonster;
	}

	// For my event objects
	public void Init(EventMonsterItem monItem)
	{
		// Copies the friend flag and reward state but shares the record object itself; the grid,
		// focus control and single-monster view of this item are left as they are.
		mbFromFriend = monItem.mbFromFriend;

		mRecord = monItem.mRecord;

		mRewardState = monItem.mRewardState;

		mbIsCountdownStart = true;

		mRealStartTime = Time.realtimeSinceStartup;

		mbIsDataInited = true;
	}

	public bool IsCanRemove()
	{
		// The timeout rules are evaluated on each call, so polling this method is what lets the
		// removed flag become true.
		OutOfDateCheck();

		return mbIsRemoved;
	}

	void Enabled(bool bEnabled)
	{
		mObject.SetActive(bEnabled);
	}

	public void SetSelected(bool bSelected)
	{
		mbIsSelected = bSelected;
	}

	public bool IsNull()
	{
		// True only for an item that has data and is not flagged removed but whose row is gone, as
		// after Remove; Unity's == null also holds for a destroyed object.
		return !mbIsRemoved && (mObject == null) && mbIsDataInited;
	}

	public bool IsRemoved()
	{
		return mbIsRemoved;
	}

	/// <summary>
	/// Returns false when no row is attached; the local position is read before Destroy so the
	/// focus control can adjust around the gap.
	/// </summary>
	public bool Remove()
	{
		if (mObject == null)
		{
			return false;
		}

		if (mGrid != null)
		{
			Debuger.Log("===================$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$");

			mGrid.Reposition();
		}

		Vector3 removedPos = mObject.transform.localPosition;

		GameObject.Destroy(mObject);


		mObject = null;

		if (mFocusCtrl != null)
		{
			mFocusCtrl.MissingItemPosition = removedPos;
			mFocusCtrl.AdjustAfterMissingItem();
		}

		return true;
	}

	/// <summary>
	/// A null object is ignored and the previous row stays attached.
	/// </summary>
	public void SetObject(GameObject obj)
	{
		if (obj != null)
		{
			mObject = obj;
			mMonCtrl = mObject.GetComponent<MonTemplateControl>();

			FocusableContents focCt = mObject.GetComponent<FocusableContents>();

			if (focCt != null)
			{
				// Clicks on the focused row are routed to OnOpBtnClicked.
				focCt.OnFocusedItemClicked = OnOpBtnClicked;
			}

			// Subtracting the find time from 9999999999999999 and padding to 16 digits makes later
			// finds produce smaller strings: find time 1000 gives "9999999999998999-" and 2000
			// gives "9999999999997999-", so name order puts newer finds first, with the UUID after
			// the dash.
			mObject.name = ((9999999999999999 - mRecord.mFindTime).ToString("d16")) + "-" + mRecord.mMonsterUUID.ToString();

			//Do not use Sort for if the GO name changed, the mGrid not work

			if (mGrid != null)
			{
				mGrid.Reposition();
			}
		}
	}

	public EventMonsterRecord GetMon()
	{
		return mRecord;
	}

	public bool IsUserEqual(uint userID)
	{
		return (mRecord.mFindUserID == userID);
	}

	public bool IsItemEqual(ulong monID)
	{
		return (mRecord.mMonsterUUID == monID);
	}

	public bool IsObjectEqual(GameObject obj)
	{
		if (mObject != null)
		{
			// Matching is by name, which encodes find time and UUID, so a different object with
			// the same name also matches.
			return (mObject.name == obj.name);
		}

		return false;
	}

	public ulong GetMonID()
	{
		return mRecord.mMonsterUUID;
	}

	/// <summary>
	/// Called every Update. The list row's total HP comes from the pet table at the card level and
	/// is 0 if the card is not found, while the single view uses the server's mMaxHp.
	/// </summary>
	private void DataToCtrls()
	{
		if (mRecord != null)
		{
			if (mMonCtrl != null)
			{
				mMonCtrl.SetTex(mRecord.mMonsterTex);
				mMonCtrl.SetItemName(mRecord.mMonsterName);
				mMonCtrl.SetFindTime(CommonFunc.SecondsToLocalTimeString(mRecord.mFindTime));
				mMonCtrl.SetFinderName(mRecord.mFindUserName);

				// Cal total
				uint totalHp = 0;

				DBPetData bPetData = DBManager.GetDBPet().GetPetData((int)mRecord.mCardDBID);
				if (bPetData != null)
				{
					totalHp = (uint)DBManager.GetDBPet().GetMonsterRealHp(bPetData, (int)mRecord.mCardLevel);
				}

				mMonCtrl.SetHPValue(mRecord.mCurrentHP, totalHp);
				mMonCtrl.SetCardLevel(mRecord.mCardLevel.ToString());
			}

			if (mSingleMonCtrl != null)
			{
				mSingleMonCtrl.SetTex(mRecord.mMonsterTex);
				mSingleMonCtrl.SetItemName(mRecord.mMonsterName);
				mSingleMonCtrl.SetFindTime(CommonFunc.SecondsToLocalTimeString(mRecord.mFindTime));
				mSingleMonCtrl.SetFinderName(mRecord.mFindUserName);

				uint totalHp = mRecord.mMaxHp;

				mSingleMonCtrl.SetHPValue(mRecord.mCurrentHP, totalHp);
				mSingleMonCtrl.SetCardLevel(mRecord.mCardLevel.ToString());
			}

			// Runs even when neither view exists, because it also recomputes mOpState.
			SetupState();
		}
	}

	/// <summary>
	/// First maps mState to an operation: undefeated gives Attack; defeated gives Record when
	/// mbIsAtked is 0 or 2, and Reward when it is 1 unless the reward was already collected;
	/// attacked and escaped give Record. Both branches are identical, so mbFromFriend does not
	/// change the result, and unlisted values leave mOpState unchanged. Then it sets the button
	/// label and the status text.
	/// </summary>
	private void SetupState()
	{
		// basic state: attack or record                                 
		if (!mbFromFriend)
		{
			// My event
			switch ((EventMonsterState)(mRecord.mState))
			{
			// Undefeated: Attack
				case EventMonsterState.eUnDefeated:
					{
						mOpState = MonsterOpState.eAttack;
					}
					break;
				// Defeated: Record / Reward
				case EventMonsterState.eDefeated:
					{
						switch (mRecord.mbIsAtked)
						{
							case 0:
								{
									mOpState = MonsterOpState.eRecord;
								}
								break;
							case 1:
								{
									// Got reward: Record
									// Not get Rwd:Reward
									switch (mRewardState)
									{
										case MonsterRewardState.eGot:
											{
												mOpState = MonsterOpState.eRecord;
											}
											break;
										case MonsterRewardState.eToGet:
											{
												mOpState = MonsterOpState.eReward;
											}
											break;
									}
								}
								break;
							case 2:
								{
									// Expired: Record
									mOpState = MonsterOpState.eRecord;
								}
								break;
						}
					}
					break;
				// Attacked: Record
				case EventMonsterState.eAttacked:
					{
						mOpState = MonsterOpState.eRecord;
					}
					break;
				// Escaped: Record
				case EventMonsterState.eEscaped:
					{
						mOpState = MonsterOpState.eRecord;
					}
					break;
			}
		}
		else
		{
			// Friend event
			switch ((EventMonsterState)(mRecord.mState))
			{
				// Undefeated: Attack
				case EventMonsterState.eUnDefeated:
					{
						mOpState = MonsterOpState.eAttack;
					}
					break;
				// Defeated: Record / Reward
				case EventMonsterState.eDefeated:
					{
						switch (mRecord.mbIsAtked)
						{
							case 0:
								{
									mOpState = MonsterOpState.eRecord;
								}
								break;
							case 1:
								{
									// Got reward: Record
									// Not get Rwd:Reward
									switch (mRewardState)
									{
										case MonsterRewardState.eGot:
											{
												mOpState = MonsterOpState.eRecord;
											}
											break;
										case MonsterRewardState.eToGet:
											{
												mOpState = MonsterOpState.eReward;
											}
											break;
									}
								}
								break;
							case 2:
								{
									// Expired: Record
									mOpState = MonsterOpState.eRecord;
								}
								break;
						}
					}
					break;
				// Attacked: Record
				case EventMonsterState.eAttacked:
					{
						mOpState = MonsterOpState.eRecord;
					}
					break;
				// Escaped: Record
				case EventMonsterState.eEscaped:
					{
						mOpState = MonsterOpState.eRecord;
					}
					break;
			}
		}

		// Then Op ctrl
		String opText = String.Empty;
		// Each operation shows its own localized label; the single view also receives the
		// operation so it can style the button.
		switch (mOpState)
		{
			case MonsterOpState.eAttack:
				{
					opText = GameApp.GetLocalization().GetText("UILocal", 30404);

					if (mMonCtrl != null)
					{
						mMonCtrl.SetOp(opText);
					}

					if (mSingleMonCtrl != null)
					{
						mSingleMonCtrl.SetOp(opText, mOpState);
					}
					else
					{
						Debuger.Log("KLAJSOLUJHOFSDUJHSLKFHSLKFJOIAJSLKWMSASILJWLKZLSDKJWIDJLSDKMJLIJSADNMLADJIDIJLKDJAl");
					}
				}
				break;
			case MonsterOpState.eRecord:
				{
					opText = GameApp.GetLocalization().GetText("UILocal", 30405);

					if (mMonCtrl != null)
					{
						mMonCtrl.SetOp(opText);
					}

					if (mSingleMonCtrl != null)
					{
						mSingleMonCtrl.SetOp(opText, mOpState);
					}
				}
				break;
			case MonsterOpState.eReward:
				{
					opText = GameApp.GetLocalization().GetText("UILocal", 30403);

					if (mMonCtrl != null)
					{
						mMonCtrl.SetOp(opText);
					}

					if (mSingleMonCtrl != null)
					{
						mSingleMonCtrl.SetOp(opText, mOpState);
					}
				}
				break;
		}

		// Defeated and escaped show fixed texts, while undefeated and attacked show the remaining
		// countdown followed by a localized suffix.
		switch ((EventMonsterState)(mRecord.mState))
		{
			case EventMonsterState.eDefeated:
				{
					String defText = GameApp.GetLocalization().GetText("UILocal", 30401);
					
					if (mMonCtrl != null)
					{
						mMonCtrl.SetStatus(defText);
					}
					
					if (mSingleMonCtrl != null)
					{
						mSingleMonCtrl.SetStatus(defText, (EventMonsterState)mRecord.mState);
					}
				}
				break;
			case EventMonsterState.eEscaped:
				{
					String defText = GameApp.GetLocalization().GetText("UILocal", 30402);
					
					if (mMonCtrl != null)
					{
						mMonCtrl.SetStatus(defText);
					}
					
					if (mSingleMonCtrl != null)
					{
						mSingleMonCtrl.SetStatus(defText, (EventMonsterState)mRecord.mState);
					}
				}
				break;
			case EventMonsterState.eUnDefeated:
			case EventMonsterState.eAttacked:
				{
					if (mMonCtrl != null)
					{
						Debuger.Log("Count down " + mRecord + " To String = " + CommonFunc.SecondsToString(mRecord.mCountDown));
						mMonCtrl.SetStatus(CommonFunc.SecondsToString(mRecord.mCountDown) + GameApp.GetLocalization().GetText("UILocal", 30131));
					}
					
					if (mSingleMonCtrl != null)
					{
						String sHoldStr = CommonFunc.Seconds2String(mRecord.mCountDown) + GameApp.GetLocalization().GetText("UILocal", 30131);
						// Drops the first character of the combined string before showing it in
						// the single view.
						sHoldStr = sHoldStr.Substring(1, sHoldStr.Length - 1);
						mSingleMonCtrl.SetStatus(sHoldStr, (EventMonsterState)mRecord.mState);
					}
					else
					{
						Debuger.Log("Single monster ctrl is null!!!!!!!!!!!!!!!!!!");
					}
				}
				break;
		}
	}

	/// <summary>
	/// Performs the same operation selection as the first half of SetupState without touching any
	/// view, so GetStateForNotify is current even for an item with no row.
	/// </summary>
	public void SetUpStateForNotify()
	{
		// basic state: attack or record                                 
		if (!mbFromFriend)
		{
			// My event
			switch ((EventMonsterState)(mRecord.mState))
			{
				// Undefeated: Attack
				case EventMonsterState.eUnDefeated:
					{
						mOpState = MonsterOpState.eAttack;
					}
					break;
				// Defeated: Record / Reward
				case EventMonsterState.eDefeated:
					{
						switch (mRecord.mbIsAtked)
						{
							case 0:
								{
									mOpState = MonsterOpState.eRecord;
								}
								break;
							case 1:
								{
									// Got reward: Record
									// Not get Rwd:Reward
									switch (mRewardState)
									{
										case MonsterRewardState.eGot:
											{
												mOpState = MonsterOpState.eRecord;
											}
											break;
										case MonsterRewardState.eToGet:
											{
												mOpState = MonsterOpState.eReward;
											}
											break;
									}
								}
								break;
							case 2:
								{
									// Expired: Record
									mOpState = MonsterOpState.eRecord;
								}
								break;
						}
					}
					break;
				// Attacked: Record
				case EventMonsterState.eAttacked:
					{
						mOpState = MonsterOpState.eRecord;
					}
					break;
				// Escaped: Record
				case EventMonsterState.eEscaped:
					{
						mOpState = MonsterOpState.eRecord;
					}
					break;
			}
		}
		else
		{
			// Friend event
			switch ((EventMonsterState)(mRecord.mState))
			{
				// Undefeated: Attack
				case EventMonsterState.eUnDefeated:
					{
						mOpState = MonsterOpState.eAttack;
					}
					break;
				// Defeated: Record / Reward
				case EventMonsterState.eDefeated:
					{
						switch (mRecord.mbIsAtked)
						{
							case 0:
								{
									mOpState = MonsterOpState.eRecord;
								}
								break;
							case 1:
								{
									// Got reward: Record
									// Not get Rwd:Reward
									switch (mRewardState)
									{
										case MonsterRewardState.eGot:
											{
												mOpState = MonsterOpState.eRecord;
											}
											break;
										case MonsterRewardState.eToGet:
											{
												mOpState = MonsterOpState.eReward;
											}
											break;
									}
								}
								break;
							case 2:
								{
									// Expired: Record
									mOpState = MonsterOpState.eRecord;
								}
								break;
						}
					}
					break;
				// Attacked: Record
				case EventMonsterState.eAttacked:
					{
						mOpState = MonsterOpState.eRecord;
					}
					break;
				// Escaped: Record
				case EventMonsterState.eEscaped:
					{
						mOpState = MonsterOpState.eRecord;
					}
					break;
			}
		}
	}

	public MonsterOpState GetStateForNotify()
	{
		return mOpState;
	}

	/// <summary>
	/// Acts like OnOpBtnClicked but ignores selection and reports a reward to MonstersInfoWnd when
	/// that window exists.
	/// </summary>
	public void ExecuteOp()
	{
		switch (mOpState)
		{
			case MonsterOpState.eAttack:
			{
				Attack();
			}
			break;
			case MonsterOpState.eRecord:
			{
				Record();
			}
			break;
			case MonsterOpState.eReward:
			{
				// 2 means the current user found the monster and 1 means someone else did; 0 is
				// returned only outside the reward state.
				int nRet = Reward();
		
				if (nRet > 0)
				{
					if (MonstersInfoWnd.Instance != null)
					{
						MonstersInfoWnd.Instance.AddShowCardEvent(nRet);
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Ignored unless the row is selected; a positive reward code is passed to UIPanelMon to show
	/// cards.
	/// </summary>
	private void OnOpBtnClicked(GameObject go)
	{
		if (!mbIsSelected)
		{
			return;
		}

		switch (mOpState)
		{
			case MonsterOpState.eAttack:
			{
				Attack();
			}
			break;
			case MonsterOpState.eRecord:
			{
				Record();
			}
			break;
			case MonsterOpState.eReward:
		    {
				// Ok msg is send first then the server data comes
				int nRet = Reward();
				
				if (nRet > 0)
				{
					UIPanelMon.Instance.AddShowCardEvent(nRet);
				}
			}
			break;
		}
	}

	/// <summary>
	/// The countdown is updated before the views so they show the fresh value; a removed item skips
	/// all three steps, including the attack timer.
	/// </summary>
	public void Update()
	{
		if (mbIsRemoved)
		{
			// Nothing
		}
		else
		{
			CountDown();
			DataToCtrls();

			UpdateAtkTimer();
		}
	}

	/*
	 * Checking if the state is timeout
	 * Downstream can only care about if get data
	 * */ 
	private void OutOfDateCheck()
	{
		// Three independent rules, any of which sets the removed flag: reward collected after
		// attacking expires at reward time plus MonTimeOut; the second rule uses the finish time
		// only when it is nonzero; mState 2 expires at find time plus total countdown plus
		// MonTimeOut.
		if (mRecord.mbIsAtked == 1 && mRewardState == MonsterRewardState.eGot && mRecord.mRewardTime > 0)
		{
			if (GlobalSetting.ServerTime.CompareTo(CommonFunc.SecondsToLocalTime(mRecord.mRewardTime + MonTimeOut)) >= 0)
			{
				mbIsRemoved = true;
			}
		}

		if ((mRecord.mbIsAtked == 2) ||
			(mRecord.mState == 1 && (mRecord.mbIsAtked == 0 || mRecord.mbIsGetReward != 0)))
		{
			// mDeadTime is the event finish time
			if (mRecord.mDeadTime > 0)
			{
				if (GlobalSetting.ServerTime.CompareTo(CommonFunc.SecondsToLocalTime(mRecord.mDeadTime + MonTimeOut)) >= 0)
				{
					mbIsRemoved = true;
				}
			}
		}

		// Value 2 is the one CountDown assigns on expiry; with find time 1000 and total 600 the
		// item is removed once server time reaches 1900.
		if (mRecord.mState == 2)
		{
			// If monster is escaped
			if (GlobalSetting.ServerTime.CompareTo(CommonFunc.SecondsToLocalTime(mRecord.mFindTime + mRecord.mTotalCountDown + MonTimeOut)) >= 0)
			{
				mbIsRemoved = true;
			}
		}
	}

	/// <summary>
	/// Runs only after Init, once the server clock is synchronized, and while HP is above zero.
	/// With find time 1000, total 600 and server time 1250, mCountDown becomes 350; at 1600 or
	/// later mState becomes 2 and mCountDown keeps its last value.
	/// </summary>
	private void CountDown()
	{
		if (mbIsCountdownStart && GlobalSetting.IsServerTimeSynchronized && mRecord.mCurrentHP > 0)
		{
			
			if (GlobalSetting.ServerTime.CompareTo(CommonFunc.SecondsToLocalTime(mRecord.mFindTime + mRecord.mTotalCountDown)) >= 0)
			{
				mRecord.mState = 2;
			}
			else
			{
				System.TimeSpan diffTime = GlobalSetting.ServerTime - CommonFunc.SecondsToLocalTime(mRecord.mFindTime);
				
				// TotalSeconds is truncated by the cast to uint, so partial seconds do not count
				// as elapsed.
				mRecord.mCountDown = mRecord.mTotalCountDown - (uint) diffTime.TotalSeconds;
					
				mHelpDeltaTime = 0;
			}
		}
	}

	public bool IsGotData()
	{
		return mbIsDataInited;
	}

	public bool CanAttack()
	{
		// Only HP and the expiry state are checked; the attack cooldown is not part of this test.
		if ((mRecord.mState != 2) && (mRecord.mCurrentHP > 0))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// If less than 0
	/// the attack button can work
	/// Or it cannot work
	/// </summary>
	private void UpdateAtkTimer()
	{
		// The timer keeps decreasing below zero; Attack only tests for zero or less.
		mAtkTimer -= Time.deltaTime;
	}

	/// <summary>
	/// Attack button impl
	/// hp == 0, not atk
	/// timer running, not atk
	/// </summary>
	public void Attack()
	{
		// hp
		if (mRecord.mCurrentHP > 0)
		{
			// Setting the cooldown before starting the encounter ignores repeated clicks within
			// AtkDuration; the record goes to the explore scene's extra data before
			// EncounterMonster starts with the monster's map id.
			if (mAtkTimer <= 0)
			{
				mAtkTimer = AtkDuration;

				ExploreScene exploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
				if (exploreScene != null)
				{
					exploreScene.GetExtraDataInfo().SetMonsterInfo(mRecord);
				}

				ExploreWnd.EncounterMonster(ExploreParam.eEncounterMonster_FromInfoPanel, mRecord.mMapID);

				Debuger.Log("================================================================ Begin to attack monster");

			}
		}
	}

	/// <summary>
	/// Opens the helper window first, then initializes the panel singleton with the shared record
	/// only if its instance exists at that point.
	/// </summary>
	private void Record()
	{
		// build msg to AtkHelper
		Debuger.Log("==================================================== Op Record");

		// UIWndAtkHlp
		// use singleton
		GameApp.GetUIManager().OpenWnd("BoxMonHelperWnd", true, true, eUILayer.MaxLayer);

		if (UIPanelAtkHlp.Instance != null)
		{
			UIPanelAtkHlp.Instance.Init(GetMon());
		}
	}

	/// <summary>
	/// Sends the request only in the reward state and does not change mRewardState; ResponseReward
	/// does that when the server answers. Returns 2 for the user's own find, 1 for another user's,
	/// 0 otherwise.
	/// </summary>
	public int Reward()
	{
		Debuger.Log("==================================================== Op Reward");

		if (mOpState == MonsterOpState.eReward)
		{
			// Send msg
			GameApp.GetNetManager().SendReqGetExploreReward(mRecord.mMonsterType, mRecord.mMonsterUUID);

			if (mRecord.mFindUserID == GameApp.GetMainRole().UserID)
			{
				return 2;
			}
			else
			{
				return 1;
			}
		}

		return 0;
	}

	/// <summary>
	/// Gives the same codes as Reward without sending anything.
	/// </summary>
	public int CanReward()
	{
		if (mOpState == MonsterOpState.eReward)
		{
			if (mRecord.mFindUserID == GameApp.GetMainRole().UserID)
			{
				return 2;
			}
			else
			{
				return 1;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// After this, SetupState picks Record for a defeated, attacked monster, and OutOfDateCheck's
	/// reward-time rule can remove the item.
	/// </summary>
	public void ResponseReward()
	{
		Debuger.Log("==================================================== Op Reward: ResponseReward");

		mRewardState = MonsterRewardState.eGot;
	}
}
