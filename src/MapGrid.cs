/*
 * Lets an outside caller scroll a map by moving the parent panel and its clip window, instead of
 * letting the drag script move it. Awake publishes the instance in the static mInstance. Start
 * creates a child object, takes the parent's UIDraggablePanelPlug and UIPanel, looks up two scene
 * objects by path and disables the drag script. MapMoveUpdate(Num) needs uiPlug from Start. It
 * sets the parent's local y to 320 - Num and clips a 960 by 640 area centred at (-x, Num - 320),
 * so the clip centre cancels the panel offset; for example, Num 500 gives panel y -180 and clip y
 * 180.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 地图模拟拖动绑定类
/// </summary>
public class MapGrid : MonoBehaviour {

	//地图模拟拖动绑定类脚本单例
	public static MapGrid mInstance;
	
	public UIAtlas PushMapAtlas;

	/// <summary>
	/// Public, but Start overwrites it with the parent's component.
	/// </summary>
	public UIDraggablePanelPlug  uiDragPlug;
	/// <summary>
	/// Public, but Start overwrites it with the parent's UIPanel, which MapMoveUpdate then clips.
	/// </summary>
	public UIPanel uiPlug;
	
	//伪拖动已选择更新页面所在的初始点
	private GameObject orointPostion;
	//页面显示长度正中间的点坐标，根据这个来确立显示在正中间的节点
	private Vector3 middlePosition;
	
	
	//uicamera 对角
	private Camera  uicamera;
	
	//对角位置
	public float dex;
	//clip对角
	public float cex;
	
	//地图壁画Y值所在物体
	private GameObject mapY;
	//用来记录地图壁画 目前给地图里面的物体所添加的层级的物体pre
	private GameObject reCordPre;
	//所有的Staff
	public static List<Transform> allStaff = new List<Transform>();

	/// <summary>
	/// Each Awake overwrites the static reference, so the last instance to wake wins.
	/// </summary>
	private void Awake()
	{
		mInstance = this;
	}
	
	void Start ()
	{
		
		// Created at runtime and parented under this object with unit scale.
		orointPostion = new GameObject();
		//将已选择更新节点脚本挂靠到物体上
		orointPostion.transform.parent = this.transform;
		orointPostion.transform.localScale = new Vector3(1f,1f,1);
		
		
		 
		//得到地图壁画挂接这个脚本所在的panel，也就是pluginpanel物体
		uiDragPlug = (UIDraggablePanelPlug)transform.parent.GetComponent<UIDraggablePanelPlug>();
		//得到uiplug物体中panel组件，后面检测地图边界的时候要用到
		uiPlug = (UIPanel)transform.parent.GetComponent<UIPanel>();
		//得到地图壁画y 后面修正地图页数有效值的时候要用
		mapY = GameObject.Find("uiGuid/Map");
		// Both lookups use scene paths, so they give null if those objects are absent or inactive
		// when Start runs.
		reCordPre = GameObject.Find("Map/MapRecord");
		
		//地图拖动的时候 应该是伪拖动而不是真的拖动触发地图更新，所以先把这个department脚本关掉，用类似panel的方式控制地图的拖动。
		if(uiDragPlug != null)
			uiDragPlug.enabled = false;
		
		  
		 
	}   
	
	void Update ()
	{
		
	}
	
	
	/// <summary>
	/// 地图移动方法，翻页更新，由外部调用。
	/// </summary>
	public void MapMoveUpdate(int Num)
	{
			//改变panel的生成节点，且只改变ymax=320 - Num
			transform.parent.transform.localPosition = new Vector3(transform.parent.transform.localPosition.x,(float)(320 - Num),0);	
			//根据panel的生成节点修改这个panel的显示区域为（640*960）
			uiPlug.clipRange = new Vector4(-transform.parent.transform.localPosition.x,(float)(Num - 320),(float)960,(float)640);
	}
}
