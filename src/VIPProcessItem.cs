/*
 * Shows progress toward the next VIP level with an icon, a slider, a remaining-amount line and a
 * ratio tip. Init must run first to cache child widgets by path. Reflesh then sets the icon, and
 * through _HideVipUPInfo it picks the max-level or upgrade view and binds the numbers. The target
 * comes from the VIP table entry for the next level, and the score from the role's
 * NeedDiamondForNextVIPLevel divided by ten.
 */
using UnityEngine;

public class VIPProcessItem : MonoBehaviour
{
	private UILabel _willLabel;
	private UISprite _moneySprite;
	private UILabel _needMoneyCaption;
	private UILabel _needMoneyForUpLevelLabel;
	private UILabel _vipLabel;
	private LevelVIPIcon _vipIcon;
	private UILabel _processTipsLabel;
	private GameObject _vipProcessObj;
	private GameObject _vipArrivedObj;
	private GameObject _vipTipsObj;
	private UISlider _processExpBar;
	private UILabel _processTipsCaption;

	/// <summary>
	/// These paths must match the prefab. A missing child makes Find return null, and the chained
	/// GetComponent call then throws.
	/// </summary>
	public void Init()
	{
		_willLabel = transform.Find("Process/Tips/willLable").GetComponent<UILabel>();
		_moneySprite = transform.Find("Process/Tips/MoneySprite").GetComponent<UISprite>();
		_needMoneyCaption = transform.Find("Process/Tips/Label").GetComponent<UILabel>();
		_needMoneyForUpLevelLabel = transform.Find("Process/Tips/NumLabel").GetComponent<UILabel>();
		_vipLabel = transform.Find("Process/Tips/VIPLabel").GetComponent<UILabel>();
		_vipIcon = transform.Find("LevelIcon").GetComponent<LevelVIPIcon>();
		_processTipsLabel = transform.Find("Process/Bar/ProcessTips/NumLabel").GetComponent<UILabel>();
		_processTipsCaption = transform.Find("Process/Bar/ProcessTips/NumCaption").GetComponent<UILabel>();
		_vipProcessObj = transform.Find("Process/Bar").gameObject;
		_vipArrivedObj = transform.Find("Process/ArrivedTips").gameObject;
		_vipTipsObj = transform.Find("Process/Tips").gameObject;
		_processExpBar = transform.Find("Process/Bar/VIPExpBar").GetComponent<UISlider>();

		NGUITools.SetActive(_moneySprite.gameObject, false);
		_vipIcon.Init();
	}

	public void Reflesh()
	{
		_vipIcon.SetData((int)GameApp.GetMainRole().VIPLevel);
		_HideVipUPInfo();
	}

	private void _BindData()
	{
		// Shows the next level, so level 3 reads "VIP4".
		_vipLabel.text = "VIP" + (GameApp.GetMainRole().VIPLevel + 1).ToString();
		int needMoney = _GetNeedMoney();
		_needMoneyForUpLevelLabel.text = needMoney.ToString();
		_SetLabelPos();
	}

	private void _SetProcessTips()
	{
		if (GameApp.GetMainRole().VIPLevel != GlobalSetting.MAX_VIPLEVEL)
		{
			_processTipsCaption.text = GameApp.GetLocalization().GetText("UILocal", "51274");
			string format = GameApp.GetLocalization().GetText("UILocal", "50313");
			_processTipsLabel.text = string.Format(format, _GetVIPScore(), _GetTotalNeedMoney());
		}
		else
		{
			_processTipsCaption.text = string.Empty;
			_processTipsLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Clamps to the top level, so at max level it reads that level's own entry. A missing entry
	/// yields 0.
	/// </summary>
	private int _GetNextTotalNeedMoney()
	{
		int money = 0;
		int nextLevel = (int)GameApp.GetMainRole().VIPLevel + 1;
		if (nextLevel > GlobalSetting.MAX_VIPLEVEL)
		{
			nextLevel = GlobalSetting.MAX_VIPLEVEL;
		}

		VIPLevelRewardData data = DBManager.GetDBVIP().GetVIPDataByID(nextLevel);
		if (data != null)
		{
			money = data.Money;
		}
		return money;
	}

	private int _GetTotalNeedMoney()
	{
		return _GetNextTotalNeedMoney();
	}

	/// <summary>
	/// The int cast happens before the integer division, which truncates: 1234 gives 123.
	/// </summary>
	private int _GetVIPScore()
	{
		return (int)GameApp.GetMainRole().NeedDiamondForNextVIPLevel / 10;
	}

	/// <summary>
	/// With a target of 500 and a score of 123, the label shows 377.
	/// </summary>
	private int _GetNeedMoney()
	{
		return _GetTotalNeedMoney() - _GetVIPScore();
	}

	/// <summary>
	/// The ratio is clamped to 0..1, so 123 / 500 gives 0.246. A zero target with a positive score
	/// gives infinity, which clamps to 1. At max level the bar is full regardless of the ratio.
	/// </summary>
	private void _BindProcessData()
	{
		int score = _GetVIPScore();
		int totalMoney = _GetTotalNeedMoney();
		float progress = (float)score / (float)totalMoney;
		if (progress > 1f)
		{
			progress = 1f;
		}
		if (progress < 0f)
		{
			progress = 0f;
		}
		if (GameApp.GetMainRole().VIPLevel == GlobalSetting.MAX_VIPLEVEL)
		{
			progress = 1f;
		}

		_processExpBar.sliderValue = progress;
		_SetProcessTips();
	}

	/// <summary>
	/// Widths are label size times scale. The "will" label starts 5 units past the number's right
	/// edge, and the VIP label starts 83 units past the "will" label's right edge.
	/// </summary>
	private void _SetLabelPos()
	{
		float numWidth = _needMoneyForUpLevelLabel.relativeSize.x * _needMoneyForUpLevelLabel.transform.localScale.x;
		float willWidth = (_willLabel.relativeSize.x + 1f) * _willLabel.transform.localScale.x;

		_willLabel.transform.localPosition = new Vector3(5f + _needMoneyForUpLevelLabel.transform.localPosition.x + numWidth, _willLabel.transform.localPosition.y, _willLabel.transform.localPosition.z);
		_vipLabel.transform.localPosition = new Vector3(83f + _willLabel.transform.localPosition.x + willWidth, _vipLabel.transform.localPosition.y, _vipLabel.transform.localPosition.z);
	}

	/// <summary>
	/// _BindData runs only below max level, because its tips object is hidden at max level; the
	/// progress bar binds in both cases.
	/// </summary>
	private void _HideVipUPInfo()
	{
		bool isMaxLevel = GameApp.GetMainRole().VIPLevel == GlobalSetting.MAX_VIPLEVEL;
		NGUITools.SetActive(_vipTipsObj, !isMaxLevel);
		NGUITools.SetActive(_vipArrivedObj, isMaxLevel);

		if (!isMaxLevel)
		{
			_BindData();
		}
		_BindProcessData();
	}
}
