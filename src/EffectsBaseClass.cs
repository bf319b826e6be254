using UnityEngine;

public class EffectsBaseClass : MonoBehaviour
{
	public enum EffectType
	{
		E_FLYING_OBJ = 0,//普通子弹
		E_PARENT_BOUND = 1,//父对象绑定
		E_PLAY_ONCE = 2,//只运行一次
		E_LINK = 3,//链中弹射
	};

	/// <summary>
	/// Whether the effect loops is decided once in Awake. Setting life to 0 after Awake does not
	/// make it loop.
	/// </summary>
	public float life =	0.0f;			//life		//0生命无限，>0为生命；
	private string prefabName;
	public EffectType effType =	EffectType.E_PLAY_ONCE;		//类型（子弹，爆炸等）
	private int	effectId = -1;		//根据仓库定;
	public GameObject originObject = null;
	public GameObject parentObject = null;
	public GameObject targetObject = null;
	
	/// <summary>
	/// Sets the name of the prefab.
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetPrefabName(string name)
	{
		prefabName = name;
	}
	
	/// <summary>
	/// Gets the name of the prefab.
	/// </summary>
	/// <returns>The prefab name.</returns>
	public string GetPrefabName()
	{
		return prefabName;
	}
	
	public void SetEffectId(int id)
	{ 
		effectId = id;
	}
	
	public int GetEffectId()
	{
		return effectId;
	}
	
	protected bool loop = false;
	
	// Use this for initialization
	public virtual void Awake () {
		loop = (life == 0);
	}
	
	public virtual bool IsLifeEnd()
	{
		return (!loop && life <= 0);
	}
	
	public virtual void UpdateEffect()
	{
		// A looping effect whose life is 0 or less stops counting down and is never destroyed.
		if(loop && life <= 0)
		{
			return;
		}
		life -= Time.deltaTime;
	}

	public virtual void Update () {
		UpdateEffect();
		if(IsLifeEnd())
		{
			// Destroy takes effect at the end of the frame, so the parent-follow below still runs
			// this frame.
			GameObject.Destroy(this.gameObject);
		}
		
		//对转向跟随调整
		if(parentObject)
		{
			transform.position = parentObject.transform.position;
		}
	}
	
	public	GameObject	GenerateSubEffect(GameObject template_effect, GameObject origin, GameObject parent, GameObject target)
	{
		GameObject effectObj = EffectsController.Instance.GenerateSceneEffect(template_effect, origin, parent, target);
		if(!effectObj)
		{
			return null;
		}
		
		//组织父级关系
		effectObj.transform.parent = this.transform;
		return effectObj;
	}
}
