/*
 * Fills an NGUI grid with one scaled icon per reward type, each cloned from a hidden template
 * child. Init must run first to find the grid and the template. SetData destroys any icons already
 * built and stores the new list, and Show then builds icons from that list. Icons are tracked by
 * their reward type byte, so a later entry whose type is already shown is skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftExchangeRewardComponent : MonoBehaviour 
{

	public delegate void ObjDelegate(GameObject go);
	public ObjDelegate OnClick;
	
	private GiftRewardIconControl _temp;
	private List<DBRewardRuleItemData> _awardList =new List<DBRewardRuleItemData>();
	private Dictionary<byte,GiftRewardIconControl> _dic =new Dictionary<byte, GiftRewardIconControl> ();
	
	private UIGrid _grid;
	private GameObject _itemTemp;
	private GameObject _zhezhao;

	public void Init()
	{
		_grid =transform.Find ("Panel/Grid").GetComponent<UIGrid> ();
		_temp =transform.Find ("Icon").GetComponent<GiftRewardIconControl>();
		_temp.Init();
		NGUITools.SetActive(_temp.gameObject,false);
	}

	public void SetData(List<DBRewardRuleItemData> rewards)
	{
		_Destroy ();
		_awardList =rewards;
	}

	public void Show()
	{
		Debuger.Log("show:"+_awardList.Count);
		_Bind ();
	}

	private void _Destroy()
	{
		List<byte> keys =new List<byte>();
		foreach(byte key in _dic.Keys)
		{
			keys.Add(key);
		}
		
		for(int i = 0; i < keys.Count; i++)
		{
			byte key =keys[i];
			NGUITools.Destroy(_dic[key].gameObject);
			
		}
		
		_dic.Clear();
		keys.Clear ();
	}

	private void _CloseOnClick(GameObject go)
	{
		if(OnClick!=null)
		{
			OnClick(go);
		}
	}
	
	private void _Bind()
	{	
		// The template is active only while it is being cloned, so each copy starts active; it is
		// hidden again afterwards.
		NGUITools.SetActive(_temp.gameObject,true);
		Debuger.Log("_awardList:"+_awardList.Count);
		for(int i=0;i<_awardList.Count;i++)
		{
			_AddItem(_awardList[i]);
		}
		NGUITools.SetActive(_temp.gameObject,false);
		
	}
	
	private void _AddItem(DBRewardRuleItemData data)
	{
		Debuger.Log ("data:"+ data.type);
		if(!_dic.ContainsKey(data.type))
		{
			GameObject go =NGUITools.AddChild(_grid.gameObject,_temp.gameObject);
			GiftRewardIconControl icon =go.GetComponent<GiftRewardIconControl>();
			// Each child gets a zero-padded type name, for example 0006 for type 6.
			icon.name = data.type.ToString("D4");
			icon.Init();
			icon.SetData(data,string.Empty);
			icon.transform.localScale =new Vector3(0.85f,0.85f,0.85f);
			_grid.Reposition();
			_dic[data.type] =icon;
		}
	}
}
