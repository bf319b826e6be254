/*
 * Shows one reward cell. Init finds the child labels, sprites and icon control, records the
 * background's starting look, and passes the icon's clicks on to the public OnClick delegate.
 * SetData hands the data to the icon control. For null data it blanks the cell. Otherwise it takes
 * the count from the last paramList entry, refreshes the name and calls _BindItem, which restores
 * the recorded background and places the count labels. Init has to run before SetData, because
 * SetData uses the references that Init fills.
 */
using UnityEngine;

public class IconTemplate : MonoBehaviour
{
	public delegate void deleIconOnClick(uint id);

	public deleIconOnClick OnClick;

	private int _rewardtype;

	private int _param1;

	private int _num;

	private DBRewardRuleItemData _data;

	private UILabel _multiLabel;

	private UILabel _numLabel;

	private GameObject _textObj;

	private UISprite _bGEffectSprite;

	private UISprite _bGSprite;

	private string _bGSpriteName;

	private bool _bGEffectActive;

	private CommIconControl _icon;

	private string _itemName = string.Empty;

	public DBRewardRuleItemData Data => _data;

	public virtual void Init()
	{
		_numLabel = base.transform.Find("Text/NumLabel").GetComponent<UILabel>();
		_multiLabel = base.transform.Find("Text/MulLabel").GetComponent<UILabel>();
		_textObj = base.transform.Find("Text").gameObject;
		_textObj = base.transform.Find("Text").gameObject;
		_bGEffectSprite = base.transform.Find("BGEffectSprite").GetComponent<UISprite>();
		_bGSprite = base.transform.Find("BGSprite").GetComponent<UISprite>();
		// Callers run Init before every SetData, so the prefab's look is kept from the first Init only.
		if (_bGSpriteName == null)
		{
			_bGSpriteName = _bGSprite.spriteName;
			_bGEffectActive = _bGEffectSprite.gameObject.activeSelf;
		}
		_icon = base.transform.Find("Icon").GetComponent<CommIconControl>();
		_icon.OnClick = _OnClick;
		_icon.Init();
	}

	/// <summary>
	/// Clicks are passed on only when a listener is set, so a cell without a handler ignores them.
	/// </summary>
	private void _OnClick(uint id)
	{
		if (OnClick != null)
		{
			OnClick(id);
		}
	}

	public virtual void SetData(DBRewardRuleItemData data, string itemName)
	{
		_data = data;
		_icon.SetData(_data);
		if (_data == null)
		{
			_BindNull();
			return;
		}
		_rewardtype = data.type;
		_itemName = DBRewardRuleManager.GetNameWithStars(_data);
		// The count is always the last paramList entry, and an empty list throws here. A one-entry
		// list sets the count but leaves _param1 at whatever an earlier SetData stored.
		_num = data.paramList[data.paramList.Count - 1];
		if (data.paramList.Count > 1)
		{
			_param1 = data.paramList[0];
		}
		_BindItem();
	}

	private void _BindNull()
	{
		NGUITools.SetActive(_multiLabel.gameObject, false);
		NGUITools.SetActive(_numLabel.gameObject, false);
		_bGSprite.spriteName = "kapaikong(9)";
		NGUITools.SetActive(_bGEffectSprite.gameObject, false);
		NGUITools.SetActive(_textObj, false);
	}

	private void _BindItem()
	{
		_SetIcon();
		_SetName();
		NGUITools.SetActive(_multiLabel.gameObject, true);
		NGUITools.SetActive(_numLabel.gameObject, true);
		_bGSprite.spriteName = _bGSpriteName;
		NGUITools.SetActive(_bGEffectSprite.gameObject, _bGEffectActive);
		NGUITools.SetActive(_textObj, true);
		_numLabel.text = _num.ToString();
		// The number is pinned at x = 10, and the multiply label moves left by half the number's
		// scaled width. For example, a relativeSize.x of 3 at scale 20 gives a width of 60, so the
		// multiply label goes to x = -30.
		_numLabel.transform.localPosition = new Vector3(10f, _numLabel.transform.localPosition.y, _numLabel.transform.localPosition.z);
		float halfNumWidth = _numLabel.relativeSize.x * _numLabel.transform.localScale.x / 2f;
		_multiLabel.transform.localPosition = new Vector3(0f - halfNumWidth, _multiLabel.transform.localPosition.y, _multiLabel.transform.localPosition.z);
	}

	private bool _isCardOrChip(int rewardtype)
	{
		return rewardtype == 10 || rewardtype == 6;
	}

	private bool _isChip(int rewardtype)
	{
		return rewardtype == 10;
	}

	private void _SetName()
	{
		_itemName = DBRewardRuleManager.GetNameWithStars(_data);
	}

	private void _SetIcon()
	{
	}

	public string ItemName => _itemName;
}
