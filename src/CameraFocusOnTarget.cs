using UnityEngine;

//摄像机聚焦脚本
//作为拖动列表的挂件，
public class CameraFocusOnTarget : MonoBehaviour {
	
	public delegate void OnFocusChange (GameObject go);
	
	//当某一物体容器聚焦时触发的函数
	public OnFocusChange OnItemFocused;
	
	//当某一物体容器取消聚焦时触发的函数
	public OnFocusChange OnItemCancelFocused;
	
	//聚焦物体的位置
	private Transform focusedItem;
	
	/// <summary>
	/// Writing this field or FocusedObject skips both focus callbacks.
	/// </summary>
	public GameObject mfocusedObject = null;
	
	public GameObject FocusedObject {
		get {
			return mfocusedObject;
		}
		set {
			mfocusedObject = value;
		}
	}
	
	/// <summary>
	/// Focusing the object that already has focus does nothing.
	/// </summary>
	public void Focus(GameObject target)
	{
		if (target != mfocusedObject)
		{
			InternalFocus(target, true);
		}
	}
	
	// isManual: to tell wether this focus is triggered by player's drag or auto focus
	private void InternalFocus(GameObject target, bool isManual = false) {
		// thest two guard is a little silly ...	
		if( null != target &&
			target != mfocusedObject &&
			null != OnItemFocused &&
			null != OnItemCancelFocused) {
			if(mfocusedObject != null)
			{
				OnItemCancelFocused(mfocusedObject);
			}
			OnItemFocused(target);
			mfocusedObject = target;
		}
			
		// why I need focusedItem is not known ...
		focusedItem = target.transform;
	}
}
