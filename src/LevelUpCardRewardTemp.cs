/*
 * Shows one level reward whose first award is drawn as a pet model with a name and count, plus an
 * icon for the second award. It also shows a claim button in one of three states and the reward
 * level as digit sprites. Init must run before SetData; SetData and Reflesh rebuild the button,
 * rewards and level. The button sends the claim request itself, while clicks on the card back or
 * the reward icon pass a card ID to OnClick.
 */
using UnityEngine;

public class LevelUpCardRewardTemp : MonoBehaviour
{
    GameObject _cardBagObj;

    UILabel _cardNameLabel;
    UILabel _cardNumLabel;
    UILabel _cardMulLabel;

    GameObject _rewardsRoot;
    GameObject _iconTemplate;
    UISprite _bgSprite;
    GameObject _getGet;
    UISprite _levelLabelL, _levelLabelR, _levelLabel0;
    GameObject _target = null;
    Transform _modelRoot = null;
    UISprite _iconSprite = null;
    DBLevelRewardData _data = new DBLevelRewardData();
    /// <summary>
    /// The first reward icon sits at this point; each added icon lowers _height by 110, so icons
    /// stack downward.
    /// </summary>
    Vector3 _rewardsRootPos = new Vector3(76, 144, 0);
    float _height = 0;
    /// <summary>
    /// Used as the uniform local scale of the spawned model, not as a measured height.
    /// </summary>
    float _modelHeight = 190;

    public UIDelegate.UintDelegate OnClick = null;

    public DBLevelRewardData Data { get { return _data; } }


    public void Init()
    {
        _modelRoot = this.transform.Find("Model").transform;
        _getGet = this.transform.Find("StartButton").gameObject;
        _bgSprite = this.transform.Find("StartButton/Background").GetComponent<UISprite>();
        _iconSprite = this.transform.Find("StartButton/LinQu").GetComponent<UISprite>();
        _iconTemplate = this.transform.Find("IconTemplate").gameObject;
        _rewardsRoot =this.transform.Find("RewardsRoot").gameObject;
        _levelLabelL = this.transform.Find("TitleInfo/LevelIconGroup/1Sprite").GetComponent<UISprite>();
        _levelLabelR = this.transform.Find("TitleInfo/LevelIconGroup/2Sprite").GetComponent<UISprite>();
        _levelLabel0 = this.transform.Find("TitleInfo/LevelIconGroup/0Sprite").GetComponent<UISprite>();
        _cardNameLabel = this.transform.Find("CardTemplate/Text/NameLabel").GetComponent<UILabel>();
        _cardNumLabel = this.transform.Find("CardTemplate/Text/NumLabel").GetComponent<UILabel>();
        _cardMulLabel = this.transform.Find("CardTemplate/Text/MulLabel").GetComponent<UILabel>();
        _cardBagObj = this.transform.Find("CardTemplate/Back/BGSprite").gameObject;
        NGUITools.SetActive(_iconTemplate, false);
        UIEventListener.Get(_getGet).onClick = _BtnOnClick;
        _SetModelLayer();
    }
    public void SetData(DBLevelRewardData data)
    {
        _data = data;
        _BindItem();
    }

    public bool IsEnable()
    {
        return false;
    }

    void _OnClick(uint id)
    {
        if (OnClick != null)
        {
            OnClick(id);
        }
    }

    void _BindItem()
    {
        _BindButton();
        _BindRewards();
        _SetLevel();
    }

    /// <summary>
    /// Only award 0 (the model) and award 1 (the icon) are shown; later awards are skipped. The old
    /// icons are destroyed first so a rebind does not stack duplicates.
    /// </summary>
    void _BindRewards()
    {
        _height = 0;
        foreach (Transform child in _rewardsRoot.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < _data.Awards.Count; ++i)
        {
            if (i == 0)
            {
                _SetModel(_data.Awards[i]);
            }
            else if (i == 1)
            {
                _AddIcon(_data.Awards[i]);
            }
        }

    }

    bool _isLevelArrived()
    {
        if (_data.Level <= GameApp.GetMainRole().Level)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Three states: claimed disables the collider; unclaimed below the required level and
    /// unclaimed at or above it keep it clickable and differ only in sprite.
    /// </summary>
    void _BindButton()
    {
        bool isGotAll = RoleLevelUpReward.Instance().IsGot(_data.Level);
        Debuger.Log("isGet:" + isGotAll);

        if (isGotAll)
        {
            _bgSprite.spriteName = "huiseanniu";
            _iconSprite.spriteName = "YiLinQu";
        }
        else
        {
            _bgSprite.spriteName = "lanseanniu";
            if (!_isLevelArrived())
            {
                _iconSprite.spriteName = "WeiDaCheng";
            }
            else
            {
                _iconSprite.spriteName = "LinQu";
            }
        }
        _iconSprite.MakePixelPerfect();
        _getGet.GetComponent<BoxCollider>().enabled = !isGotAll;
    }

    public void Reflesh()
    {
        _BindItem();
    }

    void _AddIcon(DBRewardRuleItemData data)
    {
        Debuger.Log("_AddIcon:" + _data.Level + "," + data.type);
        GameObject rScrollView = NGUITools.AddChild(_rewardsRoot, _iconTemplate);
        rScrollView.SetActive(true);
        rScrollView.name = data.type.ToString("D2");
        rScrollView.transform.localPosition = _rewardsRootPos + new Vector3(0, _height, 0);
        LevelRewardIconControl comIcon = rScrollView.GetComponent<LevelRewardIconControl>();
        comIcon.Init();
        comIcon.OnClick = _OnClick;
        bool isGotAll = RoleLevelUpReward.Instance().IsGot(_data.Level);
        comIcon.SetData(data, isGotAll);

        _height -= 110;
    }


    /// <summary>
    /// Centres the label row by shifting all three labels by half the width difference between name
    /// and number. For example, name width 120 and number width 80 give offset 20. The shift adds
    /// to the current position, so repeated calls would add up.
    /// </summary>
    void _SetPos()
    {
        float wName = _cardNameLabel.relativeSize.x * _cardNameLabel.transform.localScale.x;
        float wNum = _cardNumLabel.relativeSize.x * _cardNumLabel.transform.localScale.x;

        float offset = (wName - wNum) / 2;
        _cardNameLabel.transform.localPosition = new Vector3(offset + _cardNameLabel.transform.localPosition.x, _cardNameLabel.transform.localPosition.y, _cardNameLabel.transform.localPosition.z);
        _cardNumLabel.transform.localPosition = new Vector3(offset + _cardNumLabel.transform.localPosition.x, _cardNumLabel.transform.localPosition.y, _cardNumLabel.transform.localPosition.z);
        _cardMulLabel.transform.localPosition = new Vector3(offset + _cardMulLabel.transform.localPosition.x, _cardMulLabel.transform.localPosition.y, _cardMulLabel.transform.localPosition.z);
    }

    void _BtnOnClick(GameObject go)
    {
        _RequestGetReward();
    }

    void _RequestGetReward()
    {
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            byte id = (byte)Data.Level;
            GameApp.GetNetManager().SendReqDoActLevelAward(id);
        }
    }

    void _Destroy()
    {
    }


    /// <summary>
    /// Level 7: left digit hidden, right "7". Level 45: left "4", right "5". Level 120: 0Sprite
    /// shown, and 120 % 100 = 20 gives left "2", right "0".
    /// </summary>
    void _SetLevel()
    {
        NGUITools.SetActive(_levelLabel0.gameObject, _data.Level >= 100);
        if (_data.Level < 10)
        {
            NGUITools.SetActive(_levelLabelL.gameObject, false);
            _levelLabelR.spriteName = _data.Level.ToString();
        }
        else if (_data.Level < 100)
        {
            NGUITools.SetActive(_levelLabelL.gameObject, true);
            _levelLabelL.spriteName = (_data.Level / 10).ToString();
            _levelLabelR.spriteName = (_data.Level % 10).ToString();
        }else{
            int level = _data.Level%100;
            _levelLabelL.spriteName = (level / 10).ToString();
            _levelLabelR.spriteName = (level % 10).ToString();
        }
    }

    /// <summary>
    /// Runs at most once per entry because of the _target guard. It needs an award of type 6 with
    /// at least two parameters, and the first parameter is the card ID.
    /// </summary>
    void _SetModel(DBRewardRuleItemData data)
    {
        if (_target != null)
        { return; }
        
        if (data == null) { return; }
        if (data.paramList.Count < 2) { return; }
        if (data.type != 6) { return; }
        int cardID = data.paramList[0];
        _cardNameLabel.text = DBRewardRuleManager.GetName(data);
        _cardNumLabel.text = (data.GetNum()).ToString();
        Debuger.Log("cardid:" + cardID);
        // The model is parented under _modelRoot at a fixed offset and rotation; a creation that
        // returns no object leaves the labels set but no model.
        Pet pet = new Pet(cardID, 0);
        
        pet.CreateInstance(GlobalSetting.Layer.NONE);
        if (pet.m_ObjInstance != null)
        {
            _target = pet.m_ObjInstance;
            _target.transform.parent = _modelRoot;
            _target.transform.localScale = new Vector3(_modelHeight, _modelHeight, _modelHeight);
            _target.transform.localPosition = new Vector3(6, -94, 200);
            _target.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        // If the pet had no instance, _target is null here and no layers are changed.
        _SetModelLayer();
        UIEventListener.Get(_cardBagObj).onClick = _ShowCardPrev;
        // The card ID rides on the listener parameter, so _ShowCardPrev can read it back as uint
        // when the card back is clicked.
        UIEventListener.Get(_cardBagObj).parameter = (uint)cardID;

        _SetPos();
    }

    void _ShowCardPrev(GameObject go)
    {
        uint cardID = (uint)UIEventListener.Get(go).parameter;
        if (OnClick != null)
        {
            _OnClick(cardID);
        }
    }

    void _SetModelLayer()
    {
        if (_target != null)
        {
            Transform[] rr = _target.GetComponentsInChildren<Transform>();
            foreach (Transform r in rr)
            {
                r.gameObject.layer = 8;  //RenderTextureobjLayer
            }
        }
    }
}
