/*
 * Holds the logged-in player's account state as public fields. Create fills it from the login
 * notice, and the server-driven Update and Set methods keep it current afterwards. Most setters
 * only overwrite one field. The setters for gold, diamonds, VIP cards and their times, boxes,
 * prestige and several currencies also invoke a matching delegate, so subscribed UI can refresh; a
 * delegate with no subscriber is skipped by its null check. Card placement and captain flags are
 * pushed into the CardData singleton rather than kept here. MaxAP and the fragment counts are
 * recomputed on every read, and Clear zeroes most fields plus the local mail so the object can be
 * reused.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Inherits from PsCreature, whose Release destroys the game object that Create makes here and
/// drops its SquComp reference.
/// </summary>
public class MainRole : PsCreature
{
    public uint UserID;
    public byte RaceID;
    public string PlayerName;
    public byte Sex;
    public uint PlayerPicID;
    public byte Level;
    public uint Exp;
    public uint CostCurrent;
    public uint CostMax;
    public int Gold;
    public uint MagicCardNum;
    public int DiamondNum;
    public uint AP;
    public uint StarNum;
    public uint VIPLevel;
    public uint CardSlotNum;
    public uint GoldEgg;
    public uint SilverEgg;
    public uint CopperEgg;
    public uint EggExchangeScore;
    /// <summary>
    /// Nine fragment slots, addressed by fragment id minus one in UpdateFragment. UpdateBasicInfo
    /// and InitRoleDataArray each copy exactly nine entries, so their source arrays need at least
    /// nine.
    /// </summary>
    public uint[] MagicCardChip = new uint[9];

    public List<ulong> RoleEquipList = new List<ulong>();

    public uint IsFragementFull; 
    public string GreetingMsg;
    public byte GreetingAudio;
    public ushort TotalStar;
    public uint ApRestorePotionNum;
    public uint ApPaidNum;
    public uint MaxFriendNum;
    public bool IsFirstTimeLogin;
    public bool IsChangeName;
    /// <summary>
    /// AP gained by the latest level-up. CheckLevelUpApChange reads it, and a positive value means
    /// the level-up window is still owed. It is zeroed only when that window is opened or by Clear.
    /// </summary>
    public int lvUpGainAP;

    public uint MaxAP
    {
        // Nothing is cached, so a VIPLevel change from UpdateVIP shows up on the next read.
        get
        {
            // Looks up the VIP table by the current level; the result adds to a base of 30, e.g.
            // an addition of 20 gives 50.
            uint apAddition = DBManager.GetDBVIP().GetVIPDataByID((int)VIPLevel).PhySicalMax;
            return 30 + apAddition;
        }
    }

    public int MaxSilverFragmentNum
    {
        get
        {
            // This is the number of fragment slots (9), not a count of owned fragments.
            return this.MagicCardChip.Length;
        }
    }

    /// <summary>
    /// With a mask of 0 this returns true for any num, since num &amp; 0 is 0 and equals the mask.
    /// </summary>
    bool _IsRecharge(uint num, uint maskNO)
    {
        // True only when every bit of maskNO is set in num, e.g. num 0b0110 with mask 0b0100 is
        // true, with mask 0b1001 false.
        uint temp = num & maskNO;
        if (temp == maskNO)
            return true;
        return false;
    }
    /// <summary>
    /// Keeps the first-charge state locally and hands the same value to the RoleRecharge
    /// singleton's mark data. Clear later resets only the local field.
    /// </summary>
    public void SetFirstRecharge(uint data) {
        m_firstChargeState = data;
		RoleRecharge.Instance().SetMarkData(data);
	}
	

    
    public int CurrentSilverFragmentNum
    {
        // Each uint slot is cast to int before adding. If slots are only ever written by
        // UpdateFragment, each holds 0 or 1, and the sum is the number of collected slots; for
        // example, four set slots give 4.
        get
        {
            int fragmentCount = 0;
            // Sums the per-slot counts of all nine fragment slots.
            for (int i = 0; i < MagicCardChip.Length;++i )
            {
                fragmentCount += (int)MagicCardChip[i];
            }

            return fragmentCount;
        }
    }
    /// <summary>
    /// Written as a float converted from the server's uint in Init and UpdateCoolingTime.
    /// </summary>
    public float CoolingTime;
    public uint ExplorePoint;
    public uint RemainPaidDiamond;
    public uint NeedDiamondForNextVIPLevel;
    public uint SignDayCount;
    public int CurrLvl;
    public int CurrCost;
    public int Currfriendnum;
    public int Currcardnum;
    public uint UPushMask;//推送选项
    public uint UPVPCDEndTime;
    public uint UPVPTodayCount;
    public uint UPVPBuyCount;
    public int IPrestige;//声望值
    public uint KILL_MONS_FORGE;
    public uint Buy_mopup_count;
    public uint BonusExploreCount;  // 多探索次数
    public uint m_openHighStarGoldEgg;//已开金蛋数量
    public uint m_openHighStarSilverEgg;//已开银蛋数量
    public uint m_scrollCount;//卷轴数量
    public uint m_mopUpCount;//免战牌数量
    public uint buyEnergyNumToday;//每日能量购买次数
    public uint PhoneGiftState;
    public uint m_equipChipsCount;//装备碎片数量
    public uint m_stoneGeneral;//一般强化石数量
    public uint m_stoneAdvanced;//高级强化石数量
    public uint m_stoneSuper;//超级强化石数量
    public uint m_crystalGreen;//绿色水晶数量
    public uint m_crystalBlue;//蓝色水晶数量
    public uint m_crystalPurple;//紫色水晶数量
    public uint m_crystalGold;//金色水晶数量
    public uint m_superWeekVipTime;//超级周卡时间
    public uint m_monthVipTime;//月卡时间
    public byte m_weekVip;//周卡是否激活，1：激活，0：没有激活
    public uint m_weekVipTime;//周卡时间
    public byte m_superWeekVip;//超级周卡
    public byte m_monthVip;//月卡是否激活，1：激活，0：没有激活
    public byte m_doneTimePrize;//0：未领取，>0：已领取
    public uint m_firstChargeState;// 0:无状态，1：领取，2：翻牌，3：全部完成
    public int GoldBox;
    public int SilverBox;
    public uint MYSTICAL_SHOP_TOKEN;
    public uint CARD_SOUL;
    public uint EQUIP_DISTILLATE;
    public uint m_drawCardTicketGold;
    public uint m_goldDrawCardCount;
    public bool IsCanPrayGuanYin;
    public byte NowChoseTeam;

    #region 信件相关
    /// <summary>
    /// 玩家本地记录的邮件信息
    /// </summary>
    private PlayerMail _playerMail = new PlayerMail();
    /// <summary>
    /// Backed by a field that is created with the object and never reassigned, so callers always
    /// get the same PlayerMail instance. Clear empties it rather than replacing it.
    /// </summary>
    public PlayerMail LocalPlayerMail
    {
        get
        {
            return _playerMail;
        }
    }

    /// <summary>
    /// Plain auto-properties: no method in this class sets them, and Clear leaves them untouched.
    /// </summary>
    public long MaxServerMailID { get; set; }
    public long MaxClientMailID { get; set; }
    #endregion

    /// <summary>
    /// Each delegate is invoked synchronously inside its setter after the field has been written,
    /// so a handler reading MainRole already sees the new value.
    /// </summary>
    public delegate void UInt16Delegate(UInt16 num);
    public UInt16Delegate OnTotalStarChanged;

    public delegate void IntDelegate(int value);
    public IntDelegate OnGoldChanged;
    public IntDelegate OntDiamondNumChanged;
    public IntDelegate OnMonthVIPChanged;
    public IntDelegate OnWeekVIPChanged;
    public IntDelegate OnSuperWeekVipChanged;
    public IntDelegate OnNeedDiamondForNextVIPLevelChanged;
    public IntDelegate OnVipChanged;
    public IntDelegate OnGoldBoxChanged;
    public IntDelegate OnSilverBoxChanged;
    public IntDelegate OnIPrestigeChanged;
    /// <summary>
    /// These three take the uint value unchanged, while the IntDelegate events above receive values
    /// cast to int.
    /// </summary>
    public UIDelegate.UintDelegate OnCardSoulChanged;
    public UIDelegate.UintDelegate OnMYSTICAL_SHOP_TOKEN_Changed;
    public UIDelegate.UintDelegate OnEQUIP_DISTILLATChanged;

    public delegate void BoolDelegate(bool status);
    public BoolDelegate OnLevelUpStatusChanged;
    public IntDelegate OnKillMonsForgeChanged;

    #region public functions
    /// <summary>
    /// 主角初始化
    /// </summary>
    /// <param name="roleData"></param>
    /// <returns></returns>
     public bool Create(TNtyLoginInitInfor roleData)
     {
         // The game object and network id are set before Init so that later steps can rely on
         // them.
         m_ObjInstance = new GameObject();
         m_NetObjectID = roleData.uUserId;
         Init(roleData);
         InitComp();

         return true;
     }
     /// <summary>
     /// 初始化组件
     /// </summary>
     private void InitComp()
     {
     }

    /// <summary>
    /// 初始化角色
    /// </summary>
    /// <param name="roleData"></param>
    private void Init(TNtyLoginInitInfor roleData)
     {
        UserID = roleData.uUserId;
        RaceID = roleData.uRaceID;
        PlayerName = roleData.strPlayerName;
        Sex = roleData.uSex;
        PlayerPicID = roleData.unPlayerPicID;
        Level = roleData.uLevel;
        Exp = roleData.uExp;
        CostCurrent = roleData.unCostCurrent;
        CostMax = roleData.unCostMax;
        Gold = roleData.iGold;
        MagicCardNum = roleData.unMagicCard;
        DiamondNum = (int)roleData.Diamond;
        StarNum = roleData.unStarTotalNum;
        AP = roleData.unApCurrent;
        VIPLevel = roleData.unVIPLevel;
        RemainPaidDiamond = roleData.unRemainPaidDiamond;
        NeedDiamondForNextVIPLevel = roleData.unNeedDiamondForNextVIPLevel;
        CardSlotNum = 0;
        GoldEgg = 0;
        SilverEgg = 0;
        CopperEgg = 0;
        ApRestorePotionNum = roleData.unAPRestorePotion;
        ApPaidNum = roleData.unPotionUsedNum;
        SignDayCount = (uint)roleData.nSignNum;
        MaxFriendNum = roleData.unFriendNumMax;
        // Any non-zero rename count sets the rename flag.
        IsChangeName = Convert.ToBoolean(roleData.uModifyPlayerNameNum);
        CoolingTime = (float)roleData.unCoolingTime;
        m_superWeekVip = roleData.m_superWeekVip;
        m_superWeekVipTime = roleData.m_superWeekVipTime;
        m_monthVip = roleData.m_monthVip;
        m_monthVipTime = roleData.m_monthVipTime;
        // The week card flag is always reset to 0 at login, while its time comes from the server;
        // GetMonthCardVIP reads the week card from the time instead.
        m_weekVip = 0;
        m_weekVipTime = roleData.m_weekVipTime;
        // Here the super week and month delegates receive their flags, but the week delegate
        // receives the time value. Listeners of OnMonthVIPChanged and OnSuperWeekVipChanged can
        // also receive times later, from the matching time setters.
        if (OnSuperWeekVipChanged != null)
            OnSuperWeekVipChanged(m_superWeekVip);

        if (OnWeekVIPChanged != null)
            OnWeekVIPChanged((int)m_weekVipTime);

        if (OnMonthVIPChanged != null)
            OnMonthVIPChanged(m_monthVip);

        // These four setters only assign fields and raise no events.
        UpdatePushMask(roleData.uPushMask);
        UpdateRankPVPBuyCount(roleData.m_uRankPVPBuyCount);
        UpdateRankPVPCDEndTime(roleData.m_uRankPVPCDEndTime);
        UpdateRankPVPTodayCount(roleData.m_uRankPVPTodayCount);

        // An empty greeting from the server is replaced by the localized default text.
        GreetingMsg = roleData.szGreetingWords.Length > 0 ? roleData.szGreetingWords : GameApp.GetLocalization().GetText("TipsLocal", "202");

        // Shares its setter with later runtime updates, so the daily energy purchase count has one
        // write path.
        UpdateEnergyBuyNum(roleData.m_buyEnergy); 

    }
    /// <summary>
    /// TotalStar is a ushort kept apart from StarNum, which only the login and basic-info snapshots
    /// set.
    /// </summary>
    public void UpdateTotalStarNum(ushort totalStarNum)
    {
        TotalStar = totalStarNum;
        if (OnTotalStarChanged != null)
        {
            OnTotalStarChanged(TotalStar);
        }
    }
    /// <summary>
    /// Applies a full snapshot. Unlike Init, it takes egg counts from the message, copies the
    /// fragment slots, and registers the twelve location cards in CardData. It does not touch the
    /// VIP card fields, greeting or RemainPaidDiamond, and it raises only the diamond and gold
    /// events, after all fields are set.
    /// </summary>
    public void UpdateBasicInfo(TNtyMsgPlayerBaseInfo basicInfo, TNtyMsgPlayerBaseInfo_Array basicInfoArray)
    {
        UserID = basicInfo.uUserId;
        RaceID = basicInfo.uRaceID;
        PlayerName = basicInfo.strPlayerName;
        Sex = basicInfo.uSex;
        PlayerPicID = basicInfo.unPlayerPicID;
        Level = basicInfo.uLevel;
        Exp = basicInfo.uExp;
        CostCurrent = basicInfo.unCostCurrent;
        CostMax = basicInfo.unCostMax;
        Gold = basicInfo.iGold;
        DiamondNum = (int)basicInfo.Diamond;
        StarNum = basicInfo.unStarTotalNum;
        AP = basicInfo.unApCurrent;
        VIPLevel = basicInfo.unVIPLevel;
        CardSlotNum = 0;
        GoldEgg = basicInfo.unGoldEgg;
        SilverEgg = basicInfo.unSilverEgg;
        CopperEgg = basicInfo.unCopperEgg;
        MaxFriendNum = basicInfo.unFriendNumMax;
        UpdatePushMask(basicInfo.uPushMask);
        UpdateRankPVPBuyCount(basicInfo.m_uRankPVPBuyCount);
        UpdateRankPVPCDEndTime(basicInfo.m_uRankPVPCDEndTime);
        UpdateRankPVPTodayCount(basicInfo.m_uRankPVPTodayCount);
        
        /// 碎片个数与碎片状态
        for (int i = 0; i < MagicCardChip.Length; i++)
        {
            MagicCardChip[i] = basicInfoArray.MagicCardChip[i];
        }

        ApRestorePotionNum = basicInfo.unAPRestorePotion;
        ApPaidNum = basicInfo.unPotionUsedNum;

        ///更新英雄信息


        for (int i = 0; i < 12; ++i)
        {
            // Locations are passed 1-based, so index 0 becomes location 1. Within each pass the
            // UUID lookup below runs after AddCard for that same UUID.
            CardData.Instance().AddCard(basicInfoArray.LocationCard[i], basicInfoArray.LocationCardUUID[i], basicInfoArray.LocationCardLv[i],i+1);

            // A captain id of 0 means no captain, so the check skips any card match.
            if (basicInfo.unCaptainID != 0 && basicInfoArray.LocationCard[i] == basicInfo.unCaptainID)
            {
                Pet temPet = CardData.Instance().GetCardByUniqueID(basicInfoArray.LocationCardUUID[i]);
                if (temPet != null)
                    temPet.IsCaptain = true;
                else
                    Debuger.LogWarning("error uuID  " + basicInfoArray.LocationCardUUID[i]);
            }
           
        }

        if (OntDiamondNumChanged != null)
        {
            OntDiamondNumChanged(DiamondNum);
        }

        if (OnGoldChanged != null)
        {
            OnGoldChanged(Gold);
        }
    }

    /// <summary>
    /// Overwrites all nine fragment slots from the login acknowledgement and notifies no listener.
    /// </summary>
    public void InitRoleDataArray(GS_TAckMsgLoginGame_Array array)
    {
        for (int i = 0; i < MagicCardChip.Length; ++i)
        {
            MagicCardChip[i] = array.MagicCardChip[i];
        }
    }

    /// <summary>
    /// Builds a map from location to UUID for occupied locations whose cards CardData knows, sets
    /// each such card's battled location in the range 1..12, and hands the whole map to CardData
    /// once, after the loop. For example, captainLocation 3 flags the card at index 2. A
    /// captainLocation of 0 flags none, since every location is at least 1.
    /// </summary>
    public void InitBattledCard(GSTAckMsgUserCardBattledInfo_Array data,byte captainLocation)
    {
        Dictionary<int, ulong> Cards = new Dictionary<int, ulong>();
        for (int i = 0; i < 12; ++i)
        {
            // A UUID of 0 marks an empty location; cards unknown to CardData are skipped without
            // being recorded.
            if (data.unBattledCardUUID[i] > 0)
            {
                Pet card = CardData.Instance().GetCardByUniqueID(data.unBattledCardUUID[i]);
                if (card == null)
                    continue;
                card.m_iBattledLocation = i + 1;

                if (i+1 == captainLocation) {
                    card.IsCaptain = true;
                }
                  
                // Each location index is visited once, so the key is never duplicated and Add
                // cannot throw here.
                Cards.Add(i+1, data.unBattledCardUUID[i]);
            }
        }
        CardData.Instance().UpdateCardBattled(Cards);
    }

    public void UpdateGoldNum(int goldNum)
    {
        // Stores first and then notifies, so a handler can read Gold or use the argument
        // interchangeably.
        Gold = goldNum;

        if (OnGoldChanged != null)
        {
            OnGoldChanged(Gold);
        }
    }

    public void UpdateAP(uint ap)
    {
        this.AP = ap;
    }

    public void UpdateLevel(uint level)
    {
        // Level is a byte, so the cast keeps only the low 8 bits; for example, 300 becomes 44.
        this.Level = (byte)level;
    }

    public void UpdateCurExp(uint exp)
    {
        this.Exp = exp;
    }

    public void UpdateStarNum(uint starNum)
    {
        this.StarNum = starNum;
    }

    public void UpdateCurCost(uint curCost)
    {
        this.CostCurrent = curCost;
    }

    public void UpdateCardSlot(uint slot)
    {
        this.CardSlotNum = slot;
    }

    public void UpdateCostMax(uint costMax)
    {
        this.CostMax = costMax;
    }

    public void UpdateFragment(uint fragmentID)
    {
        // Fragment ids are 1-based (1..9); other ids are ignored. The slot is set to 1, not
        // incremented.
        if (fragmentID >= 1 && fragmentID <= 9)
        {
            MagicCardChip[fragmentID-1] = 1;
        }


    }

    public void UpdateFragmentFull(uint isFragmentFull)
    {
        IsFragementFull = isFragmentFull;
    }

    public void UpdateSilverEgg(uint silverEgg)
    {
        SilverEgg = silverEgg;
    }

    public void UpdateDiamond(int diamondNum)
    {
        // The event receives the argument, which equals the stored DiamondNum at this point.
        DiamondNum = diamondNum;
        if (OntDiamondNumChanged != null)
        {
            OntDiamondNumChanged(diamondNum);
        }
    }

    public void UpdateApRestorePotionNum(uint potionNum)
    {
        ApRestorePotionNum = potionNum;
    }

    public void UpdateApPaidNum(uint apPaidNum)
    {
        ApPaidNum = apPaidNum;
    }

    public void UpdateEnergyBuyNum(uint energyBuyNum) {
        this.buyEnergyNumToday = energyBuyNum;
    }

    public void UpdateMaxFriendNum(uint maxFriendNum)
    {
        MaxFriendNum = maxFriendNum;
    }
    /// <summary>
    /// This setter and the stone and crystal setters below only assign; they raise no event, so UI
    /// showing these counts has to read the fields again itself.
    /// </summary>
    public void UpdateequipChipsCount(uint  m_equipChipsCountNum)
    {
        m_equipChipsCount = m_equipChipsCountNum;
    }
    public void Updatem_stoneGeneral(uint Num)
    {
        m_stoneGeneral = Num;
    }
    public void Updatem_stoneAdvanced(uint Num)
    {
        m_stoneAdvanced = Num;
    }
        public void Updatm_stoneSuper(uint Num)
    {
        m_stoneSuper = Num;
    }
        public void Updatem_crystalGreen(uint Num)
    {
        m_crystalGreen = Num;
    }
        public void Updatem_crystalBlue(uint Num)
    {
        m_crystalBlue = Num;
    }
    public void Updatem_crystalPurple(uint Num)
    {
        m_crystalPurple = Num;
    }
    public void Updatem_crystalGold(uint Num)
    {
        m_crystalGold = Num;
    }
    /// <summary>
    /// The argument is not stored; this only re-sends the current week card time to listeners.
    /// </summary>
    public void Updatem_weekVip(uint Num)
    {
        if (OnWeekVIPChanged != null)
            OnWeekVIPChanged((int)m_weekVipTime);
    }
    /// <summary>
    /// The byte cast keeps the low 8 bits of the flag. Listeners of OnSuperWeekVipChanged get the
    /// flag here but the time from Updatem_SuperWeekVipTime, so one handler sees both kinds of
    /// value.
    /// </summary>
    public void Updatem_SuperWeekVip(uint num)
    {
        m_superWeekVip = (byte)num;
        if (OnSuperWeekVipChanged != null)
            OnSuperWeekVipChanged(m_superWeekVip);
    }
    public void Updatemm_monthVip(uint Num)
    {
        m_monthVip = (byte)Num;
        if (OnMonthVIPChanged != null)
            OnMonthVIPChanged(m_monthVip);
    }
    /// <summary>
    /// This time is what GetMonthCardVIP(1) tests, so a non-zero value makes the week card read as
    /// active.
    /// </summary>
    public void Updatem_weekVipTime(uint Num)
    {
        m_weekVipTime = Num;
        if (OnWeekVIPChanged != null)
            OnWeekVIPChanged((int)Num);
    }
    public void Updatem_monthVipTime(uint Num)
    {
        m_monthVipTime = Num;
        // Passes the time to the same event that Updatemm_monthVip fires with the flag.
        if (OnMonthVIPChanged != null)
            OnMonthVIPChanged((int)m_monthVipTime);
    }
    public void Updatem_SuperWeekVipTime(uint Num)
    {
        m_superWeekVipTime = Num;
        if (OnSuperWeekVipChanged != null)
            OnSuperWeekVipChanged((int)Num);
    }

    public void Updatem_donePrize(byte Thism_doneTimePrize)
    {
        m_doneTimePrize = Thism_doneTimePrize;
        // Records the claim moment in game time for the guide reward timer.
        HUDWnd.BegianGuideRawardTime = Time.time;
    }

    public void Update_MYSTICAL_SHOP_TOKEN(uint num) {
        MYSTICAL_SHOP_TOKEN = num;
        // Each of the three currency setters here stores the value and then passes the same uint
        // to its own delegate.
        if (OnMYSTICAL_SHOP_TOKEN_Changed != null) {
            OnMYSTICAL_SHOP_TOKEN_Changed(num);
        }
    }
    public void Update_CARD_SOUL(uint num)
    {
        CARD_SOUL = num;
        if (OnCardSoulChanged != null)
        {
            OnCardSoulChanged(num);
        }
    }
    public void Update_EQUIP_DISTILLATE(uint num)
    {
        EQUIP_DISTILLATE = num;
        if (OnEQUIP_DISTILLATChanged != null)
        {
            OnEQUIP_DISTILLATChanged(num);
        }
    }
    public void CheckLevelUpApChange()
    {
        Debuger.LogWarning("lvUpGainAP" + lvUpGainAP);
        // The gained AP is kept for later when the level, mop-up or idle explore window is open;
        // otherwise the level-up window opens and the value is cleared.
        if (lvUpGainAP > 0)
        {
            //如果打开了秘境探索的界面就不弹窗，方法表现探索状态
            if ((GameApp.GetUIManager().GetWnd("LevelWnd").IsOpen() && ((LevelWnd)GameApp.GetUIManager().GetWnd("LevelWnd")).fightTypeNow != enGameFightType.GAME_FIGHT_TYPE_TEN)
            || GameApp.GetUIManager().GetWnd("SaoDangWnd").IsOpen()
            || (GameApp.GetUIManager().GetWnd("ExploreWnd").IsOpen() && GameApp.GetUIManager().GetWnd("ExploreWnd").IsActive() && !ExploreWnd.Instance.IsExploring))
            {
                // On this branch lvUpGainAP is left unchanged, so a later call made while none of
                // these windows is open still shows the level-up window.
                MiscData.Instance().LvUpGainAP = lvUpGainAP;
            }
            else
            {

                // LevelWnd defers only when its fight type is not GAME_FIGHT_TYPE_TEN; in that
                // fight type this branch runs even though the window is open. The gain is cleared
                // right after the window is requested, so each gain opens it once.
                GameApp.GetUIManager().OpenWnd("LevelUpWnd", true, true, eUILayer.MaxLayer);
                lvUpGainAP = 0;
            }
        }
    }

    public void UpdateCoolingTime(uint newValue)
    {
        // Conversion to float is exact only up to 16,777,216; larger server values get rounded.
        CoolingTime = (float)newValue;
    }

   

    #region VIP相关

    public bool IsChargedRMB()
    {
        // Counts as charged when either the VIP level or the remaining paid diamonds is non-zero.
        return VIPLevel == 0 && RemainPaidDiamond == 0 ? false : true;
    }

    public void UpdatePushMask(uint mask)
    {
        UPushMask = mask;
    }

    public void UpdateRankPVPCDEndTime(uint cdEndTime)
    {
        UPVPCDEndTime = cdEndTime;
    }

    public void UpdateRankPVPBuyCount(uint count)
    {
        UPVPBuyCount = count;
    }

    public void UpdateRankPVPTodayCount(uint count)
    {
        UPVPTodayCount = count;
    }

    public void UpdatePrestige(int count)
    {
        // Stores first, then refreshes the prestige shop and PVP windows only if they are open,
        // and last notifies listeners with the same count.
        IPrestige = count;

        PrestigeShopWnd prestigeShopWnd = GameApp.GetUIManager().GetWnd("PrestigeShopWnd") as PrestigeShopWnd;
        // Both windows are looked up by name and dereferenced directly, so they must be registered
        // with the UI manager.
        if (prestigeShopWnd.IsOpen())
        {
            prestigeShopWnd.UpdatePrestige();
        }
        PVPWnd wnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
        if (wnd.IsOpen())
        {
            wnd.UpdateCurPrestige();
        }
        if (OnIPrestigeChanged != null)
        {
            OnIPrestigeChanged(count);
        }
    }


    #endregion



    #region 宝箱

    public void UpdateGoldBox(uint num)
    {
        // Unchecked cast: a num above int.MaxValue becomes a negative box count. The silver setter
        // below does the same.
        GoldBox = (int)num;
        if (OnGoldBoxChanged != null)
        {
            OnGoldBoxChanged(GoldBox);
        }
    }

    public void UpdateSilverBox(uint num)
    {
        SilverBox = (int)num;
        if (OnSilverBoxChanged != null)
        {
            OnSilverBoxChanged(SilverBox);
        }
    }
    /// <summary>
    /// 获取对应类型的摸金蛋数量
    /// </summary>
    /// <param name="type">摸金蛋类型</param>
    /// <returns>对应类型摸金蛋的数量</returns>
    public int GetMoonLightBoxNum(MoonLightTreasureTypeEnum type)
    {
        // Any type other than Gold or Silver yields 0, the same as owning no boxes.
        int boxCount = 0;
        switch (type)
        {
            case MoonLightTreasureTypeEnum.Gold:
                boxCount = GoldBox;
                break;
            case MoonLightTreasureTypeEnum.Silver:
                boxCount = SilverBox;
                break;
            default:
                boxCount = 0;
                break;
        }
        return boxCount;
    }

    #endregion

    public void Clear()
    {
        // No events are raised while resetting, so subscribed UI keeps showing old values until
        // the next setter fires. MagicCardChip, RoleEquipList, the super week card flag and time,
        // ExplorePoint, Buy_mopup_count, BonusExploreCount, PhoneGiftState, the draw-card fields,
        // IsCanPrayGuanYin, NowChoseTeam and both mail ids are not reset here.
        UserID = 0;
        RaceID = 0;
        PlayerName = string.Empty;
        Sex = 0;
        PlayerPicID = 0;
        Level = 0;
        Exp = 0;
        CostCurrent = 0;
        CostMax = 0;
        Gold = 0;
        MagicCardNum = 0;
        DiamondNum = 0;
        AP = 0;
        StarNum = 0;
        VIPLevel = 0;
        CardSlotNum = 0;
        GoldEgg = 0;
        SilverEgg = 0;
        CopperEgg = 0;
        EggExchangeScore = 0;
        IsFragementFull = 0;
        GreetingMsg = string.Empty;
        GreetingAudio = 0;
        TotalStar = 0;
        ApRestorePotionNum = 0;
        ApPaidNum = 0;
        MaxFriendNum = 0;
        IsFirstTimeLogin = false;
        IsChangeName = false;
        lvUpGainAP = 0;
        CoolingTime = 0;
        RemainPaidDiamond = 0;
        NeedDiamondForNextVIPLevel = 0;
        SignDayCount = 0;
        CurrLvl = 0;
        CurrCost = 0;
        Currfriendnum = 0;
        Currcardnum = 0;
        UPushMask = 0;//推送选项
        UPVPCDEndTime = 0;
        UPVPTodayCount = 0;
        UPVPBuyCount = 0;
        IPrestige = 0;//声望值
        KILL_MONS_FORGE = 0;
        m_openHighStarGoldEgg = 0;//已开金蛋数量
        m_openHighStarSilverEgg = 0;//已开银蛋数量
        m_scrollCount = 0;//卷轴数量
        m_mopUpCount = 0;//免战牌数量
        buyEnergyNumToday = 0;//每日能量购买次数
        m_equipChipsCount = 0;//装备碎片数量
        m_stoneGeneral = 0;//一般强化石数量
        m_stoneAdvanced = 0;//高级强化石数量
        m_stoneSuper = 0;//超级强化石数量
        m_crystalGreen = 0;//绿色水晶数量
        m_crystalBlue = 0;//蓝色水晶数量
        m_crystalPurple = 0;//紫色水晶数量
        m_crystalGold = 0;//金色水晶数量
        m_weekVip = 0;//周卡是否激活，1：激活，0：没有激活
        m_monthVip = 0;//月卡是否激活，1：激活，0：没有激活
        m_weekVipTime = 0;//周卡时间
        m_monthVipTime = 0;//月卡时间
        m_doneTimePrize = 0;//0：未领取，>0：已领取
        m_firstChargeState = 0;// 0:无状态，1：领取，2：翻牌，3：全部完成
        GoldBox = 0;
        SilverBox = 0;
        MYSTICAL_SHOP_TOKEN = 0;
        CARD_SOUL = 0;
        EQUIP_DISTILLATE = 0;
        // Also clears the locally stored mail; the event delegates are not reset.
        LocalPlayerMail.ClearALL();

    }

    public void UPdateKILL_MONS_FORGE(uint value) {
        this.KILL_MONS_FORGE = value;
        if (OnKillMonsForgeChanged != null) {
            // The listener receives the value cast to int, so values above int.MaxValue arrive
            // negative.
            this.OnKillMonsForgeChanged((int)value);
        }
    }

    public void Set_m_openHighStarGoldEgg(uint Num)
    {
        // Stores one less than the value received; a value of 0 wraps round to uint.MaxValue.
        m_openHighStarGoldEgg = Num-1;
    }
    public void Set_m_openHighStarSilverEgg(uint Num)
    {
       // Same one-less storage as the gold egg counter, including the wrap to uint.MaxValue when
       // Num is 0.
       m_openHighStarSilverEgg = Num-1;
    }

    public void UpdateNeedDiamondForNextVIffPLevel(uint num) {
        // Stores the uint and notifies with it cast to int.
        NeedDiamondForNextVIPLevel = num;
        if (OnNeedDiamondForNextVIPLevelChanged != null) {
            OnNeedDiamondForNextVIPLevelChanged((int)num);
        }
    }
    public void UpdateVIP(byte vip) {
        // MaxAP and IsChargedRMB both read VIPLevel directly, so they reflect this value as soon
        // as it is stored.
        VIPLevel = vip;
        if (OnVipChanged != null) {
            OnVipChanged((int)VIPLevel);
        }
    }
    /// <summary>
    /// Type 1 is the week card, judged active by a non-zero time; 2 the month card; 3 the super
    /// week card; any other type gives 0.
    /// </summary>
    public byte GetMonthCardVIP(byte type) {
        switch (type)
        {
            case 1:
                return (byte)(m_weekVipTime > 0 ? 1 : 0);
            case 2:
                return m_monthVip;
            case 3:
                return m_superWeekVip;
        }

        return 0;
    }

    public uint GetMonthCardVIPTime(byte type)
    {
        // Uses the same type numbers as GetMonthCardVIP. An unknown type returns 0, which looks
        // the same as a card whose time is zero.
        switch (type)
        {
            case 1:
                return m_weekVipTime;
            case 2:
                return m_monthVipTime;
            case 3:
                return m_superWeekVipTime;
        }

        return 0;
    }
    #endregion

}
//eof
