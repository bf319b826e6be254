/*
 * Draws one row of the chip exchange list and can also show a card's revive count and price. Init
 * finds the child widgets and must run before any bind. SetData stores a chip entry, and _BindItem
 * fills in the name, owned count, required count, card picture and exchangeable tag.
 * SetDreamlandData stores only a card ID, and _BindDreamlandItem fills in the revive view, while a
 * null entry draws an empty slot. Reflesh rebinds after counts change, and clicking the card head
 * reports the row through OnSelectedChanged before opening the preview window.
 */
using UnityEngine;

public class ChipItemTemplate : MonoBehaviour
{
    public delegate void ObjDelegate( GameObject go );
    /// <summary>
    /// Set by the owning list, so a click on the card head also moves the list's selection to this
    /// row.
    /// </summary>
    public ObjDelegate OnSelectedChanged;

    public UILabel ProcessCaptionLabel;
    public UILabel NameLable;
    public UILabel ProcessLabel;
    public UILabel _requireNumLabel;
    public UILabel _CommTagCaption;
    public UISprite SpriteBG;

    private UISprite _spriteEnableTab;
    private UILabel _lableEnableContent;

    private UISprite _spriteCover;

    private DBCardChipData _data = null;
    
    /// <summary>
    /// Chip record read from ChipCardData in _BindItem; _GetNeedCommNum reads its count, so it
    /// reflects the last bind.
    /// </summary>
    private RoleChipData _raleChipData = new RoleChipData();

    private GameObject _headObj = null;


    public UITexture cardTexture;
	public UITextureWithEffect HighRankTexture;
    private Texture2D tex2dGloss;

    public void Init()
    {
        _lableEnableContent = transform.Find("HeadInfoItem/EnableLabel").GetComponent<UILabel>();
        _spriteEnableTab = transform.Find("HeadInfoItem/EnabledTag").GetComponent<UISprite>();
        cardTexture = transform.Find("HeadInfoItem/Texture").GetComponent<UITexture>();
		HighRankTexture=transform.Find("HeadInfoItem/CardBackHigh").GetComponent<UITextureWithEffect>();

        _spriteCover = transform.Find("HeadInfoItem/Cover").GetComponent<UISprite>();
        _headObj = transform.Find("HeadInfoItem").gameObject;

        _requireNumLabel = transform.Find("Content/BaseInfoItem2/RequireNum").GetComponent<UILabel>();

        SetSelected(false);
    }

    public void Reflesh()
    {
        _BindItem();
    }

    public void SetSelected(bool isSelected)
    {
        if (isSelected)
        {
            SetHightLight();
        }
        else
        {
            SetLowLight();
        }
    }

    public void SetLowLight()
    {
        SpriteBG.spriteName = "LiTiDiBan";
    }

    public void SetHightLight()
    {
        SpriteBG.spriteName = "LiTiDiBanXuanZhongTai";
    }

    void ClickPreview( GameObject go )
    {
        if (OnSelectedChanged != null)
        {
            // Reports the selection first, so the list highlights this row before the preview
            // window opens over it.
            OnSelectedChanged(this.transform.gameObject);
        }

        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd wnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
        wnd.PreviewDBInit( (int)_data.CardID, false);
        wnd.InitWndStr("LevelRewardWnd", "LevelRewardWnd", "LevelRewardWnd");
    }

    public void SetData(DBCardChipData data)
    {
        _data = data;
        _BindItem();
    }

    /// <summary>
    /// Builds a bare entry holding only the card ID, for the revive view.
    /// </summary>
    public void SetDreamlandData(uint dbid)
    {
        _data = new DBCardChipData();
        _data.CardID = dbid;
        _BindDreamlandItem();
    }

    public DBCardChipData GetData()
    {
        return _data;
    }

    /// <summary>
    /// Counts the common chips that could cover the shortfall, only for entries with
    /// VersatileSupport above 0. The shortfall is RequiredNum minus owned when owned is lower,
    /// capped by the common chips for the entry's race. Example: 20 required, 14 owned and 4 common
    /// give min(6, 4) = 4; owning 20 or more gives 0.
    /// </summary>
    int _GetNeedCommNum()
    {
        if (_data != null && _data.VersatileSupport > 0 )
        {
            int needCommNum = 0;

            if (_raleChipData.usShortNum < _data.RequiredNum)
            {
                needCommNum = (int)_data.RequiredNum - _raleChipData.usShortNum;
            }

            int commNum = (int)ChipCardData.Instance().GetCommChipNum((byte)_data.Race);

            needCommNum = Mathf.Min(needCommNum, commNum);

            return needCommNum;
        }

        return 0;
    }

    private void _BindItem()
    {
        if (_data != null)
        {
            // Must come before _GetNeedCommNum, which reads the record this fills.
            ChipCardData.Instance().TryGetChipCard(_data.ID, ref _raleChipData);

            NameLable.text = DBManager.GetDBPet().GetPetData((int)_data.CardID).Name;
            
            // Shows the owned count followed by a slash; the required count goes to the separate
            // _requireNumLabel.
            ProcessLabel.text = string.Format( "{0}/", ChipCardData.Instance().GetChipCardNum(_data.ID));

            int needCommNum = _GetNeedCommNum();

            _requireNumLabel.text = _data.RequiredNum.ToString();

            NGUITools.SetActive(ProcessCaptionLabel.gameObject, true);

            NGUITools.SetActive(cardTexture.gameObject, true);

            _spriteCover.spriteName = "kapianzhezhao";

            Texture2D custom = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + DBManager.GetDBPet().GetPetData((int)_data.CardID).Card) as Texture2D;
            // CardFlash 0 uses the plain texture and hides the glossy one. Otherwise, once the
            // picture loads, the plain texture is hidden and the glossy one gets the picture plus
            // the Race3 gloss. If the picture is missing, the textures keep what they showed
            // before.
            if (DBManager.GetDBPet().GetPetData((int)_data.CardID).CardFlash == 0)
            {
                NGUITools.SetActive(HighRankTexture.gameObject, false);
                if (custom != null)
                {
                    cardTexture.mainTexture = custom;
                }
            }
            else
            {
                if (custom != null)
                {
					cardTexture.gameObject.SetActive(false);
					tex2dGloss = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardGloss/Race3") as Texture2D;
					HighRankTexture.mainTexture=custom;
					HighRankTexture.glossTexture=tex2dGloss;
					HighRankTexture.gameObject.SetActive(true);
					HighRankTexture.enabled=true;
                }
            }

            // Clicking the head selects the row through ClickPreview and opens the preview; the
            // parent list handles clicks elsewhere on the row.
            UIEventListener.Get(_headObj).onClick = ClickPreview;

            // The enable label and tag follow IsEnable, so Reflesh after an exchange updates them.
            NGUITools.SetActive(_lableEnableContent.gameObject, IsEnable());
            NGUITools.SetActive(_spriteEnableTab.gameObject, IsEnable());

        }
        else
        {
            // With no entry, every field is cleared and the textures and tags are hidden to draw
            // an empty slot.
            NGUITools.SetActive(HighRankTexture.gameObject, false);
            NameLable.text = string.Empty;

            ProcessLabel.text = string.Empty;

            _requireNumLabel.text = string.Empty;

            _spriteCover.spriteName = "kapaikong(9)";

            NGUITools.SetActive(ProcessCaptionLabel.gameObject, false);

            cardTexture.mainTexture = null;

            NGUITools.SetActive(cardTexture.gameObject, false);

            NGUITools.SetActive(_lableEnableContent.gameObject, false);
            NGUITools.SetActive(_spriteEnableTab.gameObject, false);

        }
    }

    private bool isRevived = false;
    /// <summary>
    /// Needs a bound entry, since it reads _data.CardID. Shows the enable label and tag only when
    /// revived, and rereads the revive count and its price.
    /// </summary>
    public void SetReviveState(bool revived)
    {
        isRevived = revived;
        NGUITools.SetActive(_lableEnableContent.gameObject, revived);
        NGUITools.SetActive(_spriteEnableTab.gameObject, revived);

        // The price is looked up from the current revive count, so both labels change together.
        int reviceNum = (int)DreamLandData.Instance().GetReviveCount(_data.CardID);
        ProcessLabel.text = reviceNum.ToString();
        UILabel priceLabel = transform.Find("Content/BaseInfoItem4/Content").GetComponent<UILabel>();
        priceLabel.text = DBManager.GetDbDreamLand().GetBuyRevivePrice(reviceNum).ToString();
       
    }

    public bool IsRevived()
    {
        return isRevived;
    }

    private void _BindDreamlandItem()
    {
        if (_data != null)
        {
            DBPetData petData = DBManager.GetDBPet().GetPetData((int)_data.CardID);
            int reviceNum = (int)DreamLandData.Instance().GetReviveCount(_data.CardID);
            
            NameLable.text = petData.Name;

            ProcessLabel.text = reviceNum.ToString();
            UILabel priceLabel = transform.Find("Content/BaseInfoItem4/Content").GetComponent<UILabel>();

            NGUITools.SetActive(ProcessCaptionLabel.gameObject, true);

            NGUITools.SetActive(cardTexture.gameObject, true);

            // In the revive view the cover is hidden and both enable markers are off.
            _spriteCover.spriteName = "KongCao";
            _spriteCover.enabled = false;
            Texture2D custom = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + DBManager.GetDBPet().GetPetData((int)_data.CardID).Card) as Texture2D;
            if (DBManager.GetDBPet().GetPetData((int)_data.CardID).CardFlash == 0)
            {
                if (custom != null)
                {
                    cardTexture.mainTexture = custom;
                }
            }
            else
            {
                if (custom != null)
                {
					cardTexture.gameObject.SetActive(false);
					tex2dGloss = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardGloss/Race3") as Texture2D;
					HighRankTexture.mainTexture=custom;
					HighRankTexture.glossTexture=tex2dGloss;
					HighRankTexture.gameObject.SetActive(true);
					HighRankTexture.enabled=true;
                }
            }
           

            NGUITools.SetActive(_lableEnableContent.gameObject, false);
            NGUITools.SetActive(_spriteEnableTab.gameObject, false);

            priceLabel.text = DBManager.GetDbDreamLand().GetBuyRevivePrice(reviceNum).ToString();
        }
        else
        {
            NameLable.text = string.Empty;

            ProcessLabel.text = string.Empty;

            _requireNumLabel.text = string.Empty;

            _spriteCover.spriteName = "kapaikong(9)";

            NGUITools.SetActive(ProcessCaptionLabel.gameObject, false);

            cardTexture.mainTexture = null;

            NGUITools.SetActive(cardTexture.gameObject, false);

            NGUITools.SetActive(_lableEnableContent.gameObject, false);
            NGUITools.SetActive(_spriteEnableTab.gameObject, false);

        }
    }

    /// <summary>
    /// Exchangeability comes from ChipCardData for the bound entry; both the row tags and the
    /// parent list's ItemSelected report use it.
    /// </summary>
    public bool IsEnable()
    {
        return ChipCardData.Instance().IsEnable(_data, true);
    }
}
