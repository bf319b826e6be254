/*
 * Shows one daily reward card for a growth or month-card reward. Init caches the hidden icon
 * template, the description label and the get button. SetData clones one icon per award, 100 units
 * apart, and makes card or chip icons open the preview window. For reward types other than 27 and
 * 28, it also wires the button to claim through GrowUpComponent and shows the day number. The two
 * button-status methods change the button's sprite and text and enable or disable its collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrowUpCardTemplate : MonoBehaviour
{
    private DailySignInReardIconTemplate _itemTemplate;
    public UintDelegate OnClick;
    /// <summary>
    /// This day is zero-based, and the description shows NowDay + 1.
    /// </summary>
    public byte NowDay = 0;
    private DBMonthCardRewardItemData _data;
    public GameObject _buyBtn;
    private UILabel _descLabel;

    private Vector3 _pos = new Vector3(0f, 0f, 0f);
    private Dictionary<ushort, DailySignInReardIconTemplate> _dic = new Dictionary<ushort, DailySignInReardIconTemplate>();
    private byte _type = 1;
    public DBMonthCardRewardItemData Data
    {
        get { return _data; }
    }
    public void Init()
    {
        _itemTemplate = transform.Find("Icon").GetComponent<DailySignInReardIconTemplate>();
        _descLabel = transform.Find("DescLabel").GetComponent<UILabel>();
        _buyBtn = transform.Find("GetButton").gameObject;
        _itemTemplate.Init();
        _pos = _itemTemplate.transform.localPosition;
        NGUITools.SetActive(_itemTemplate.gameObject, false);
    }

    public void SetData(byte nowDay, DBMonthCardRewardItemData data)
    {
        _data = data;

        NGUITools.SetActive(_itemTemplate.gameObject, true);
        for (int i = 0; i < data.AwardList.Count; i++)
        {

            // An index that already has an icon keeps it, so only new indices get icons when
            // SetData is called again.
            if (!_dic.ContainsKey((ushort)i))
            {

                GameObject clone = NGUITools.AddChild(transform.gameObject, _itemTemplate.gameObject);
                DailySignInReardIconTemplate rewardIcon = clone.GetComponent<DailySignInReardIconTemplate>();
                rewardIcon.Init();
                rewardIcon.SetData(data.AwardList[i], string.Empty);
                // Only reward types 10 and 6 respond to clicks, and those open the preview.
                if (_isCardOrChip(data.AwardList[i].type))
                {
                    rewardIcon.OnClick = _OnClick;
                }
               
                // For example, the third award (i = 2) sits at _pos.x + 200.
                rewardIcon.transform.localPosition = new Vector3(_pos.x + i * 100, _pos.y, _pos.z);
                rewardIcon.transform.localScale = _itemTemplate.transform.localScale;
                _dic[(ushort)i] = rewardIcon;

            }
        }

        NGUITools.SetActive(_itemTemplate.gameObject, false);
        // For types 27 and 28, the button gets no click handler, and NowDay and the description
        // keep their earlier values.
        if (data.rewardType != 27 && data.rewardType != 28)
        {
            UIEventListener.Get(_buyBtn).onClick = GetThisReWard;
            // The cast keeps only the low eight bits, so a day above 255 wraps around.
            NowDay = (byte)data.Day;
            // For example, Day 0 shows localized text 50477 followed by "1".
            _descLabel.text = GameApp.GetLocalization().GetText("UILocal", 50477) + (NowDay + 1).ToString();
        }
    }

    private bool _isCardOrChip(int rewardtype)
    {
        return rewardtype == 10 || rewardtype == 6;
    }

     /// <summary>
     /// The preview window opens first, and then the id is passed on to any OnClick listener.
     /// </summary>
     private void _OnClick(uint id)
    {
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        PreviewWnd.mInstance.PreviewDBInit((int)id, false);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "ActivitiesWnd");

        if (OnClick != null)
        {
            OnClick(id);
        }
    }

    private void GetThisReWard(GameObject go)
    {
        // If no GrowUpComponent instance exists, the claim is dropped.
        if (GrowUpComponent.Instance != null)
        {
            GrowUpComponent.Instance.GetThisDayAward(_data, this.NowDay);
        }
    }

    /// <summary>
    /// True shows one sprite and enables the collider. False shows the other sprite and disables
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
    /// Status 1 and status 0 disable the button and status 2 enables it. Any other value sets text
    /// 28147 and the disabled sprite but leaves the collider as it was.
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
    /// <summary>
    /// OnClick uses this delegate type and receives the clicked reward's id.
    /// </summary>
    public delegate void UintDelegate(uint id);
}
