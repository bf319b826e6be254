/*
 * Drives a card-draw activity page for the activity type held in _type. Init looks up the child
 * widgets and popups. SetData(type) then rebuilds the showcase cards, the cost and score labels,
 * the notice marquee and the visibility of the rank and reward buttons from the draw-card
 * configuration. Each frame, Update slides the cards and the marquee left and moves the leftmost
 * card to the end of the row. The draw button checks the VIP level, opens a waiting window and
 * sends a request. RoleDrawCardData events, subscribed through SetVisible, close that window and
 * either show a status message or queue drawn cards to animate one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawCardComp : MonoBehaviour
{
    public UIDelegate.VoidDelegate DeleHiddenForIconOpen;
    public UIDelegate.VoidDelegate DeleShowForIconClose;
    public UIDelegate.VoidDelegate DeleOpenRecharge;
    public GameObject EffectPre;

    private uint _cardid;
    private GameObject cardPrefab;
    private UIGrid _grid;
    private GameObject ChangeCardPre;
    private UILabel _descLabel;
    private GameObject _goRank;
    private GameObject _goReward;
    private DrawCardPopRewardComponent _recordPopWnd;
    private DrawCardPopRankComponent _rankPopWnd;
    /// <summary>
    /// Time gathered since the last scroll step; _Scrolling resets it to zero after each step.
    /// </summary>
    private float _deltaTime;
    private List<GameObject> _cardList = new List<GameObject>();
    private UIDraggablePanel _dragPanel;
    private Dictionary<uint, DrawCardPopRewardComponent> _dic = new Dictionary<uint, DrawCardPopRewardComponent>();
    private UILabel _scoreLabel;
    private UILabel _scoreCaption;
    private UILabel _costLabel;
    private UISprite _costSprite;
    private GameObject _drawCardBtn;
    private UILabel _paoMaDengLabel;
    /// <summary>
    /// Pauses _Scrolling while the reward popup is open; the popup hide handlers and the end of a
    /// drag set it back to true.
    /// </summary>
    private bool _isScroll = true;
    private Vector3 _cardSize = new Vector3(96, 162, 0);
    /// <summary>
    /// Gap between a recycled card and the current last card in _OnFocusChanged.
    /// </summary>
    private float _cardPoseWidth = 110f;
    private Vector4 _startRange;
    private Vector3 _startPos;
    private UILabel _leftTimeLabel;
    private GameObject _template;
    private uint _type;
    /// <summary>
    /// Counts delegate registrations; SetVisible keeps it at 0 or 1, so RoleDrawCardData events are
    /// subscribed at most once.
    /// </summary>
    private int _regCount;
    private List<RoleDrawCardRewardData> _list = new List<RoleDrawCardRewardData>();
    /// <summary>
    /// Units moved per scroll step; the marquee moves 1.3 times this, which is 2.6 units.
    /// </summary>
    private float _speed = 2f;
    /// <summary>
    /// Queue of drawn card ids: index 0 is the card now animating, and later entries wait for
    /// ReMoveCard.
    /// </summary>
    private List<uint> _cardsGotList = new List<uint>();

    /// <summary>
    /// Records the drag panel's starting clip range and position; _dragPanel is assigned in Init,
    /// so Init has to run before Start.
    /// </summary>
    private void Start()
    {
        _startRange = _dragPanel.panel.clipRange;
        _startPos = _dragPanel.transform.localPosition;
    }

    public void Init()
    {
        _grid = transform.Find("Anchor-Center/Cards/Panel/Grid").GetComponent<UIGrid>();
        _template = transform.Find("Anchor-Center/CardTemplate").gameObject;
        // The template stays hidden and is switched on only while _BindCards clones it.
        NGUITools.SetActive(_template.gameObject, false);
        _descLabel = transform.Find("Anchor-Center/Desn/Label").GetComponent<UILabel>();
        _recordPopWnd = transform.Find("PopViewWnd").GetComponent<DrawCardPopRewardComponent>();
        _recordPopWnd.OnClick = _HideRewardView;
        _recordPopWnd.Init();
        _rankPopWnd = transform.Find("PopViewRankWnd").GetComponent<DrawCardPopRankComponent>();
        _rankPopWnd.OnClick = _HideRankView;
        _rankPopWnd.Init();
        // _type is still zero here unless it was set earlier; SetData passes the real type to the
        // popup later.
        _rankPopWnd.SetType(_type);
        _goRank = transform.Find("Anchor-Center/Banner/RankBtn").gameObject;
        _goReward = transform.Find("Anchor-Center/Banner/RewardBtn").gameObject;

        _dragPanel = transform.Find("Anchor-Center/Cards/Panel").GetComponent<UIDraggablePanel>();
        _scoreLabel = transform.Find("Anchor-Center/Banner/Text/NumLabel").GetComponent<UILabel>();
        _scoreCaption = transform.Find("Anchor-Center/Banner/Text/ScoreCaption").GetComponent<UILabel>();
        _costLabel = transform.Find("Anchor-Center/Cost/NumLabel").GetComponent<UILabel>();
        _costSprite = transform.Find("Anchor-Center/Cost/MoneySprite").GetComponent<UISprite>();
        _drawCardBtn = transform.Find("Anchor-Center/StartButton").gameObject;
        _paoMaDengLabel = transform.Find("Anchor-Center/paomadeng/Panel/Label").GetComponent<UILabel>();
        UIEventListener.Get(_drawCardBtn).onClick = _DrawCardBtnOnClick;
        // Ending a drag resumes the automatic scroll.
        _dragPanel.onDragFinished = _OnDragStroped;
        _leftTimeLabel = transform.Find("Anchor-Center/LeftTimeLabel").GetComponent<UILabel>();
        _leftTimeLabel.text = string.Empty;
        // Prefab that ImitateCard instantiates for the drawn-card animation.
        cardPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;

        UIEventListener.Get(_goRank).onClick = _RankBtnOnClick;

        UIEventListener.Get(_goReward).onClick = _RewardBtnOnClick;
        _InitTestData();
    }

    /// <summary>
    /// Runs a scroll step and refreshes the activity description every frame.
    /// </summary>
    private void Update()
    {
        _Scrolling();
        _CheckLeftTime();
    }

    private void _Init()
    {
    }

    /// <summary>
    /// Binding has to follow the type change, because every lookup below is keyed by _type.
    /// </summary>
    public void SetData(uint type)
    {
        _type = type;
        _rankPopWnd.SetType(_type);
        _Bind();
        _SetBtnActive();
    }

    private void _Bind()
    {
        // Old cards are destroyed first, so repeated SetData calls don't stack rows.
        _Destroy();
        _BindCards();
        _SetText();
    }

    private void _SetBtnActive()
    {
        DBSpecialPackageSingleConf conf = new DBSpecialPackageSingleConf();
        if (DBDrawCardDataManager.Instance().TryGetData(_type, ref conf))
        {
            // Both banner buttons show only when the reward rule's Show is positive; without a
            // config they keep their current state.
            bool visible = conf.RewardsRule.Show > 0;
            NGUITools.SetActive(_goRank.gameObject, visible);
            NGUITools.SetActive(_goReward.gameObject, visible);
        }
    }

    /// <summary>
    /// Returns false when no config exists for _type.
    /// </summary>
    private bool _IsVIPRequired()
    {
        DBSpecialPackageSingleConf conf = new DBSpecialPackageSingleConf();
        if (DBDrawCardDataManager.Instance().TryGetData(_type, ref conf))
        {
            return conf.conf.vip > 0;
        }

        return false;
    }

    private bool _IsVIPArrived()
    {
        DBSpecialPackageSingleConf conf = new DBSpecialPackageSingleConf();
        if (DBDrawCardDataManager.Instance().TryGetData(_type, ref conf))
        {
            // Passes when the role's VIP level reaches the configured minimum; a missing config
            // counts as passing.
            return GameApp.GetMainRole().VIPLevel >= conf.conf.vip;
        }

        return true;
    }
    private void _ShowVIPMSG()
    {
        DBSpecialPackageSingleConf conf = new DBSpecialPackageSingleConf();
        if (DBDrawCardDataManager.Instance().TryGetData(_type, ref conf) && !_IsVIPArrived())
        {
            string str = GameApp.GetLocalization().GetText("UILocal", "50522");
            // The configured VIP level fills the placeholder in the localized text.
            str = string.Format(str, conf.conf.vip);
            GameApp.GetUIManager().PopNotifyMessageWnd(str);
        }
    } 

    private void _DrawCardBtnOnClick(GameObject go)
    {
        // Below the required VIP level the request is not sent and the requirement is shown
        // instead.
        if (!_IsVIPArrived())
        {
            _ShowVIPMSG();
            return;
        }

        // The waiting window stays open until _CallBack or _CallGotBack closes it through
        // _CloseWaitingWnd.
        GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true);

        GameApp.GetNetManager().ReqDoSpecialPackageSingle(_type);
    }

    private void _InitTestData()
    {
    }

    /// <summary>
    /// Subscribes to the status, notice and drawn-card events; each call must be paired with
    /// RemoveDelegate, which SetVisible does.
    /// </summary>
    public void RegDelegate()
    {
        RoleDrawCardData.Instance().OnCallBack += _CallBack;
        RoleDrawCardData.Instance().OnChanged += _OnRChanged;
        RoleDrawCardData.Instance().OnGotCard += _CallGotBack;
    }

    public void RemoveDelegate()
    {
        RoleDrawCardData.Instance().OnCallBack -= _CallBack;
        RoleDrawCardData.Instance().OnChanged -= _OnRChanged;
        RoleDrawCardData.Instance().OnGotCard -= _CallGotBack;
    }

    private void _ViewRewardInfo(DBSpecialPackageSingleRank data)
    {
        NGUITools.SetActive(_recordPopWnd.gameObject, true);
        UIEventListener.Get(_recordPopWnd.gameObject).onClick = _HideRewardView;
        string title = GameApp.GetLocalization().GetText("UILocal", "50216");
        _recordPopWnd.SetTitle(title);
        _recordPopWnd.SetData(data);
        _recordPopWnd.Show();
        // Scrolling pauses while the reward popup is open; _HideRewardView turns it back on.
        _isScroll = false;
    }

    private void _HideRewardView(GameObject go)
    {
        NGUITools.SetActive(_recordPopWnd.gameObject, false);
        _isScroll = true;
    }

    private void _ViewRankInfo(DBSpecialPackageSingleRank data)
    {
        NGUITools.SetActive(_rankPopWnd.gameObject, true);
        UIEventListener.Get(_rankPopWnd.gameObject).onClick = _HideRankView;
        string title = GameApp.GetLocalization().GetText("UILocal", "50216");
        _rankPopWnd.SetTitle(title);
        _rankPopWnd.Show();
        _isScroll = false;
    }

    private void _HideRankView(GameObject go)
    {
        // Before hiding, unsubscribes the rank popup's time handler that the parameterless
        // _ViewRankInfo registered.
        _rankPopWnd.RemoveDelegate();
        NGUITools.SetActive(_rankPopWnd.gameObject, false);
        _isScroll = true;
    }

    private void _hideWhenIconShow()
    {
        if (DeleHiddenForIconOpen != null)
        {
            DeleHiddenForIconOpen();
        }
    }

    private void _showWhenIconHidden()
    {
        if (DeleShowForIconClose != null)
        {
            DeleShowForIconClose();
        }
    }

    private void _RankBtnOnClick(GameObject go)
    {
        // Calls the parameterless overload, which leaves the showcase scrolling.
        _ViewRankInfo();
    }

    private void _OnDragStroped()
    {
        _isScroll = true;
    }

    private void _RewardBtnOnClick(GameObject go)
    {
        DBSpecialPackageSingleConf data = new DBSpecialPackageSingleConf();
        if (DBDrawCardDataManager.Instance().TryGetData(_type, ref data))
        {
            // Shows the reward rule from the current type's config; nothing opens if no config
            // exists.
            _ViewRewardInfo(data.RewardsRule);
        }
    }

    private void _ViewRankInfo()
    {
        NGUITools.SetActive(_rankPopWnd.gameObject, true);
        UIEventListener.Get(_rankPopWnd.gameObject).onClick = _HideRankView;
        string title = GameApp.GetLocalization().GetText("UILocal", "50215");
        _rankPopWnd.SetTitle(title);
        // Registers the popup's time-change handler; _HideRankView removes it when the popup
        // closes.
        _rankPopWnd.RegDelegate();
        _rankPopWnd.Show();
    }

    private void _HideRankInfo(GameObject go)
    {
    }

    /// <summary>
    /// Opens the preview window for a clicked showcase card and loads that card's data into it.
    /// </summary>
    private void _ClickPreview(int cardID)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true);
        PreviewWnd writeWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
        writeWnd.PreviewDBInit(cardID);
        writeWnd.InitWndStr("ActivitiesWnd", "ActivitiesWnd", "ActivitiesWnd");
    }

    private void _SetCard(UITexture texture, int cardID)
    {
        if (DBManager.GetDBPet().GetPetData(cardID) != null)
        {
            // Loads the card art by the pet record's Card name; the texture is left unchanged when
            // the record or the asset is missing.
            Texture2D tex = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + DBManager.GetDBPet().GetPetData(cardID).Card) as Texture2D;
            if (tex != null)
            {
                texture.mainTexture = tex;
            }
        }
    }

    private void _AddCard(int cardID)
    {
        // Clones the template; _BindCards keeps the template active during its loop, so the copies
        // start active.
        GameObject go = NGUITools.AddChild(_grid.gameObject, _template.gameObject);
        go.transform.localScale = _cardSize;
        UIEventListener.Get(go).onClick = _CardItenOnClick;
        // The card id is stored boxed as an int, and _CardItenOnClick casts it back to int.
        UIEventListener.Get(go).parameter = cardID;
        _cardList.Add(go);
        Pet pet = new Pet(cardID);
        go.GetComponent<CardTemplateControl>().CardInit(false, false, 1f, pet);
        // This scale replaces the _cardSize set above, so cards end up at 0.9.
        go.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        _grid.Reposition();
    }

    private void _BindCards()
    {
        // The template is active only for cloning and is hidden again after the loop.
        NGUITools.SetActive(_template.gameObject, true);
        DBSpecialPackageSingleConf config = new DBSpecialPackageSingleConf();
        if (DBDrawCardDataManager.Instance().TryGetData(_type, ref config))
        {
            for (int i = 0; i < config.ShowCardList.Count; i++)
            {
                _AddCard((int)config.ShowCardList[i]);
            }
        }
        NGUITools.SetActive(_template.gameObject, false);
    }

    private void _CardItenOnClick(GameObject go)
    {
        int id = (int)UIEventListener.Get(go).parameter;
        _ClickPreview(id);
    }

    /// <summary>
    /// Recycles the row: once the first card passes x = -80, it moves to the back, _cardPoseWidth
    /// to the right of the current last card but never left of x = 486. Example: a last card at x =
    /// 400 places it at 510; a last card at 300 gives 410, which is clamped to 486. At most one
    /// card moves per call.
    /// </summary>
    private void _OnFocusChanged()
    {
        if (_cardList.Count > 0)
        {
            GameObject one = _cardList[0];
            GameObject two = _cardList[_cardList.Count - 1];
            if (one.transform.localPosition.x < -80)
            {
                _cardList.RemoveAt(0);
                one.transform.localPosition = new Vector3(two.transform.localPosition.x + _cardPoseWidth, one.transform.localPosition.y, transform.localPosition.z);
                if (one.transform.localPosition.x<486f)
                {
                    one.transform.localPosition = new Vector3(486f, one.transform.localPosition.y, transform.localPosition.z);
                }
                _cardList.Add(one);
            }
        }
    }

    /// <summary>
    /// Steps every card and the marquee once the gathered time exceeds 0.03 s and scrolling is on.
    /// Speed therefore follows the step count, not the elapsed time: at 60 fps a step happens every
    /// second frame, about 30 steps or 60 units per second. Recycling runs every frame, even while
    /// paused.
    /// </summary>
    private void _Scrolling()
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
        _OnFocusChanged();
    }

    private void _OnRChanged(uint status)
    {
        _SetNotice();
    }

    private void _CallGotBack(uint cardid)
    {
        // Closes the waiting window before handling the drawn card.
        _CloseWaitingWnd();
        _cardid = cardid;
        _cardsGotList.Add(cardid);
        // Starts an animation only when none is running; otherwise the id waits in the queue.
        // Example: A and B arrive together; A animates, then ReMoveCard drops A and starts B.
        if (ChangeCardPre == null)
        {
            ImitateCard(cardid);
        }
    }

    /// <summary>
    /// Closes the waiting window only if it is open, so a second call does nothing.
    /// </summary>
    private void _CloseWaitingWnd()
    {
        WaitingWnd writeWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (writeWnd.IsOpen())
        {
            writeWnd.CloseWnd();
        }
    }

    /// <summary>
    /// Given to the recharge window as its close callback; it forwards to DeleOpenRecharge.
    /// </summary>
    private void _CloseWin()
    {
        if (DeleOpenRecharge != null)
        {
            DeleOpenRecharge();
        }
    }

    /// <summary>
    /// Maps a request status to feedback. Status 11 opens the recharge window and returns. Each
    /// listed status shows its own localized message, and any other status shows the default
    /// message.
    /// </summary>
    private void _CallBack(uint status)
    {
        _CloseWaitingWnd();
        string str = string.Empty;
        switch (status)
        {
            case 11:
                // Passes three callbacks, which forward to DeleOpenRecharge, DeleShowForIconClose
                // and DeleHiddenForIconOpen.
                GameApp.GetUIManager().PopRechargeWnd(_CloseWin,_showWhenIconHidden,_hideWhenIconShow);
                return;
            case 107:
                str = GameApp.GetLocalization().GetText("UILocal", "50204");
                break;
            case 108:
                str = GameApp.GetLocalization().GetText("UILocal", "50205");
                break;
            case 109:
                str = GameApp.GetLocalization().GetText("UILocal", "50206");
                break;
            case 110:
                str = GameApp.GetLocalization().GetText("UILocal", "50207");
                break;
            case 98:
                str = GameApp.GetLocalization().GetText("UILocal", "50208");
                break;
            case 111:
                str = GameApp.GetLocalization().GetText("UILocal", "50209");
                break;
            case 112:
                str = GameApp.GetLocalization().GetText("UILocal", "50210");
                break;
            case 113:
                str = GameApp.GetLocalization().GetText("UILocal", "50211");
                break;
            case 116:
                str = GameApp.GetLocalization().GetText("UILocal", "50225");
                break;
            case 117:
                str = GameApp.GetLocalization().GetText("UILocal", "50226");
                break;
            case 118:
                str = GameApp.GetLocalization().GetText("UILocal", "50227");
                break;
            case 119:
                str = GameApp.GetLocalization().GetText("UILocal", "50228");
                break;
            default:
                str = GameApp.GetLocalization().GetText("UILocal", "50229");
                break;
        }
        GameApp.GetUIManager().PopNotifyMessageWnd(str);
    }

    /// <summary>
    /// The labels change only when a config exists; the icon and caption are placed afterwards,
    /// because their x depends on the label widths.
    /// </summary>
    private void _SetText()
    {
        DBSpecialPackageSingleConf data = new DBSpecialPackageSingleConf();
        if (DBDrawCardDataManager.Instance().TryGetData(_type, ref data))
        {
            _costLabel.text = data.buycost.ToString();
            _scoreLabel.text = data.earncion.ToString();
        }
        _SetPosCost();
        _SetPosScore();
        _SetNotice();
        _CheckLeftTime();
    }

    /// <summary>
    /// Runs every frame from Update; it copies only the activity description and leaves the label
    /// unchanged when no activity matches _type.
    /// </summary>
    private void _CheckLeftTime()
    {
        DBActivitiesBaseData.ActInfo act = DBActivitiesBaseData.Instance().GetActInfoByActType((int)_type);
        if (act==null)
        {
            return;
        }
        _descLabel.text = act.actDesc;
    }

    private void _SetStartDay(uint second)
    {
        if (null != _leftTimeLabel)
        {
            string str = GameApp.GetLocalization().GetText("UILocal", "50410");
            // The localized prefix is followed by the duration text from SecondsToString.
            str += CommonFunc.SecondsToString(second);
            _leftTimeLabel.text = str;
        }
    }

    private void _SetLeftDay(uint second)
    {
        if (null != _leftTimeLabel)
        {
            string str = GameApp.GetLocalization().GetText("UILocal", "50234");
            str += CommonFunc.SecondsToString(second);
            _leftTimeLabel.text = str;
        }
    }

    /// <summary>
    /// Builds the marquee from every draw record of _type and joins entries with a long run of
    /// spaces. Records whose card has no pet data are skipped, and no records gives an empty label.
    /// </summary>
    private void _SetNotice()
    {
        string noticeText = string.Empty;
        List<RoleDrawCardRewardData> listData = new List<RoleDrawCardRewardData>();
        RoleDrawCardData.Instance().TryGetData(_type, ref listData);
        for (int i = 0; i < listData.Count; i++)
        {
            string entry = _GetGongGaoText(listData[i].Name, (int)listData[i].CardID);
            if (!string.IsNullOrEmpty(entry))
            {
                noticeText += entry + "                 ";
            }
        }
        _paoMaDengLabel.text = noticeText;
    }

    private string _GetGongGaoText(string playerName, int cardID)
    {
        // Returns empty when the card id has no pet record, and _SetNotice drops that entry.
        if (DBManager.GetDBPet().GetPetData(cardID) != null)
        {
            string cardName = DBManager.GetDBPet().GetPetData(cardID).Name;
            return _GetGongGaoText(playerName, cardName);
        }
        return string.Empty;
    }

    private string _GetGongGaoText(string playerName, string cardName)
    {
        string text = GameApp.GetLocalization().GetText("UILocal", "50224");
        // Fills the localized template with the player name first and the card name second.
        text =string.Format(text, playerName, cardName);
        return text;
    }

    /// <summary>
    /// Moves the marquee 2.6 units per step and wraps it back to x = 260 once its right edge passes
    /// x = -260. Example: with a width of 500, reaching x = -761 gives -261, which is below -260,
    /// so it jumps to 260.
    /// </summary>
    private void _ScrollNotice()
    {
        _paoMaDengLabel.transform.localPosition = new Vector3(_paoMaDengLabel.transform.localPosition.x - _speed * 1.3f, _paoMaDengLabel.transform.localPosition.y, _paoMaDengLabel.transform.localPosition.z);
        float totalWidth = _paoMaDengLabel.relativeSize.x * _paoMaDengLabel.transform.localScale.x;
        if (_paoMaDengLabel.transform.localPosition.x + totalWidth < -260f)
        {
            _paoMaDengLabel.transform.localPosition = new Vector3(260f, _paoMaDengLabel.transform.localPosition.y, _paoMaDengLabel.transform.localPosition.z);
        }
    }

    private void _SetPosCost()
    {
        // Places the currency sprite after the cost text at label x + text width + half the
        // sprite's scale + 5. Example: label x 0, width 40 and sprite scale 24 give 57.
        float width = _costLabel.relativeSize.x * _costLabel.transform.localScale.x;
        _costSprite.transform.localPosition = new Vector3(_costLabel.transform.localPosition.x + width + _costSprite.transform.localScale.x / 2 + 5, _costSprite.transform.localPosition.y, _costSprite.transform.localPosition.z);
    }

    private void _SetPosScore()
    {
        float width = _scoreLabel.relativeSize.x * _scoreLabel.transform.localScale.x;
        // The caption sits 5 units after the end of the score text.
        _scoreCaption.transform.localPosition = new Vector3(_scoreLabel.transform.localPosition.x + width + 5, _scoreCaption.transform.localPosition.y, _scoreCaption.transform.localPosition.z);
    }

    private void _Destroy()
    {
        // Destroys all showcase cards, then empties the card list and the record list.
        for (int i = _cardList.Count - 1; i >= 0; i--)
        {
            NGUITools.Destroy(_cardList[i].gameObject);
        }
        _cardList.Clear();
        _list.Clear();
    }


    /// <summary>
    /// Spawns the drawn card tiny at the centre and turns on the effect for ranks above 3. iTween
    /// then scales, spins and moves the card. When the move ends, iTween calls PushPreview on this
    /// object by name, so renaming that method stops the queue from advancing.
    /// </summary>
    public void ImitateCard(uint cardid)
    {
        Pet pet = new Pet((int)cardid);
        // A non-null ChangeCardPre marks an animation in progress for _CallGotBack.
        ChangeCardPre = NGUITools.AddChild(gameObject, cardPrefab);
        ChangeCardPre.GetComponent<CardTemplateControl>().CardInit(false, false, 0.05f, pet);
        ChangeCardPre.transform.localPosition = new Vector3(0, 0, -26);
        if (pet.DBData.Rank > 3)
        {
            EffectPre.SetActive(true);
        }
        iTween.ScaleTo(ChangeCardPre, iTween.Hash("scale", new Vector3(2.5f, 2.5f, 0.1f), "time", 0.35f, "isLocal", true));
        iTween.RotateBy(ChangeCardPre, iTween.Hash("y", 1f, "time", 0.45f, "isLocal", true));
        iTween.MoveTo(ChangeCardPre, iTween.Hash("x", 0f, "time", 0.95f, "isLocal", true, "oncomplete", "PushPreview", "oncompletetarget", gameObject));
        GameApp.GetAudioManager().PlayUIAudio("65", 0);
    }

    /// <summary>
    /// Clears the finished card and the effect, drops the head of the queue and starts the next
    /// queued card if one remains.
    /// </summary>
    private void ReMoveCard()
    {
        EffectPre.SetActive(false);
        if (ChangeCardPre != null)
        {
            DestroyImmediate(ChangeCardPre);
            ChangeCardPre = null;
        }
        if (_cardsGotList.Count>0)
        {
            _cardsGotList.RemoveAt(0);
        }
        if (_cardsGotList.Count>0)
        {
            ImitateCard(_cardsGotList[0]);
        }
    }

    private void PushPreview()
    {
        ReMoveCard();
    }

    /// <summary>
    /// Subscribes on the first show and unsubscribes on hide; _regCount makes repeated calls with
    /// the same value do nothing.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        if (isVisible && _regCount == 0)
        {
            RegDelegate();
            _regCount++;
        }
        else if (!isVisible && _regCount == 1)
        {
            RemoveDelegate();
            _regCount--;
        }
    }
}
