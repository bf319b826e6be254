/*
 * A window for restoring one card, chosen by its unique ID, in one of two modes: mode 1 costs
 * diamonds and mode 2 is free but returns a scaled share. OnOpen looks up the widgets, subscribes
 * to diamond changes and to the pet panel's preview event, opens RenWuWnd and then selects mode 1,
 * which builds the reward preview. Both mode handlers set mRestoreType before calling RewardView,
 * because RewardView reads it to decide whether to scale the returned experience. OnClickOk checks
 * the diamond balance for mode 1 only, then sends the restore request with that mode.
 * SelectedPlayer must be set before the window opens, or the pet panel and reward list stay empty.
 */
using UnityEngine;
using System.Collections.Generic;

    public class CardRestoreWnd : BaseWnd
    {
        private CardSplitRewardTemplate mRewardTemplate = null;
        private ButtonGroup mButtonGroup;
        /// <summary>
        /// Unique ID of the card to restore; 0 means no card, and then RewardView returns early and
        /// the pet panel is not filled.
        /// </summary>
        private ulong mSelectedPlayer = 0;
        private GameObject mReplaceButton = null;
        private UISprite mSpriteLow = null;
        private UISprite mSpriteHigh = null;
        private UILabel mLabelDiamond = null;
        private UILabel mLabelIntro = null;

        //还原方式：1 钻石全额还原，2 免费按比例还原
        private int mRestoreType = 1;
	    protected override void OnOpen()
	    {

            mSpriteHigh = WndRootGameobject.transform.Find("SpriteHigh").GetComponent<UISprite>();
            mSpriteLow = WndRootGameobject.transform.Find("SpriteLow").GetComponent<UISprite>();
            mLabelDiamond = WndRootGameobject.transform.Find("LabelDiamond").GetComponent<UILabel>();
            mLabelIntro = WndRootGameobject.transform.Find("LabelIntro").GetComponent<UILabel>();

            // The diamond label is filled once here and later kept current by UpdateDiamond
            // through the event subscribed below.
            UILabel lebal = WndRootGameobject.transform.Find("PlayerInfo/LabelfeiyongNum").GetComponent<UILabel>();

            lebal.text = GameApp.GetMainRole().DiamondNum.ToString();

            // This handler is removed again in OnClose, so every open is matched by one
            // unsubscribe.
            GameApp.GetMainRole().OntDiamondNumChanged += UpdateDiamond;


            UIEventListener.Get(mSpriteHigh.gameObject).onClick = OnClickHigh;
            UIEventListener.Get(mSpriteLow.gameObject).onClick = OnClickLow;

            //添加按纽组
            GameObject goButtonGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab());
            if (null != goButtonGroup)
            {
                mButtonGroup = goButtonGroup.GetComponent<ButtonGroup>();
            }
     
            mReplaceButton = WndRootGameobject.transform.Find("ReplaceButton").gameObject;
            UIEventListener.Get(mReplaceButton).onClick = ReplaceCard;

            if (null != mButtonGroup)
            {
                //不能被拖动
                mButtonGroup.SetDraggable(false);

                //还原
                mButtonGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "60108", "huanyuan", OnClickOk,
                    24,1,false);

                //充值
                mButtonGroup.SetButton(1, ButtonGroup.ButtonColor.eBC_YELLOW, "40103", "YuanBao", OnOpenCharges,
                    24, 1, false);

                mButtonGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnCloseBack,
                    24, 1, false);

                // The replace button's image takes its atlas from the button group, so this step
                // runs only when the group prefab was created.
                UISprite Image = mReplaceButton.transform.Find("YesBackpicTiHuan").GetComponent<UISprite>();
                Image.atlas = mButtonGroup.NormalAtlas;
                Image.name = "TiHuan";                
            }

            // RenWuWnd is opened only when it is not already open, so reopening this window does
            // not open it a second time.
            if (false == GameApp.GetUIManager().GetWnd("RenWuWnd").IsOpen())
            {
                GameApp.GetUIManager().OpenWnd("RenWuWnd", false, true, eUILayer.MaxLayer);
            }

            UIGetPet.Instance.SetPanelPosition(-304, -207);
            UIGetPet.Instance.OnClickPreview += Preview;

            mRewardTemplate = WndRootGameobject.transform.Find("CardToRewardTempate").GetComponent<CardSplitRewardTemplate>();
            // The pet panel is filled only when a card ID was set before opening.
            if (mSelectedPlayer > 0)
            {
                 UIGetPet.Instance.getPet(mSelectedPlayer);              
            }

            // Selects mode 1 by default. It must run after mRewardTemplate is assigned, because
            // RewardView returns early while the template is null.
            OnClickHigh(null);            
	    }

        protected override void OnClose()
        {
            // The pet panel's instance is checked before unsubscribing from its preview event.
            if (null != UIGetPet.Instance)
            {
                UIGetPet.Instance.OnClickPreview -= Preview;
            }

            if (GameApp.GetUIManager().GetWnd("RenWuWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("RenWuWnd");
            }

            GameApp.GetMainRole().OntDiamondNumChanged -= UpdateDiamond;

            mButtonGroup = null;
        }

        public ulong SelectedPlayer
        {
            get
            {
                return mSelectedPlayer;
            }
            set
            {
                mSelectedPlayer = value;
            }
        }

        /// <summary>
        /// Runs whenever the main role's diamond count changes. It looks up the label again on each
        /// call and skips the update if the label is missing.
        /// </summary>
        private void UpdateDiamond(int diamondNum)
        {
            UILabel lebal = WndRootGameobject.transform.Find("PlayerInfo/LabelfeiyongNum").GetComponent<UILabel>();

            if (lebal != null)
            {
                lebal.text = diamondNum.ToString();
            }
        }

        /// <summary>
        /// Builds the reward list shown in the template. The first entry is the card itself, with a
        /// count derived from its breakthrough level. After that come items bought with the card's
        /// experience, spent greedily in the order of the recycling table.
        /// </summary>
        private void RewardView()
        {
            if (mSelectedPlayer <= 0 || null == mRewardTemplate)
            {
                return;
            }

            List<DBRecyclingExp> recyclinfExp =  DBManager.GetDBRecycling().GetDBRecyclingExp();

            List<CardToRewardData> CtRDLsit = new List<CardToRewardData>();

            Pet card = CardData.Instance().GetCardByUniqueID(mSelectedPlayer);

            if (card != null)
            {
                //技能激活扣除
                int skillcardnum = 0;

                for (int i = 0; i < card.uFirstSkillUpCount; i++)
                {
                    DBPetSkillData skilldbData = DBManager.GetDBPetSkill().GetPetData(int.Parse(card.DBData.Skill1ID) + (i + 1));

                    if (skilldbData != null)
                    {
                        skillcardnum = skillcardnum + skilldbData.LevelUpScroll;
                    }
                }

                for (int i = 0; i < card.uSecondSkillUpCount; i++)
                {
                    DBPetSkillData skilldbData = DBManager.GetDBPetSkill().GetPetData(int.Parse(card.DBData.Skill2ID) + (i + 1));

                    if (skilldbData != null)
                    {
                        skillcardnum = skillcardnum + skilldbData.LevelUpScroll;
                    }
                }

                for (int i = 0; i < card.uThirdSkillUpCount; i++)
                {
                    DBPetSkillData skilldbData = DBManager.GetDBPetSkill().GetPetData(int.Parse(card.DBData.Skill3ID) + (i + 1));

                    if (skilldbData != null)
                    {
                        skillcardnum = skillcardnum + skilldbData.LevelUpScroll;
                    }
                }

                //转易碎品
                int itemNum = 0;

                //返还的培养经验符咒
                int restoreExp = DBManager.GetDBCardLevelup().GetTotalExpByRank((int)card.Level, card.DBData.Rank) + (int)card.CurExp;


                string cardFra = GameApp.GetLocalization().GetText("UILocal", "50269");

                CardToRewardData cardData = new CardToRewardData();
                cardData.mNum = FromBreakToCard(card.BreakThroughNum).ToString();

                // Ranks above 5 are shown as 5 in the reward name, and the same cap is applied to
                // the item entries below.
                if (card.DBData.Rank > 5)
                {
                    cardData.mName = string.Format(cardFra, 5, card.DBData.Name);
                }
                else
                {
                    cardData.mName = string.Format(cardFra, card.DBData.Rank, card.DBData.Name);
                }
                cardData.mIcon = card.DBData.Icon;
                cardData.mAtlas = "icon";

                CtRDLsit.Add(cardData);

                // In mode 2 the experience is scaled by RestorePercent and the cast truncates it;
                // for example, 1000 experience at 60 percent gives 600.
                if (mRestoreType == 2)
                {
                    restoreExp = (int)(restoreExp * (DBManager.GetDBRecycling().RestorePercent*0.01));
                }

                // Greedy split in table order. With 600 experience and entries worth 250 and 100,
                // the first gives 2 items and leaves 100, and the second gives 1 item and leaves
                // 0. Any remainder below the last entry's value is dropped.
                for (int i = 0; i < recyclinfExp.Count; i++)
                {
                    itemNum = restoreExp / recyclinfExp[i].mExp;
                    restoreExp -= recyclinfExp[i].mExp * itemNum;

                    DBPetData dbPetData = DBManager.GetDBPet().GetPetData(recyclinfExp[i].mCard);

                    cardFra = GameApp.GetLocalization().GetText("UILocal", "50269");
                    // Entries that yield no items, or whose pet row is missing, are left out of
                    // the list, but their experience has already been deducted above.
                    if (itemNum > 0 && dbPetData != null)
                    {
                         CardToRewardData cardTemp = new CardToRewardData();

                         cardTemp.mNum = itemNum.ToString();
                         if (dbPetData.Rank > 5)
                         {
                             cardTemp.mName = string.Format(cardFra, 5, dbPetData.Name);
                         }
                         else
                         {
                             cardTemp.mName = string.Format(cardFra, dbPetData.Rank, dbPetData.Name);
                         }
                         cardTemp.mIcon = dbPetData.Icon;
                         cardTemp.mAtlas = "icon";

                         CtRDLsit.Add(cardTemp);
                    }                    
                }

                string title = GameApp.GetLocalization().GetText("UILocal", "60111");
                mRewardTemplate.SetTitle(title);
                mRewardTemplate.SetData(CtRDLsit);
            }
        }

        /// <summary>
        /// Marks the selection window for restore selection. This window and RenWuWnd are closed
        /// only when the selection window reports itself closed.
        /// </summary>
        public void OnCloseBack(GameObject go)
        {
            SelectCardWnd selectWnd = GameApp.GetUIManager().GetWnd("SelectCardWnd") as SelectCardWnd;

            if (selectWnd != null)
            {
                selectWnd.SetSelectType(SelectCardPanel.SelectCardType.HuanYuan);

                if (true == selectWnd.IsClose())
                {
                    GameApp.GetUIManager().CloseWnd("CardRestoreWnd");
                    GameApp.GetUIManager().CloseWnd("RenWuWnd");
                }
            }


           
        }

        //点击高级选钮
        public void OnClickHigh(GameObject go)
        {
            // Mode 1 highlights the high sprite and hides the low one. The intro text shows 100%
            // in place of the placeholder.
            if (null != mSpriteHigh)
            {
                mSpriteHigh.enabled = true;
            }

            if (null != mSpriteLow)
            {
                mSpriteLow.enabled = false;
            }

            if (null != mLabelIntro)
            {
                string introStr = GameApp.GetLocalization().GetText("UILocal", "60117");
                mLabelIntro.text = introStr.Replace("param1", "100%");
            }

            if (null != mLabelDiamond)
            {
                // The diamond cost comes from the card's rank; with no card selected it shows 0.
                Pet card = CardData.Instance().GetCardByUniqueID(mSelectedPlayer);

                int costNum = 0;
                if (card != null)
                {
                    costNum = DBManager.GetDBRecycling().FindRestoreCost(card.DBData.Rank);
                }

                mLabelDiamond.text = costNum.ToString();
            }                           

            mRestoreType = 1;
            RewardView();
        }

        //点击普通选钮
        public void OnClickLow(GameObject go)
        {
            if (null != mSpriteHigh)
            {
                mSpriteHigh.enabled = false;
            }

            if (null != mSpriteLow)
            {
                mSpriteLow.enabled = true;
            }

            if (null != mLabelIntro)
            {
                string introStr = GameApp.GetLocalization().GetText("UILocal", "60117");
                // In mode 2 the intro shows the table's RestorePercent, the cost label is fixed at
                // 0, and RewardView then applies the same percent to the experience.
                string percent = DBManager.GetDBRecycling().RestorePercent + "%";
                mLabelIntro.text = introStr.Replace("param1", percent);
            }


            if (null != mLabelDiamond)
            {
                mLabelDiamond.text = "0";
            }              

            mRestoreType = 2;
            RewardView();
        }

        // 充值
        public void OnOpenCharges(GameObject go)
        {
            _OpenRechargeWin();
        }

        //打开充值界面
        private void _OpenRechargeWin()
        {
            // Hides this window before showing the recharge window on top of it.
            if (GameApp.GetUIManager().GetWnd("CardRestoreWnd").IsOpen())
            {
                GameApp.GetUIManager().GetWnd("CardRestoreWnd").SetActive(false);
            }

            _OpenRechargeWnd(IOSRechargeWnd.RechargeType.IOSRecharge);

        }

        private void _OpenRechargeWnd(IOSRechargeWnd.RechargeType type)
        {
            // If the recharge window is already open it is only reactivated, and SetType is
            // applied only when it is opened fresh.
            if (GameApp.GetUIManager().GetWnd("IOSRechargeWnd").IsOpen())
            {
                GameApp.GetUIManager().GetWnd("IOSRechargeWnd").SetActive(true);
            }
            else
            {
                GameApp.GetUIManager().OpenWnd("IOSRechargeWnd", "CardRestoreWnd", true, true, eUILayer.MaxLayer);
                IOSRechargeWnd wnd = GameApp.GetUIManager().GetWnd("IOSRechargeWnd") as IOSRechargeWnd;
                wnd.SetType(type);
            }

        }

        //还原确认按钮
        public void OnClickOk(GameObject go)
        {
           // Fills the confirmation window with the card's name, icon and breakthrough item count
           // before the request is sent. Here the rank is not capped at 5, unlike in RewardView.
           RecylingRewardWnd Wnd = GameApp.GetUIManager().GetWnd("RecylingRewardWnd") as RecylingRewardWnd;

           Pet card = CardData.Instance().GetCardByUniqueID(mSelectedPlayer);

           if (Wnd != null && card != null)
           {
               string cardFra = GameApp.GetLocalization().GetText("UILocal", "50269");

               cardFra = string.Format(cardFra, card.DBData.Rank, card.DBData.Name);

               Wnd.SetRestoreTemp(cardFra, card.DBData.Icon,FromBreakToCard(card.BreakThroughNum));

               int costNum = DBManager.GetDBRecycling().FindRestoreCost(card.DBData.Rank);

                // The balance check applies only to mode 1; mode 2 always goes on to the request.
                // When diamonds are short, the recharge prompt is shown instead, and the request
                // is not sent.
                if (GameApp.GetMainRole().DiamondNum < costNum && mRestoreType == 1)
                {
                    GameApp.GetUIManager().PopRechargeWnd(_OpenRechargeWin, _showWhenIconHidden, _hideWhenIconShow);
                }
                else
                {
                    WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;

                    // WaitingWnd is opened only when it is closed, so repeated clicks do not open
                    // it again.
                    if (waitWnd.IsClose())
                    {
                        GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
                    }

                    // The mode is sent as a byte, either 1 or 2.
                    GameApp.GetNetManager().SendGSTReqCardRestore(mSelectedPlayer, (byte)mRestoreType);
                }


              
           }

        }

        /// <summary>
        /// Passed to PopRechargeWnd as a callback, this one shows the window again;
        /// _showWhenIconHidden, the other callback, hides it.
        /// </summary>
        private void _hideWhenIconShow()
        {
            SetActive(true);
        }

        private void _showWhenIconHidden()
        {
            SetActive(false);
        }

        //选择萌卡
        public void ReplaceCard(GameObject go)
        {
            // Resets the selection filters before switching to the card selection window, and
            // closes this window and RenWuWnd first.
            sortText.CurrentRace = 0;
            sortText.CurrentRank = 0;
            sortText.CurrentOther = 10;
            GameApp.GetUIManager().CloseWnd("RenWuWnd");
            GameApp.GetUIManager().CloseWnd("CardRestoreWnd");
            GameApp.GetUIManager().OpenWnd("SelectCardWnd", true, true, eUILayer.MaxLayer);
        }

        /// <summary>
        /// Called by the pet panel's preview event. It closes RenWuWnd, opens PreviewWnd for the
        /// given ID and registers OnPreviewBack to restore this view when that window closes.
        /// </summary>
        private void Preview(ulong ID)
        {
            GameApp.GetUIManager().CloseWnd("RenWuWnd");
            GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);

            PreviewWnd.mInstance.PreviewWndInit(ID);
            PreviewWnd.mInstance.OnPreviewWndClosed += OnPreviewBack;
            PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "CardRestoreWnd");
        }

        private void OnPreviewBack()
        {
            // Reopens RenWuWnd if needed and refills the pet panel with the selected card at the
            // same position used in OnOpen.
            if (GameApp.GetUIManager().GetWnd("RenWuWnd").IsOpen() == false)
            {
                GameApp.GetUIManager().OpenWnd("RenWuWnd", false, true, eUILayer.MaxLayer);
            }

            UIGetPet.Instance.SetPanelPosition(-304, -207);
            UIGetPet.Instance.getPet(mSelectedPlayer);
            // Removing the handler before adding it keeps Preview registered only once, even if
            // OnPreviewBack runs several times.
            UIGetPet.Instance.OnClickPreview -= Preview;
            UIGetPet.Instance.OnClickPreview += Preview;
        }

        //突破转易碎品
        private int FromBreakToCard(int breakThroughNum)
        {
            int Itemnum = 0;
            switch (breakThroughNum)
            {
                case 0:
                    Itemnum = 1;
                    break;
                case 1:
                    Itemnum = 1;
                    break;
                case 2:
                    Itemnum = 2;
                    break;
                case 3:
                    Itemnum = 2;
                    break;
                case 4:
                    Itemnum = 4;
                    break;
                case 5:
                    Itemnum = 4;
                    break;
                case 6:
                    Itemnum = 7;
                    break;
                default:
                    break;
            }

            return Itemnum;
        }
    }
