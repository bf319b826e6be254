/*
 * Shows what splitting the selected card returns and sends the split request when the player
 * confirms. OnOpen builds the button group and makes sure RenWuWnd is open so UIGetPet can show
 * the card. When SelectedPlayer is set, it fills the reward list from the recycling table row for
 * the card's rank. Tapping the card's preview leaves for PreviewWnd, and OnPreviewBack restores
 * the panel afterwards. OnClose removes the preview handler and closes RenWuWnd, while OnClickOk
 * may ask for confirmation first, after which OnPopOk sends the request.
 */
using UnityEngine;
using System.Collections.Generic;

    /// <summary>
    /// Window for splitting one card into fragments, souls and a card, with the ranges shown before
    /// the player confirms.
    /// </summary>
    public class CardSplitWnd : BaseWnd
    {
        private CardSplitRewardTemplate mRewardTemplate = null;
        private ButtonGroup mButtonGroup;
        private GameObject mReplaceButton = null;
        public GameObject GoLianHuaButton = null;
        public string fromWnd = string.Empty;
        /// <summary>
        /// Unique ID of the card to split. A value of 0 means none, and then the card panel, the
        /// reward list and the LianHua click are all skipped.
        /// </summary>
        private ulong mSelectedPlayer = 0;
	    protected override void OnOpen()
	    {
            //添加按纽组
            GameObject goButtonGroup = NGUITools.AddChild(WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab());
            if (null != goButtonGroup)
            {
                mButtonGroup = goButtonGroup.GetComponent<ButtonGroup>();
            }


            mReplaceButton = WndRootGameobject.transform.Find("ReplaceButton").gameObject;
            // Shortcut to ShiPinLianHuaWnd; its click is only hooked up once a card is selected.
            GoLianHuaButton = WndRootGameobject.transform.Find("shipinLianHua").gameObject;
            // Only slots 0 and 4 are set, so this window has no recharge button, unlike the
            // restore window.
            if (null != mButtonGroup)
            {
                //不能被拖动
                mButtonGroup.SetDraggable(false);

                //分解
                mButtonGroup.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "60107", "fenjie", OnClickOk,
                    24, 1, false);

                mButtonGroup.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "8", "FanHui", OnCloseBack,
                    24, 1, false);

                UISprite Image = mReplaceButton.transform.Find("YesBackpicTiHuan").GetComponent<UISprite>();
                Image.atlas = mButtonGroup.NormalAtlas;
                Image.name = "TiHuan";
            }

            UIEventListener.Get(mReplaceButton).onClick = ReplaceCard;

            // Opened before any UIGetPet call below, because the card panel belongs to RenWuWnd.
            if (false == GameApp.GetUIManager().GetWnd("RenWuWnd").IsOpen())
            {
                GameApp.GetUIManager().OpenWnd("RenWuWnd", false, true, eUILayer.MaxLayer);
            }

            UIGetPet.Instance.SetPanelPosition(-304, -207);
            // Paired with the -= in OnClose. OnPreviewBack removes it and adds it again.
            UIGetPet.Instance.OnClickPreview += Preview;


            mRewardTemplate = WndRootGameobject.transform.Find("CardToRewardTempate").GetComponent<CardSplitRewardTemplate>();
            // The preview is only built here when the window opens, so SelectedPlayer must be set
            // before it opens.
            if (mSelectedPlayer > 0)
            {
                UIGetPet.Instance.getPet(mSelectedPlayer);
                if (null != mRewardTemplate)
                {
                    List<CardToRewardData> CtRDLsit = new List<CardToRewardData>();

                    Pet card = CardData.Instance().GetCardByUniqueID(mSelectedPlayer);

                    if (card != null)
                    {
                        CardToRewardData cardTemp = null;
                        // The rank row decides the fragments and the extra card. With no row the
                        // list stays empty, but SetData below still runs and removes any rows left
                        // from before.
                        DBRecyclingRank rankTemp = DBManager.GetDBRecycling().FindRecyclingRank(card.DBData.Rank);
                        if (rankTemp!=null)
                        {
                            //碎片
                            if(rankTemp.mType>0)
                            {
                                 // A positive mType picks both the fragment icon and its name. For
                                 // example, mType 15 gives icon suipian15 and text key 1118, 16
                                 // gives key 1119, and any other type uses key 1130.
                                 cardTemp = new CardToRewardData();

                                cardTemp.mAtlas = "item";
                                cardTemp.mIcon = "suipian"+rankTemp.mType;

                                string skillTempId = "1130";

                                if (rankTemp.mType == 15)
                                {
                                    skillTempId = "1118";
                                }
                                else if(rankTemp.mType == 16)
                                {
                                    skillTempId = "1119";
                                }

                                cardTemp.mName = GameApp.GetLocalization().GetText("UILocal", skillTempId);
                                // Fragments are given as a range, for example "3 - 5", since the
                                // real amount is decided by the server.
                                cardTemp.mNum = rankTemp.mNumBottom + " - " + rankTemp.mNumTop;

                                CtRDLsit.Add(cardTemp);  
                            }

                            // The soul count comes from the card's own pet data, not from the rank
                            // row.
                            if (card.DBData.CardSoul>0)
                            {
                                cardTemp = new CardToRewardData();

                                cardTemp.mAtlas = "item";
                                cardTemp.mIcon = "jianghun";
                                cardTemp.mName = GameApp.GetLocalization().GetText("UILocal", "1134");
                                cardTemp.mNum = card.DBData.CardSoul.ToString();

                                CtRDLsit.Add(cardTemp);  
                            }

                            // mCardIndex is looked up in the pet table, and with no match the card
                            // row is left out. Unlike the restore preview, this name is not capped
                            // at rank 5.
                            DBPetData dbPet = DBManager.GetDBPet().GetPetData(rankTemp.mCardIndex);

                            if (dbPet != null)
                            {
                                string cardFra = GameApp.GetLocalization().GetText("UILocal", "50269");

                                cardTemp = new CardToRewardData();

                               cardTemp.mNum = rankTemp.mCardNum.ToString();
                               cardTemp.mName = string.Format(cardFra, dbPet.Rank, dbPet.Name);
                               cardTemp.mIcon = dbPet.Icon;
                               cardTemp.mAtlas = "icon";

                               CtRDLsit.Add(cardTemp);
                            }  
                            
                        }

                    }

                    string title = GameApp.GetLocalization().GetText("UILocal", "60110");
                    mRewardTemplate.SetTitle(title);
                    mRewardTemplate.SetData(CtRDLsit);

                    UIEventListener.Get(GoLianHuaButton).onClick = GoLianHuaWnd;
                }
            }
	    }

                //选择萌卡
        public void ReplaceCard(GameObject go)
        {
            // Clears the race and rank filters, then swaps this window and RenWuWnd for
            // SelectCardWnd.
            sortText.CurrentRace = 0;
            sortText.CurrentRank = 0;
            sortText.CurrentOther = 10;
            GameApp.GetUIManager().CloseWnd("RenWuWnd");
            GameApp.GetUIManager().CloseWnd("CardSplitWnd");
            GameApp.GetUIManager().OpenWnd("SelectCardWnd", true, true, eUILayer.MaxLayer);
        }

        protected override void OnClose()
        {
            // Cleared so the next opening does not act on a source window left over from this one.
            fromWnd = string.Empty;

            if (null != UIGetPet.Instance)
            {
                UIGetPet.Instance.OnClickPreview -= Preview;
            }

            if (GameApp.GetUIManager().GetWnd("RenWuWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("RenWuWnd");
            }
            // Dropped so the next OnOpen stores the newly added button group.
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
        /// Puts SelectCardWnd in split mode even when nothing else happens. The windows close only
        /// when SelectCardWnd reports it is closed, and then the HUD is shown again if it is open.
        /// </summary>
        public void OnCloseBack(GameObject go)
        {
            SelectCardWnd selectWnd = GameApp.GetUIManager().GetWnd("SelectCardWnd") as SelectCardWnd;

            if (selectWnd != null)
            {
                selectWnd.SetSelectType(SelectCardPanel.SelectCardType.FenJie);

                if (true == selectWnd.IsClose())
                {
                    GameApp.GetUIManager().CloseWnd("CardSplitWnd");
                    GameApp.GetUIManager().CloseWnd("RenWuWnd");
                    if (GameApp.GetUIManager().GetWnd("HUDWnd").IsOpen())
                    {
                        GameApp.GetUIManager().GetWnd("HUDWnd").SetActive(true);
                    }
                    // Leaves through the same route as the back button, so the HUD and camera
                    // culling are set back.
                    GameApp.GetScenesManager().ResetCullingMask();
                }
            }
        }

        /// <summary>
        /// Both conditions must hold for the notice. A player who is not new, or who is at or above
        /// the level from system 11's entry, goes on to open the window.
        /// </summary>
        public void GoLianHuaWnd(GameObject go)
        {
            // New players below the unlock level for system 11 get a notice instead of the window.
            if (GameApp.Instance().NewBie && GameApp.GetMainRole().Level < DBManager.GetDBFileMerge().GetSystemOpen(11).PlayerLevel)
            {
                GameApp.GetUIManager().PopNotifyMessageWnd(DBManager.GetDBFileMerge().GetSystemOpen(11).LocalID.ToString(), true, null);
                return;
            }

            // When ShiPinLianHuaWnd is already open, the click does nothing.
            if (!GameApp.GetUIManager().GetWnd("ShiPinLianHuaWnd").IsOpen())
            {
                // Closes this window first so both do not stay open together.
                OnCloseBack(GoLianHuaButton);
                GameApp.GetUIManager().OpenWnd("ShiPinLianHuaWnd",true,true, eUILayer.MaxLayer);
            }
        }

        //分解确认按钮
        public void OnClickOk(GameObject go)
        {
            // A card of rank 5 or higher may need a yes from the player before the split is sent.
            // A card not found in CardData skips this check, and the request is sent as it is.
            Pet card = CardData.Instance().GetCardByUniqueID(mSelectedPlayer);
            Pet mainCard = CardData.Instance().GetMainPet();

            // Warns before splitting a card of rank 5 or higher when no other card above level 40
            // has a different DB ID than the main card.
            if (card != null&& card.DBData.Rank >= 5 && mainCard != null)
            {
                // Stays true only if every card in the dictionary is at most level 40 or shares
                // the main card's DB ID. For example, with main DB ID 7, cards at level 50 with ID
                // 7 and level 30 with ID 9 keep it true, while one level 41 card with ID 9 clears
                // it. The card being split counts too.
                bool isOneCard = true;
                foreach (KeyValuePair<ulong, Pet> pet in CardData.Instance().GetCardDic())
                {
                    if(pet.Value.Level > 40 && pet.Value.DBData.ID != mainCard.DBData.ID)
                    {
                        isOneCard = false;
                        break;
                    }
                }

                if(isOneCard)
                {
                    string confirmText = GameApp.GetLocalization().GetText("UILocal", "60118");
                    // On OK the split is sent from OnPopOk, which does not open WaitingWnd.
                    GameApp.GetUIManager().PopOkCancelMsgBoxWnd(OnPopOk, null, confirmText, string.Empty, "1", "2");
                    return;
                }
            }

            // Here the request is sent before the waiting window opens, the other way round from
            // CardRestoreWnd.
            GameApp.GetNetManager().SendGSTReqCardSplit(mSelectedPlayer);

            // Opened only when it is closed, so a second tap does not open it again.
            if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsClose())
            {
                GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            }

        }

        /// <summary>
        /// Runs only on the OK button, since the cancel callback is null.
        /// </summary>
        private void OnPopOk()
        {
            GameApp.GetNetManager().SendGSTReqCardSplit(mSelectedPlayer);
        }

        /// <summary>
        /// Closes RenWuWnd for the full preview and tells PreviewWnd to come back to CardSplitWnd.
        /// OnPreviewBack is added on every call.
        /// </summary>
        private void Preview(ulong ID)
        {
            GameApp.GetUIManager().CloseWnd("RenWuWnd");
            GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);

            PreviewWnd.mInstance.PreviewWndInit(ID);
            PreviewWnd.mInstance.OnPreviewWndClosed += OnPreviewBack;
            PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "CardSplitWnd");
        }

        /// <summary>
        /// Rebuilds the card panel for the same card after the preview. The -= before the += keeps
        /// Preview from being added a second time if it is still attached.
        /// </summary>
        private void OnPreviewBack()
        {
            if (GameApp.GetUIManager().GetWnd("RenWuWnd").IsOpen() == false)
            {
                GameApp.GetUIManager().OpenWnd("RenWuWnd", false, true, eUILayer.MaxLayer);
            }

            UIGetPet.Instance.SetPanelPosition(-304, -207);
            UIGetPet.Instance.getPet(mSelectedPlayer);
            UIGetPet.Instance.OnClickPreview -= Preview;
            UIGetPet.Instance.OnClickPreview += Preview;
        }
    }
