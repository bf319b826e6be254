/*
 * A lazily created singleton that spawns effect prefabs under a scene root and finds them again by
 * sequential ID. SetSceneRoot must be called first, since spawning and lookup return null without
 * a root, and replacing a root destroys the effects under the old one. The string overloads load a
 * template from a Resources subfolder and pass it to GenerateSceneEffect.
 */
using UnityEngine;

public class EffectsController {

	public enum BufferOperation
	{
		BufferOperationAdd = 0,
		BufferOperationRemove = 1,
		BufferOperationNum = 2
	};

	private GameObject m_SceneRoot;
	private int effectInstanceNum = 0;
	
	public GameObject SceneRoot{
		get{ return m_SceneRoot;}
	}

	static private EffectsController sInstance;

	static public EffectsController Instance {
		get{
			if(sInstance == null)
			{
				sInstance = new EffectsController();
				sInstance.Init();
			}
			return sInstance;
		}
	}
	
	void Init()
	{
	}

	public void SetSceneRoot(GameObject sceneroot)
	{
		if(m_SceneRoot)
		{
			StopAndCleanUpEffects();
		}
		m_SceneRoot = sceneroot;
	}

	public GameObject GenerateSceneEffect(GameObject template_effect, GameObject origin, GameObject parent, GameObject target)
	{
		if(!template_effect)
		{
			return null;
		}
		if(!m_SceneRoot)
		{
			return null;
		}
		
		Vector3 start_position;
		// The start point falls back from origin to parent to the world origin.
		if(origin)
		{
			start_position = origin.transform.position;
		}else if(parent)
		{
			start_position = parent.transform.position;
		}else
		{
			start_position = new Vector3(0,0,0);
		}
		
		GameObject effectObj = GameObject.Instantiate(template_effect, start_position,  Quaternion.identity) as GameObject;
		if(effectObj)
		{
			// A spawned object without EffectsBaseClass is destroyed, so effects created here
			// always carry an ID.
			EffectsBaseClass effbase = effectObj.GetComponent<EffectsBaseClass>();
			if(!effbase)
			{
				GameObject.Destroy(effectObj);
				return null;
			}
			effbase.SetPrefabName(template_effect.name);
			
			//设置Effect 唯一ID
			effectInstanceNum++;
			// IDs start at 1 and go up by one per spawn, while -1 in EffectsBaseClass means none
			// was assigned.
			effbase.SetEffectId(effectInstanceNum);

			if(parent)
			{
				effbase.parentObject = parent;
			}
			else
			{
				effbase.parentObject = null;
			}
			
			// The transform parent is the scene root, and the parent argument is only followed by
			// position in EffectsBaseClass.Update. Setting transform.parent keeps the world
			// position, so the start point holds.
			effectObj.transform.parent = m_SceneRoot.transform;
			
			effbase.targetObject = target;
			effbase.originObject = origin;
			
			return effectObj;
		}
		
		return null;
	}
	
	public GameObject GenerateMiniGameEffect(string prefab_name, GameObject origin, GameObject parent, GameObject target)
	{
		GameObject template_object = Resources.Load("MiniGame/" + prefab_name) as GameObject;		
		return GenerateSceneEffect(template_object, origin, parent, target); 
	}
	
	public GameObject GenerateSceneEffect(string prefab_name, GameObject origin, GameObject parent, GameObject target)
	{
        GameObject template_object = Resources.Load("monster/" + prefab_name) as GameObject;
        return GenerateSceneEffect(template_object, origin, parent, target);
    }
	
	public void StopAndCleanUpEffects()
	{
		if(!m_SceneRoot)
		{
			return;
		}
		
		EffectsBaseClass[] elements = m_SceneRoot.GetComponentsInChildren<EffectsBaseClass>(true);
		foreach(EffectsBaseClass effect in elements)
		{
			GameObject.Destroy(effect.gameObject);
		}
		// New IDs start again at 1.
		effectInstanceNum = 0;
	}
	
	public EffectsBaseClass	GetEffectById(int id)
	{
		if(!m_SceneRoot)
		{
			return null;
		}
		
		// Scans every Transform under the root, inactive ones included, and returns the first
		// whose EffectsBaseClass has the ID.
		Component[] elements = m_SceneRoot.GetComponentsInChildren(typeof(Transform), true);
		foreach(Transform trans in elements)
		{
			EffectsBaseClass script = trans.gameObject.GetComponent<EffectsBaseClass>();
			if(script && script.GetEffectId() == id)
			{
				return script;
			}
		}
		return null;
	}
}
