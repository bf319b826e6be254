/*
 * Shows one reward as an icon with a name label, built on IconTemplate. Init must run before
 * SetData, because it finds the label that SetData writes to. SetData stores the reward and passes
 * it to the base; for a non-null reward it reads the count and template parameter from paramList,
 * then sets the label to the base's item name.
 */
using UnityEngine;

/// <summary>
/// 单一类型奖励控件基类，奖励为卡片
/// </summary>
public class GiftRewardIconControl : IconTemplate {

	
	/// <summary>
	/// 数值类型1（对应Static_StoreProduct）
	/// </summary>
	private int _rewardtype1;
	
	/// <summary>
	/// 模版参数1
	/// </summary>
	private int _tparam1;
	
	/// <summary>
	/// 奖励数量1
	/// </summary>
	private int _num1;
	
	private DBRewardRuleItemData _data;
	
	private GameObject _textObj1;
	private UISprite _bGSprite1;
	private UILabel _nameLabel;
	private string _itemName1 = string.Empty;
	
	

	public DBRewardRuleItemData Data 
	{
		get{return _data;}
	}
	
	public override void Init()
	{
		base.Init(); 
		_nameLabel = transform.Find ("Text/NameLabel").GetComponent<UILabel>();
	}

	public override void SetData(DBRewardRuleItemData data,string itemName)
	{	
		 _data =data;
		
		base.SetData(data,string.Empty);
		
		
		if(_data==null)
		{
			_BindNull();
			return;
		}
		
		Debuger.Log("SetData:"+data.type+","+data.paramList.Count+","+data.paramList[0]);
		_rewardtype1 = data.type;
		_itemName1 =itemName;
		// The count is always the last parameter. For example, paramList {7, 3} gives count 3 and
		// template parameter 7, while a single-entry list sets only the count.
		_num1 = data.paramList[data.paramList.Count - 1];
		if(data.paramList.Count > 1)
		{			
			_tparam1 = data.paramList[0];
		}
		
		_BindItem();
		
	}
	
	private void _BindNull()
	{		
		NGUITools.SetActive(_textObj1, false);
		
	}
	
	private void _BindItem()
	{		
		_SetIcon();
		_SetName();
		_nameLabel.text = base.ItemName ;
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
		_itemName1 =base.ItemName;		
		
		_nameLabel.text = base.ItemName ;
	}
	
	private void _SetIcon()
	{
	}
	
	public string ItemName
	{
		get {return _itemName1;}
	}

}
