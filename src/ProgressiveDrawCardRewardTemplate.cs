/// <summary>
/// Builds one reward row. Init finds the rank labels and the icon template under the transform,
/// saves the template's local position and hides the template. SetData stores the record and calls
/// _BindItem, which writes the rank and then calls _BindReward. When top equals bottom the rank is
/// a single number and the left caption is shown; otherwise it reads "top-bottom". _BindReward
/// clones the template once per award and places each clone 90 units right of the one before. Init
/// must run before SetData, because both bind steps use the components it finds.
/// </summary>
public class ProgressiveDrawCardRewardTemplate : UnityEngine.MonoBehaviour
{
	private UILabel _rankLabel;

	private UILabel _noLeftLabel;

	private UILabel _noRightLabel;

	private DailySignInReardIconTemplate _itemTemplate;
    
	private DBProgressiveDrawCardData _data;

	/// <summary>
	/// Clones keyed by award index. An index that is already present is not created or bound again
	/// on later binds, so existing icons keep their first award.
	/// </summary>
	private System.Collections.Generic.Dictionary<System.UInt16, DailySignInReardIconTemplate> _dic = new System.Collections.Generic.Dictionary<System.UInt16, DailySignInReardIconTemplate>();

	private UnityEngine.Vector3 _pos = new UnityEngine.Vector3(0f, 0f, 0f);

	public void Init()
	{
		_itemTemplate = base.transform.Find("Icon").GetComponent<DailySignInReardIconTemplate>();
		_noLeftLabel = base.transform.Find("remarkInfo/Caption/NOCaptionLeft").GetComponent<UILabel>();
		_rankLabel = base.transform.Find("remarkInfo/Caption/NOLabel").GetComponent<UILabel>();
		_noRightLabel = base.transform.Find("remarkInfo/Caption/NOCaptionRight").GetComponent<UILabel>();
		_itemTemplate.Init();
		// Base position for the clones: clone i is placed at x + i * 90. For example, the third
		// award (i = 2) sits 180 units right of the template.
		_pos = _itemTemplate.transform.localPosition;
		NGUITools.SetActive(_itemTemplate.gameObject, false);
	}


	public void SetData(DBProgressiveDrawCardData data)
	{
		Debuger.Log("SetData:" + data.top); 
		_data = data;
		_BindItem();
	}
	
	
	
	void _BindItem()
	{
		if (_data.top == _data.bottom)
		{
			NGUITools.SetActive(_noLeftLabel.gameObject, true);
			_rankLabel.text = _data.top.ToString();
		}
		else
		{
			NGUITools.SetActive(_noLeftLabel.gameObject, false);
			string ss = string.Format("{0}-{1}", _data.top, _data.bottom);
			
			
			_rankLabel.text = ss;
			// Each ranged bind moves the label a further 8 units left of wherever it currently is.
			_rankLabel.transform.localPosition = new UnityEngine.Vector3( _rankLabel.transform.localPosition.x - 8, _rankLabel.transform.localPosition.y, _rankLabel.transform.localPosition.z);
			
		}
		_BindReward();
	}
	void _SetNameLabel()
	{
	}
	
	void _BindReward()
	{
		// The template is switched on while it is cloned and switched off again at the end. The
		// clones start active while the template stays hidden.
		NGUITools.SetActive(_itemTemplate.gameObject, true);
		Debuger.Log("_data.AwardLlist.Count：" + _data.AwardLlist.Count);
		for (int i = 0; i < _data.AwardLlist.Count; i++)
		{
			if (!_dic.ContainsKey((System.UInt16)i))
			{
				var go = NGUITools.AddChild(gameObject, _itemTemplate.gameObject);
				DailySignInReardIconTemplate icon = go.GetComponent<DailySignInReardIconTemplate>();
				icon.Init();
				icon.SetData(_data.AwardLlist[i], string.Empty);
				icon.transform.localPosition = new UnityEngine.Vector3(_pos.x + i * 90, _pos.y, _pos.z);
				icon.transform.localScale = _itemTemplate.transform.localScale;
				_dic[(System.UInt16)i] = icon;
			}
		}
		NGUITools.SetActive(_itemTemplate.gameObject, false);
	}
}
