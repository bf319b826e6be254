/*
 * Points a UISprite at an atlas that AtlasManager looks up by ID, and can also pick a sprite in
 * it. This runs once in Awake from the inspector fields and again on each SetMyAtlas call.
 */
using UnityEngine;

//这是一个能够修改自身图集的功能代码
//这个代码旨在方便切换引导图集，目前供引导层或需要切换图集的物体使用
//专属代码，不是想自己用的别来烦我
public class ChoseUIAtlas : MonoBehaviour
{
	public string AtlasNameID; //这个脚本挂在物体上时指定它需要使用的图集ID （string类型）
	
	public string SpriName = ""; //这个脚本挂在物体上时指定它需要使用的图集中的图片名具体是什么 （string类型）
	
	public UISprite me;//自己
	
	void Awake () {
		
		if(me == null)
		{
			me = this.gameObject.GetComponent<UISprite>();
			if(me == null)
				return;
		}
		
		// An empty ID leaves the sprite's current atlas and sprite name untouched.
		if(AtlasNameID == "")
			return;
		me.atlas = AtlasManager.GetInstance().GetAtlasByID(AtlasNameID).GetComponent<UIAtlas>();

		if(SpriName != "")
			me.spriteName = SpriName;
	}
	
	public void SetMyAtlas(string SendName ,string SendSpriName = ""){
		
		if(me == null)
			me = this.gameObject.GetComponent<UISprite>();
		
		AtlasNameID = SendName;
		me.atlas = AtlasManager.GetInstance().GetAtlasByID(AtlasNameID).GetComponent<UIAtlas>();
		SpriName = SendSpriName;
		if(SpriName != "")
			me.spriteName = SpriName;
	}
	
	void OnDestroy () {

		//图集不做释放，AtlasManager会管理的
		me.atlas = null;

		me = null;
	}
}
