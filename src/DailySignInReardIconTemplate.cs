/*
 * Shows one reward entry as an icon with a count and a name. SetData stores the reward record and
 * passes it to the base icon control. A null record hides the count and the text. Any other record
 * fills the count from GetNum and takes the name from the base class. Init forwards clicks on the
 * base control to the public OnClick delegate as a card id.
 */
using UnityEngine;

public class DailySignInReardIconTemplate : CommIconControl
{
    /// <summary>
    /// Receives the card id of a clicked reward; every path that raises it checks it for null
    /// first.
    /// </summary>
    public DailySignInReardIconTemplate.UintDelegate OnClick;

    private int _rewardtype1;
    private int _tparam1;
    private int _num1;
    private string _itemName1 = string.Empty;

    private DBRewardRuleItemData _data;

    private UILabel _numLabel;


    private GameObject _textObj1;
    private UISprite _bGSprite1;
    private UILabel _nameLabel;

    public delegate void UintDelegate(uint go);

    public DBRewardRuleItemData Data
    {
        get
        {
            return _data;
        }
    }

    public override void Init()
    {
        base.Init();

        _numLabel = transform.Find("Text/NumLabel").GetComponent<UILabel>();

        _textObj1 = transform.Find("Text").gameObject;
        _textObj1 = transform.Find("Text").gameObject;
        _nameLabel = transform.Find("Text/NameLabel").GetComponent<UILabel>();
        // Routes the base control's click through this class, so callers only have to assign
        // OnClick.
        base.OnClick = _ClickPreview;
    }

    public void SetData(DBRewardRuleItemData data, string itemName)
    {
        _data = data;

        if (_data != null)
        {
            for (int i = 0; i < _data.paramList.Count; i++)
            {
            }
        }

        base.SetData(data);

        if (_data == null)
        {
            _BindNull();
        }
        else
        {
            _rewardtype1 = data.type;
            _itemName1 = itemName;
            _num1 = data.GetNum();
            // _tparam1 is taken only when the list holds more than one entry; otherwise it keeps
            // its previous value.
            if (data.paramList.Count > 1)
            {
                _tparam1 = data.paramList[0];
            }

            _BindItem();
        }
    }

    public void SetItemName(string itemName)
    {
        if (null != _nameLabel)
        {
            _nameLabel.text = itemName;
        }
    }

    private void _BindNull()
    {
        NGUITools.SetActive(_numLabel.gameObject, false);

        NGUITools.SetActive(_textObj1, false);
    }

    private void _BindItem()
    {
        _SetIcon();
        _SetName();
        _numLabel.text = _num1.ToString();
    }

    private bool _isCardOrChip(int rewardtype)
    {
        // Only reward types 10 and 6 lead to a callback in _OnClick.
        return rewardtype == 10 ||
            rewardtype == 6;
    }

    private bool _isChip(int rewardtype)
    {
        return rewardtype == 10;
    }


    private void _OnClick(GameObject go)
    {
        if (null != _data && null != OnClick && _isCardOrChip(_data.type))
        {
            if (_isChip(_data.type))
            {
                DBCardChipData chipData = new DBCardChipData();
                // Type 10 maps its first param to a chip record and reports that chip's CardID;
                // nothing is reported if the lookup fails.
                if (DBManager.GetDBCardChip().TryGetDBCardChipData((uint)_data.paramList[0], ref chipData))
                {
                    OnClick(chipData.CardID);
                }
            }
            else
            {
                GameApp.GetAudioManager().PlayUIAudio("4", 0);
                OnClick((uint)_data.paramList[0]);
            }
        }
    }

    private void _ClickPreview(uint cardID)
    {
        if (null != OnClick)
        {
            OnClick(cardID);
        }
    }

    public string ItemName
    {
        get
        {
            return _itemName1;
        }
    }

    private void _SetName()
    {
        // Overwrites the name passed to SetData, so once an item is bound, ItemName returns the
        // base control's name.
        _itemName1 = base.ItemName;
        _nameLabel.text = base.ItemName;
    }

    private void _SetIcon()
    {
    }
}
