/*
 * Drives an activity panel for progressive card draws. Init looks up child widgets by fixed paths
 * and wires the button, drag and popup callbacks, and SetData or SetVisible rebuilds the showcase
 * cards and labels from DBProgressiveDrawCardManager config for the current _type. Update scrolls
 * the cards left, moves a recycled first card behind the last, and scrolls a notice label built
 * from RoleProgressiveDrawCardData rewards. The draw button checks the VIP level, opens a waiting
 * window and sends a request. Reply events then close that window and either show a localized
 * error tip or queue the obtained card for a scale-and-spin animation. Init must run before Start,
 * Update, SetData or SetVisible, because they all use fields it assigns.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;
using System;

public class ProgressiveDrawCardComp : MonoBehaviour
{
    /// <summary>
    /// Counts event subscriptions made by SetVisible. It moves only between 0 and 1, so the
    /// RoleProgressiveDrawCardData handlers are added once and removed once.
    /// </summary>
    private int _regCount = 0;
    #region Delegate
    /// <summary>
    /// Passed as the third callback to PopRechargeWnd when a draw fails for lack of money.
    /// </summary>
    public UIDelegate.VoidDelegate DeleHiddenForIconOpen;
    public UIDelegate.VoidDelegate DeleShowForIconClose;

    #endregion


    /// <summary>
    /// Invoked through _CloseWin, which is the first callback passed to PopRechargeWnd on a
    /// no-money reply.
    /// </summary>
    public UIDelegate.VoidDelegate DeleOpenRecharge;
   

    private uint _cardid;
    private UIGrid _grid;

    private UILabel _descLabel;
    private GameObject _goRank;
    private GameObject _goReward;
    private ProgressiveDrawCardPopRewardComponent _recordPopWnd;
    private DrawCardProgressivePopRankComponent _rankPopWnd;

    #region appearance

    public GameObject EffectPre;
    private GameObject cardPrefab;
    private GameObject ChangeCardPre;

    #endregion


    /// <summary>
    /// Time accumulated since the last scroll step. _Scrolling moves the cards only once this
    /// passes 0.03 seconds, then resets it to 0.
    /// </summary>
    private float _deltaTime = 0;


    private Dictionary<uint, ProgressiveDrawCardPopRewardComponent> _dic = new Dictionary<uint, ProgressiveDrawCardPopRewardComponent>();
    private UIDraggablePanel _dragPanel;
    private UILabel _scoreLabel;
    private UILabel _scoreCaption;
    private UILabel _costLabel;
    private UISprite _costSprite;
    private GameObject _drawCardBtn;
    private UILabel _tipLabel;
    private UILabel _paoMaDengLabel;
    private Vector4 _startRange = new Vector4();
    private Vector3 _startPos = new Vector3();
    private UILabel _leftTimeLabel;
    /// <summary>
    /// Cleared while the reward popup is shown. Set again when a popup is hidden or a drag ends.
    /// Only card and notice movement check it; recycling in _OnFocusChanged runs every frame
    /// regardless.
    /// </summary>
    private bool _isScroll = true;
    private List<GameObject> _cardList = new List<GameObject>();
    private Vector3 _cardSize = new Vector3(96f, 162f, 0);
    /// <summary>
    /// Horizontal gap used when a recycled card is placed after the current last card.
    /// </summary>
    private float _cardPoseWidth = 110f;
    private List<RoleProgressiveDrawCardData> _list = new List<RoleProgressiveDrawCardData>();
    /// <summary>
    /// Units that each card moves per scroll step. The notice label moves 1.3 times as far.
    /// </summary>
    private float _speed = 2f;
    /// <summary>
    /// Hidden card template that _AddCard clones under the grid.
    /// </summary>
    private GameObject _template;
    /// <summary>
    /// Activity key for every config and role-data lookup. SetData replaces this default.
    /// </summary>
    private uint _type = (uint)ActivitiesWnd.ActivitiesWndStatus.eAWS_ProgressiveDrawCard;

    /// <summary>
    /// FIFO queue of obtained card ids. The head is the card currently being animated, and
    /// ReMoveCard dequeues it when its animation ends.
    /// </summary>
    private List<uint> _cardsGotList = new List<uint>();

    /// <summary>
    /// Stores the drag panel's initial clip range and position. This needs _dragPanel, so Init must
    /// already have run.
    /// </summary>
    void Start()
    {
        _startRange = _dragPanel.panel.clipRange; 
        _startPos = _dragPanel.transform.localPosition;
    }
    /// <summary>
    /// Resolves every widget with Transform.Find on fixed hierarchy paths. A renamed or moved child
    /// makes the chained GetComponent or gameObject access throw here.
    /// </summary>
    public void Init()
    {
        _grid = base.transform.Find("Anchor-Center/Cards/Panel/Grid").GetComponent<UIGrid>();

        _template = this.transform.Find("Anchor-Center/CardTemplate").gameObject;

        // Hides the template so it is not shown as a card. _BindCards activates it only while
        // cloning.
        NGUITools.SetActive(_template.gameObject, false);

        _descLabel = base.transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();

        _recordPopWnd = base.transform.Find("PopViewWnd").GetComponent<ProgressiveDrawCardPopRewardComponent>();

        // The popup's close callback points back here, so hiding it also resumes scrolling.
        _recordPopWnd.OnClick = _HideRewardView;

        _recordPopWnd.Init();

        _rankPopWnd = base.transform.Find("PopViewRankWnd").GetComponent<DrawCardProgressivePopRankComponent>();

        _rankPopWnd.OnClick = _HideRankView;

        _rankPopWnd.Init();

        _rankPopWnd.SetType(_type);

		_goRank = base.transform.Find("Anchor-Center/Banner/RankBtn").gameObject;

		_goReward = base.transform.Find("Anchor-Center/Banner/RewardBtn").gameObject;

        _dragPanel = base.transform.Find("Anchor-Center/Cards/Panel").GetComponent<UIDraggablePanel>();

        _scoreLabel = base.transform.Find("Anchor-Center/Banner/Text/NumLabel").GetComponent<UILabel>();

        _scoreCaption = base.transform.Find("Anchor-Center/Banner/Text/EachCaption").GetComponent<UILabel>();

        _costLabel = base.transform.Find("Anchor-Center/Cost/NumLabel").GetComponent<UILabel>();

        _costSprite = base.transform.Find("Anchor-Center/Cost/MoneySprite").GetComponent<UISprite>();

        _drawCardBtn = base.transform.Find("Anchor-Center/StartButton").gameObject;

        _paoMaDengLabel = base.transform.Find("Anchor-Center/paomadeng/Panel/Label").GetComponent<UILabel>();

        UIEventListener.Get(_drawCardBtn).onClick = _DrawCardBtnOnClick;

        // Ending a manual drag restarts automatic scrolling.
        _dragPanel.onDragFinished = _OnDragStroped;

        _leftTimeLabel = base.transform.Find("Anchor-Center/LeftTimeLabel").GetComponent<UILabel>();

        _leftTimeLabel.text = string.Empty;

        // This prefab, loaded once, is what ImitateCard clones for the obtained-card animation.
        cardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;

        _tipLabel = base.transform.Find("Anchor-Center/Tip/Panel/NumCaption").GetComponent<UILabel>();

        UIEventListener.Get(_goRank).onClick = _RankBtnOnClick;

        UIEventListener.Get(_goReward).onClick = _RewardBtnOnClick;
    }

    /// <summary>
    /// Runs every frame. _CheckLeftTime therefore reapplies the activity description continuously,
    /// not only when text is refreshed.
    /// </summary>
    void Update()
    {
        _Scrolling();

        _CheckLeftTime(); 
    }

    void _Init()
    {


    }

    /// <summary>
    /// Switching types updates the rank popup first. It then rebuilds the cards and labels and
    /// finally shows or hides the rank and reward buttons for the new type.
    /// </summary>
    public void SetData(uint type)
    {
        _type = type;

        _rankPopWnd.SetType (type);

        _Bind();

        _SetBtnActive();
    }
    /// <summary>
    /// _Destroy runs first so _cardList holds only the new type's cards. _SetText follows so the
    /// labels describe the same type.
    /// </summary>
    void _Bind()
    {
        _Destroy();

        _BindCards();

        _SetText();
    }

    /// <summary>
    /// If no config exists for _type, both buttons keep whatever active state they already had.
    /// </summary>
    void _SetBtnActive()
    {
        DBProgressiveSpecialPackageSingleConf conf = new DBProgressiveSpecialPackageSingleConf();

        if (DBProgressiveDrawCardManager.Instance().TryGetData(_type, ref conf))
        {
            bool showBtn = conf.RewardsRule.Show > 0;

            NGUITools.SetActive(_goRank.gameObject, showBtn);

            NGUITools.SetActive(_goReward.gameObject, showBtn);
        }
    }


    bool _IsVIPRequired()
    {
        DBProgressiveSpecialPackageSingleConf conf = new DBProgressiveSpecialPackageSingleConf();

        if (DBProgressiveDrawCardManager.Instance().TryGetData(_type, ref conf))
        {
            return conf.conf.vip > 0;
        }

        return false;
    }



    /// <summary>
    /// Returns true when no config is found, so the draw button is not blocked locally. For
    /// example, a required vip of 3 with role VIP level 2 gives false.
    /// </summary>
    bool _IsVIPArrived()
    {
        DBProgressiveSpecialPackageSingleConf conf = new DBProgressiveSpecialPackageSingleConf();

        if (DBProgressiveDrawCardManager.Instance().TryGetData(_type, ref conf))
        {
            return GameApp.GetMainRole().VIPLevel >= conf.conf.vip;
        }

        return true;
    }

    /// <summary>
    /// Pops a message only when config exists and the role's VIP level is below the requirement.
    /// The required level is the format argument.
    /// </summary>
    void _ShowVIPMSG()
    {
        DBProgressiveSpecialPackageSingleConf conf = new DBProgressiveSpecialPackageSingleConf();

        if (DBProgressiveDrawCardManager.Instance().TryGetData(_type, ref conf) && !_IsVIPArrived())
        {
            string msg = GameApp.GetLocalization().GetText("UILocal", "50522");

            msg = string.Format(msg, conf.conf.vip);

            GameApp.GetUIManager().PopNotifyMessageWnd(msg, true, null);
        }
    }

    /// <summary>
    /// A VIP shortfall stops here with a message. Otherwise the waiting window opens before the
    /// request and stays open until _CallBack or _CallGotBack closes it.
    /// </summary>
    void _DrawCardBtnOnClick(GameObject go)
    {
        if (!_IsVIPArrived())
        {
            _ShowVIPMSG();

            return;
        }

        GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);

        GameApp.GetNetManager().ReqDoSpecialPackage(_type);
    }


    /// <summary>
    /// Subscribes the three reply handlers. It must be paired with RemoveDelegate; SetVisible keeps
    /// the pairing through _regCount.
    /// </summary>
    public void RegDelegate()
    {
        RoleProgressiveDrawCardData.Instance().OnCallBack += _CallBack;

        RoleProgressiveDrawCardData.Instance().OnChanged += _OnRChanged;

        RoleProgressiveDrawCardData.Instance().OnGotCard += _CallGotBack;
    }

    public void RemoveDelegate()
    {
        RoleProgressiveDrawCardData.Instance().OnCallBack -= _CallBack;

        RoleProgressiveDrawCardData.Instance().OnChanged -= _OnRChanged;

        RoleProgressiveDrawCardData.Instance().OnGotCard -= _CallGotBack;
    }



    /// <summary>
    /// Shows the reward-rule popup for the given config section and pauses scrolling until
    /// _HideRewardView runs.
    /// </summary>
    void _ViewRewardInfo(DBProgressiveSpecialPackageSingleRank data)
    {

        NGUITools.SetActive(_recordPopWnd.gameObject, true);

        // Clicking the popup root also hides it, in addition to the mask handler the popup wires
        // in its own Init.
        UIEventListener.Get(_recordPopWnd.gameObject).onClick = _HideRewardView;

        string title = GameApp.GetLocalization().GetText("UILocal", "50216");

        _recordPopWnd.SetTitle(title);

        _recordPopWnd.SetData(data);

        _recordPopWnd.Show();

        _isScroll = false;
    }

    void _HideRewardView(GameObject go)
    {
        NGUITools.SetActive(_recordPopWnd.gameObject, false);

        _isScroll = true; 
    }
    void _ViewRankInfo(DBProgressiveSpecialPackageSingleConf data)
    {
        NGUITools.SetActive(_rankPopWnd.gameObject, true);

        UIEventListener.Get(_rankPopWnd.gameObject).onClick = _HideRankView;

        string title = GameApp.GetLocalization().GetText("UILocal", "50216");

        _rankPopWnd.SetTitle(title);

        _rankPopWnd.Show();

        _isScroll = false;
    }
    /// <summary>
    /// Unregisters the delegates that _ViewRankInfo registered on the popup, so each show and hide
    /// stays balanced. It then hides the popup.
    /// </summary>
    void _HideRankView(GameObject go)
    {
        _rankPopWnd.RemoveDelegate();

        NGUITools.SetActive(_rankPopWnd.gameObject, false);

        _isScroll = true;
    }


    #region Event

    void _hideWhenIconShow()
    {
        if (DeleHiddenForIconOpen != null)
        {
            DeleHiddenForIconOpen();
        }
    }

    void _showWhenIconHidden()
    {
        if (DeleShowForIconClose != null)
        {
            DeleShowForIconClose();
        }

    }



    void _RankBtnOnClick(GameObject go)
    {
        _ViewRankInfo();

    }

    void _OnDragStroped()
    {
        _isScroll = true;
    }

    /// <summary>
    /// Opens the reward popup only when config exists for _type, passing its RewardsRule section.
    /// </summary>
    void _RewardBtnOnClick(GameObject go)
    {
        DBProgressiveSpecialPackageSingleConf conf = new DBProgressiveSpecialPackageSingleConf();

        if (DBProgressiveDrawCardManager.Instance().TryGetData(_type, ref conf))
        {
            _ViewRewardInfo(conf.RewardsRule);
        }
    }


    /// <summary>
    /// Opens the rank popup with its own title key and registers the popup's delegates.
    /// _HideRankView removes them again.
    /// </summary>
    void _ViewRankInfo()
    {
        NGUITools.SetActive(_rankPopWnd.gameObject, true);

        UIEventListener.Get(_rankPopWnd.gameObject).onClick = _HideRankView;

        string title = GameApp.GetLocalization().GetText("UILocal", "50215");

        _rankPopWnd.SetTitle(title);

        _rankPopWnd.RegDelegate();

        _rankPopWnd.Show();
    }

    /// <summary>
    /// Opens the preview window, then fetches the same window by name to initialise it with the
    /// clicked card id.
    /// </summary>
    void _ClickPreview(int cardID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);

        PreviewWnd wnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;

        wnd.PreviewDBInit(cardID,false);

        wnd.InitWndStr("ActivitiesWnd", "ActivitiesWnd", "ActivitiesWnd");
    }

    void _SetCard(UITexture texture, int cardID)
    {
        if (DBManager.GetDBPet().GetPetData(cardID) != null)
        {
            Texture2D tex = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + DBManager.GetDBPet().GetPetData(cardID).Card) as Texture2D;

            if (tex != null)
            {
                texture.mainTexture = tex;
            }
        }
    }

    /// <summary>
    /// Adds one showcase card. The card id is stored as the listener parameter so _CardItenOnClick
    /// can read it back. The grid is repositioned after every add.
    /// </summary>
    void _AddCard(int cardID)
    {
        GameObject cardObj = NGUITools.AddChild(_grid.gameObject, _template.gameObject);

        cardObj.transform.localScale = _cardSize;

        UIEventListener.Get(cardObj).onClick = _CardItenOnClick;

        UIEventListener.Get(cardObj).parameter = cardID;

        _cardList.Add(cardObj);

        Pet tempPet = new Pet(cardID);

        cardObj.GetComponent<CardTemplateControl>().CardInit(false, false, 1, tempPet, false);

        cardObj.transform.localScale = new Vector3(0.9f, 0.9f, 1);

        _grid.Reposition();
    }


    /// <summary>
    /// Activates the template while cloning so the clones come out active, then hides it again.
    /// With no config, no cards are added.
    /// </summary>
    void _BindCards()
    {
        NGUITools.SetActive(_template.gameObject, true);

        DBProgressiveSpecialPackageSingleConf conf = new DBProgressiveSpecialPackageSingleConf();

        if (DBProgressiveDrawCardManager.Instance().TryGetData(_type, ref conf))
        {
            for (int i = 0; i < conf.ShowCardList.Count; i++)
            {
                _AddCard((int)conf.ShowCardList[i]);
            }
        }

        NGUITools.SetActive(_template.gameObject, false);

     
    }
    /// <summary>
    /// Casts back the int card id that _AddCard stored as the parameter.
    /// </summary>
    void _CardItenOnClick(GameObject go)
    {
        int cardID = (int)UIEventListener.Get(go).parameter;

        _ClickPreview(cardID);
    }

    /// <summary>
    /// Moves at most one card per call. When the first card's x drops below -80, it is taken from
    /// the front and placed at the last card's x + 110, but never left of 486, then appended.
    /// Example: last at 400 and first at -82 puts the first at 510. A last card at 300 gives 410,
    /// which is raised to 486.
    /// </summary>
    void _OnFocusChanged()
    {
        if (_cardList.Count > 0)
        {
            GameObject firstCard = _cardList[0];

            GameObject lastCard = _cardList[_cardList.Count - 1];

            if (firstCard.transform.localPosition.x < -80)
            {
                _cardList.RemoveAt(0);

                // The z value comes from this component's own local position, not from the card's.
                firstCard.transform.localPosition = new Vector3(lastCard.transform.localPosition.x + _cardPoseWidth, firstCard.transform.localPosition.y, this.transform.localPosition.z);


                if (firstCard.transform.localPosition.x < 486)
                {
                    firstCard.transform.localPosition = new Vector3(486f, firstCard.transform.localPosition.y, this.transform.localPosition.z);
                }

                _cardList.Add(firstCard);
            }

        }
    }

    /// <summary>
    /// Advances once the accumulated time passes 0.03 seconds. At 60 fps that happens every second
    /// frame, so about 30 steps of 2 units, or 60 units per second.
    /// </summary>
    void _Scrolling()
    {
        _deltaTime += Time.deltaTime;

        if (_deltaTime > 0.03f && _isScroll)
        {
            for (int i = 0; i < _cardList.Count; i++)
            {
                _cardList[i].transform.localPosition = new Vector3(_cardList[i].transform.localPosition.x - _speed, _cardList[i].transform.localPosition.y, _cardList[i].transform.localPosition.z);
            }

            _ScrollNotice();

            _deltaTime = 0;
        }

        // Recycling runs every frame, even while scrolling is paused.
        _OnFocusChanged();
    }

    /// <summary>
    /// Ignores the status and only rebuilds the notice text.
    /// </summary>
    void _OnRChanged(uint status)
    {
        _SetNotice();
    }

    /// <summary>
    /// Queues the card and refreshes the labels. The animation starts only when none is running;
    /// otherwise ReMoveCard starts it after the current one finishes.
    /// </summary>
    void _CallGotBack(uint cardid)
    {

        _CloseWaitingWnd();

        _SetText();

        _cardid = cardid;

        _cardsGotList.Add(cardid);

        if (ChangeCardPre == null)
        {
            ImitateCard(cardid);
        }


    }

    void _CloseWaitingWnd()
    {
        WaitingWnd waitWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;

        if (waitWnd.IsOpen())
        {
            waitWnd.CloseWnd();
        }
    }

    void _CloseWin()
    {
        if (DeleOpenRecharge != null)
        {
            DeleOpenRecharge();
        }
    }

    /// <summary>
    /// Maps a reply code to a localized tip. No-money opens the recharge window and returns without
    /// a tip, and any unlisted code gets the default text.
    /// </summary>
    void _CallBack(uint status)
    {
        _CloseWaitingWnd();  
       
        string tip = string.Empty;

        switch (status)
        {
            case (uint)ERROR_CODE.USER_ERROR_NOMONEY:

                GameApp.GetUIManager().PopRechargeWnd(_CloseWin, _showWhenIconHidden, _hideWhenIconShow);

                return;
            case (uint)ERROR_CODE.USER_ERROR_LIMIT_PACKAGE_TYPE_INVALID:
                tip = GameApp.GetLocalization().GetText("UILocal", "50204");
                break;
            case (uint)ERROR_CODE.USER_ERROR_LIMIT_PACKAGE_REACH_MAX_LIMIT:
                tip = GameApp.GetLocalization().GetText("UILocal", "50205");
                break;
            case (uint)ERROR_CODE.USER_ERROR_ACTIVITY_NOT_OPEN:
                tip = GameApp.GetLocalization().GetText("UILocal", "50206");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NO_LIMIT_PACKAGE_CONF:
                tip = GameApp.GetLocalization().GetText("UILocal", "50207");
                break;
            case (uint)ERROR_CODE.USER_ERROR_REWARD_RULEID_INVALID:
                tip = GameApp.GetLocalization().GetText("UILocal", "50208");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NEED_WEEK_VIP:
                tip = GameApp.GetLocalization().GetText("UILocal", "50209");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NEED_MONTH_VIP:
                tip = GameApp.GetLocalization().GetText("UILocal", "50210");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NOT_REACH_VIP_LEVEL:
                tip = GameApp.GetLocalization().GetText("UILocal", "50211");
                break;
            case (uint)ERROR_CODE.USER_ERROR_NO_SPECIAL_PACKAGE_SINGLE_CONF:
                tip = GameApp.GetLocalization().GetText("UILocal", "50225");
                break;
            case (uint)ERROR_CODE.USER_ERROR_LEVEL_FORBIDDEN:
                tip = GameApp.GetLocalization().GetText("UILocal", "50226");
                break;
            case (uint)ERROR_CODE.USER_ERROR_INVALID_SPECIAL_PACK_OPEN_CARD_CONF:
                tip = GameApp.GetLocalization().GetText("UILocal", "50227");
                break;
            case (uint)ERROR_CODE.USER_ERROR_ADD_OPEN_CARD_FAIL:
                tip = GameApp.GetLocalization().GetText("UILocal", "50228");
                break;
            default:
                tip = GameApp.GetLocalization().GetText("UILocal", "50229");
                break;
        }

        GameApp.GetUIManager().PopNotifyMessageWnd(tip, true, null);

    }


    /// <summary>
    /// Labels are filled before they are positioned, because _SetPosCost and _SetPosScore measure
    /// the widths of the texts just set.
    /// </summary>
    void _SetText()
    {
        _SetTipText();

        _SetPosCost();

        _SetPosScore();

        _SetNotice();

        _CheckLeftTime();
    }
    /// <summary>
    /// Returns the first tier key greater than times, in dictionary order, or the last key if there
    /// is none, or 0 if there is no config or no tier. With keys 5 and 10: times 3 gives 5, times 7
    /// gives 10, times 12 gives 10. This assumes the keys are listed in ascending order.
    /// </summary>
    uint _TryGetKey(uint times)
    {

        DBProgressiveSpecialPackageSingleConf conf = new DBProgressiveSpecialPackageSingleConf();

        if (DBProgressiveDrawCardManager.Instance().TryGetData(_type, ref conf))
        {
            List<KeyValuePair<uint, DBProgressiveCostData>> tiers = new List<KeyValuePair<uint, DBProgressiveCostData>>(conf.Dic);

            for (int i = 0; i < tiers.Count; i++)
            {
                if (times < tiers[i].Key)
                {
                    return tiers[i].Key;
                }
            }

            int lastIndex = tiers.Count - 1;

            if (lastIndex < 0)
            {
                return 0;
            }
            else
            {
                return tiers[lastIndex].Key;
            }



        }

        return 0;
    }
    /// <summary>
    /// Reads the cost tier for the role's current draw count. A key of 0 means no config or no
    /// tier, and the labels stay unchanged. With tiers 5 and 10 and 7 draws, tier 10's text, num
    /// and earn are shown.
    /// </summary>
    void _SetTipText()
    {


        uint times = RoleProgressiveDrawCardData.Instance().GetTime(_type);

        uint key = _TryGetKey(times);

        if (key == 0)
        {
            return;
        }

        DBProgressiveSpecialPackageSingleConf conf = new DBProgressiveSpecialPackageSingleConf();

        if (DBProgressiveDrawCardManager.Instance().TryGetData(_type, ref conf))
        {


            _costSprite.spriteName = DBGameCurrency.GetIcon((EnumGameCurrencyType)conf.costType);

            _tipLabel.text = conf.Dic[key].text;

            _costLabel.text = conf.Dic[key].num.ToString();

            _scoreLabel.text = conf.Dic[key].earn.ToString();
        }

    }

    /// <summary>
    /// Only the default activity type looks up activity info. Other types, or missing info, leave
    /// the description label unchanged.
    /// </summary>
    void _CheckLeftTime()
    {
        DBActivitiesBaseData.ActInfo ai;

        switch (_type)
        {
            case (uint)ActivitiesWnd.ActivitiesWndStatus.eAWS_ProgressiveDrawCard:
                ai = DBActivitiesBaseData.Instance().GetActInfoByActType(ActivitiesWnd.ActivitiesWndStatus.eAWS_ProgressiveDrawCard);
                break;
            default:
                return;
        }

        if (ai == null)
        {
            return;
        }

        _descLabel.text = ai.actDesc;
    }


    private void _SetStartDay(uint second)
    {
        if (null != _leftTimeLabel)
        {
            string txt = GameApp.GetLocalization().GetText("UILocal", "50410");
            txt += CommonFunc.SecondsToString(second);
            _leftTimeLabel.text = txt;
        }

    }
    private void _SetLeftDay(uint second)
    {
        if (null != _leftTimeLabel)
        {
            string txt = GameApp.GetLocalization().GetText("UILocal", "50234");
            txt += CommonFunc.SecondsToString(second);
            _leftTimeLabel.text = txt;
        }

    }

    /// <summary>
    /// Builds the notice from one formatted entry per reward whose card exists in the pet DB,
    /// joined by a run of spaces. No rewards gives an empty label.
    /// </summary>
    void _SetNotice()
    {
        string barrage = string.Empty;

        List<RoleProgressiveDrawCardRewardData> rewards = new List<RoleProgressiveDrawCardRewardData>();

        RoleProgressiveDrawCardData.Instance().TryGetData(_type, ref rewards);

        for (int i = 0; i < rewards.Count; i++)
        {
            string gongGaoText = _GetGongGaoText(rewards[i].Name, ((int)rewards[i].CardID));

            if (!string.IsNullOrEmpty(gongGaoText))
            {
                barrage += gongGaoText + "                 ";
            }

        }

        _paoMaDengLabel.text = barrage;
    }

    /// <summary>
    /// Returns an empty string for an unknown card id so that _SetNotice skips that reward.
    /// </summary>
    string _GetGongGaoText(string playerName, int cardID)
    {
        if (DBManager.GetDBPet().GetPetData(cardID) != null)
        {
            string cardName = DBManager.GetDBPet().GetPetData(cardID).Name;

            return _GetGongGaoText(playerName, cardName);

        }

        return string.Empty;
    }
    string _GetGongGaoText(string playerName, string cardName)
    {

        string barrage = GameApp.GetLocalization().GetText("UILocal", "50224");

        // The player name and the card name are the first and second format arguments of the
        // localized template.
        barrage = string.Format(barrage, playerName, cardName);

        return barrage;

    }

    /// <summary>
    /// Moves the notice left by 1.3 × _speed, which is 2.6 units per step. Once its right edge
    /// passes -260 it jumps back to x 260. For example, width 500 at x -761 gives -261, so it
    /// resets.
    /// </summary>
    void _ScrollNotice()
    {
        _paoMaDengLabel.transform.localPosition = new Vector3(_paoMaDengLabel.transform.localPosition.x - 1.3f * (_speed), _paoMaDengLabel.transform.localPosition.y, _paoMaDengLabel.transform.localPosition.z);

        float width = _paoMaDengLabel.relativeSize.x * _paoMaDengLabel.transform.localScale.x;

        if (_paoMaDengLabel.transform.localPosition.x + width < -260f)
        {
            _paoMaDengLabel.transform.localPosition = new Vector3(260, _paoMaDengLabel.transform.localPosition.y, _paoMaDengLabel.transform.localPosition.z);
        }
    }
    /// <summary>
    /// Places the currency sprite after the cost label at label x + label width + half the sprite's
    /// x scale + 5. Example: x 0, width 40 and sprite scale 30 give 60.
    /// </summary>
    void _SetPosCost()
    {
        float width = _costLabel.relativeSize.x * _costLabel.transform.localScale.x;

        _costSprite.transform.localPosition = new Vector3(_costLabel.transform.localPosition.x + width + _costSprite.transform.localScale.x / 2 + 5f, _costSprite.transform.localPosition.y, _costSprite.transform.localPosition.z);
    }

    /// <summary>
    /// Places the score label at caption x + caption width + half its own width. Example: caption
    /// at 10 with width 80 and label width 20 gives 100.
    /// </summary>
    void _SetPosScore()
    {
        float captionWidth = _scoreCaption.relativeSize.x * _scoreCaption.transform.localScale.x;

        float labelWidth = _scoreLabel.relativeSize.x * _scoreLabel.transform.localScale.x;

        _scoreLabel.transform.localPosition = new Vector3(_scoreCaption.transform.localPosition.x + captionWidth + labelWidth / 2, _scoreLabel.transform.localPosition.y, _scoreLabel.transform.localPosition.z);
    }

    #endregion


    /// <summary>
    /// Destroys every showcase card and empties the card list, so the next _BindCards starts from
    /// nothing.
    /// </summary>
    void _Destroy()
    {
        for (int i = _cardList.Count - 1; i >= 0; i--)
        {
            NGUITools.Destroy(_cardList[i].gameObject);
        }

        _cardList.Clear();
        _list.Clear();

    }



    #region appearance
    /// <summary>
    /// Clones the card at scale 0.05 and z -26, and shows the effect for ranks above 3. It tweens
    /// the card to scale 2.5 over 0.35 s and one full y turn over 0.45 s. The MoveTo keeps x at 0,
    /// so it acts only as a 0.95 s timer whose completion calls PushPreview.
    /// </summary>
    public void ImitateCard(uint cardid)
    {
        Pet tempPet = new Pet((int)cardid);


        ChangeCardPre = NGUITools.AddChild(this.gameObject, cardPrefab);

        ChangeCardPre.GetComponent<CardTemplateControl>().CardInit(false, false, 0.05f, tempPet, false);

        ChangeCardPre.transform.localPosition = new Vector3(0, 0, -26);


        if (tempPet.DBData.Rank > 3)
        {
            EffectPre.SetActive(true);
        }

        iTween.ScaleTo(ChangeCardPre, iTween.Hash("scale", new Vector3(2.5f, 2.5f, 0.1f), "time", 0.35f, "isLocal", true));
        iTween.RotateBy(ChangeCardPre, iTween.Hash("y", 1f, "time", 0.45f, "isLocal", true));
        iTween.MoveTo(ChangeCardPre, iTween.Hash("x", 0f, "time", 0.95f, "isLocal", true, "oncomplete", "PushPreview", "oncompletetarget", this.gameObject));

        GameApp.GetAudioManager().PlayUIAudio("65", 0);

    }


    /// <summary>
    /// Ends the current animation and dequeues its card. Example: with queue [A, B], finishing A
    /// removes A and animates B, and finishing B leaves the queue empty, so animation stops.
    /// </summary>
    void ReMoveCard()
    {
        EffectPre.SetActive(false);

        if (ChangeCardPre != null)
        {
            DestroyImmediate(ChangeCardPre);
            ChangeCardPre = null;
        }

        if (_cardsGotList.Count > 0)
        {
            _cardsGotList.RemoveAt(0);
        }

        if (_cardsGotList.Count > 0)  
        {
            ImitateCard(_cardsGotList[0]);
        }
    }

    /// <summary>
    /// iTween calls this by its string name as the oncomplete target, so renaming it breaks the
    /// animation chain.
    /// </summary>
    void PushPreview()
    {
        ReMoveCard();
    }

    #endregion

    /// <summary>
    /// The first show subscribes and a hide while subscribed unsubscribes, so repeated calls never
    /// double-subscribe. Every show rebuilds the cards and labels.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        if (isVisible && 0 == _regCount)
        {
            RegDelegate();
            _regCount++;
        }

        else if (!isVisible && 1 == _regCount)
        {
            RemoveDelegate();
            _regCount--;
        }

        if (isVisible)
            _Bind();
    }

}
