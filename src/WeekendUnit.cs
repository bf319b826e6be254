/*
 * Shows one day's reward row. SetData labels the day, clones the hidden icon template once per
 * award and wires the claim button, and SetButtonStatusText paints that button from a status code.
 * Icons are cached by award index in _dic, so repeated SetData calls build each slot only once. A
 * claim click hands the row's data and day index to WeekendRechargeComponent.Instance. Icon clicks
 * for card, chip, magic weapon or equip chip rewards open a preview window before being forwarded.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeekendUnit : MonoBehaviour
{
    public delegate void UintDelegate(uint id);
    #region template

    public UintDelegate OnClick;
    /// <summary>
    /// Zero-based day index taken from the data; the label shows it plus one.
    /// </summary>
    public byte NowDay;
    private byte _type = (byte)MonthCardTypeEnum.GrowUp;
    private CommIconControl _itemTemplate;
    /// <summary>
    /// One icon per award index, so SetData never adds a second icon at the same index.
    /// </summary>
    private Dictionary<ushort, CommIconControl> _dic = new Dictionary<ushort, CommIconControl>();
    private DBMonthCardRewardItemData _data;
    public GameObject _buyBtn;
    private UILabel whatDayLabel;
    #endregion
    private UILabel _descLabel;
    /// <summary>
    /// The template's local position, used as the origin for laying out cloned icons.
    /// </summary>
    private Vector3 _pos = new Vector3(0, 0, 0);
    public DBMonthCardRewardItemData Data { get { return _data; } }
    /// <summary>
    /// Must run before SetData: it caches the template position and then hides the template.
    /// </summary>
    public void Init()
    {
        _itemTemplate = this.transform.Find("Icon").GetComponent<CommIconControl>();
        whatDayLabel = this.transform.Find("remarkInfo/NumLabels").GetComponent<UILabel>();
        _buyBtn = this.transform.Find("GetButton").gameObject;


        _itemTemplate.Init();
        _pos = _itemTemplate.transform.localPosition;
        NGUITools.SetActive(_itemTemplate.gameObject, false);
    }
    public void SetData(DBMonthCardRewardItemData data)
    {

        NowDay = (byte)data.Day;
        whatDayLabel.text = GameApp.GetLocalization().GetText("UILocal", 50476) + (NowDay + 1).ToString() + GameApp.GetLocalization().GetText("UILocal", 50477);
        _data = data;
        // The template is active while cloning so that the clones start active, and it is hidden
        // again afterwards.
        NGUITools.SetActive(_itemTemplate.gameObject, true);

        for (int i = 0; i < data.AwardList.Count; i++)
        {

            // An index that is already present is skipped, so its icon keeps the data it was built
            // with.
            if (!_dic.ContainsKey((ushort)i))
            {
                GameObject itemObj = NGUITools.AddChild(this.gameObject, _itemTemplate.gameObject);
                CommIconControl icon = itemObj.GetComponent<CommIconControl>();
                icon.Init();
                icon.SetData(data.AwardList[i]);
                // Only these reward types get a click handler for previewing.
                if (_isCardOrChip(data.AwardList[i].type) || _isFaBao(data.AwardList[i].type))
                {
                    icon.OnClick = _OnClick;
                }
                // Icons are laid out 90 units apart along x; for example, the third award sits at
                // _pos.x + 180.
                icon.transform.localPosition = new Vector3(_pos.x + i * 90, _pos.y, _pos.z);
                icon.transform.localScale = _itemTemplate.transform.localScale;
                _dic[(ushort)i] = icon;
            }


        }
        NGUITools.SetActive(_itemTemplate.gameObject, false);
        // Assigning onClick replaces any earlier handler, so repeated SetData calls do not stack
        // claim handlers.
        UIEventListener.Get(_buyBtn).onClick = GetThisReWard;
    }
    private bool _isCardOrChip(int rewardtype)
    {
        return rewardtype == (int)RewardType.AT_CARD || rewardtype == (int)RewardType.AT_Chip;
    }
    private bool _isFaBao(int rewardtype)
    {
        return rewardtype == (int)RewardType.AT_MagicWeapon || rewardtype == (int)RewardType.AT_EquipChip;
    }
    private void _OnClick(uint id)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.PreviewDBInit((int)id, false);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "ActivitiesWnd");

        if (null != OnClick)
        {
            OnClick(id);
        }

    }

    /// <summary>
    /// Does nothing when no panel is published as Instance.
    /// </summary>
    private void GetThisReWard(GameObject go)
    {
        if (WeekendRechargeComponent.Instance != null)
        {
            WeekendRechargeComponent.Instance.GetThisDayAward(_data, NowDay);
        }
    }
    /// <summary>
    /// True shows the blue sprite and enables the collider; false greys the button and disables
    /// clicks.
    /// </summary>
    public void _SetButtonStatus(bool status)
    {
        if (status)
        {
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "LanSeAnNiu1";
        }
        else
        {
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
        }
        _buyBtn.GetComponent<BoxCollider>().enabled = status;
    }
    /// <summary>
    /// Statuses 1 and 0 disable the button with different texts and 2 enables it; any other value
    /// greys the button but leaves the collider as it was.
    /// </summary>
    public void SetButtonStatusText(int thisStatus)
    {
        if (thisStatus == 1)
        {
            _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 28145);
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
        _buyBtn.GetComponent<BoxCollider>().enabled = false;
        }
        else if (thisStatus == 2)
        {
            _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 28146);
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "LanSeAnNiu1";
        _buyBtn.GetComponent<BoxCollider>().enabled = true;
        }
        else if (thisStatus == 0)
        {
            _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 28147);
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
        _buyBtn.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            _buyBtn.transform.Find("Label").GetComponent<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 28147);
            _buyBtn.transform.Find("BG").GetComponent<UISprite>().spriteName = "quseanniu";
        }
    }
}
