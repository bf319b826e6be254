/*
 * Owns the scene components, switches between them and holds the shared battle-area instance. Init
 * adds the scene components to a global object and registers four of them by SceneName.
 * ChangeScene runs the current scene's exit hooks, unloads unused assets, then runs the target's
 * enter hooks. InitStandPosition must run before the stand-position and centre lookups, which read
 * GOBattleArea and the dictionary it fills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScenesManager : MonoBehaviour
{
	private SceneBase CurScene = null;
    private GameObject GOGlobal = null;
	
	private Dictionary<string, SceneBase> DicScenes = new Dictionary<string, SceneBase>();
    /// <summary>
    /// Maps the names A1 to A3 and B1 to B3 to child transforms of the battle area.
    /// </summary>
    private Dictionary<string , Transform> DicStandPosition = new Dictionary<string , Transform>();

    /// <summary>
    /// Static, so every ScenesManager shares one battle area.
    /// </summary>
    public static GameObject GOBattleArea = null;

    public GameObject GMainCamera;

	public string CurrentSceneName 
	{ 
		get
		{
			return null == CurScene ? string.Empty : CurScene.SceneName;
		} 
	} 
	
	public SceneBase CurrentScene
	{
		get { return CurScene; }
	}

    public SceneBase GetScene(string scenename)
    {
        // The indexer throws KeyNotFoundException for an unknown name, whereas ChangeScene uses
        // TryGetValue and only logs.
        return DicScenes[scenename];
    }

    public SceneBase GetLoginScene()
    {
        return mLoginScene;
    }

    public SceneBase GetBattleScene()
    {
        return mBattleScene;
    }

    public SceneBase GetExploreScene()
    {
        return mExploreScene;
    }

    public SceneBase GetPrologueScene()
    {
        return mPrologueScene;
    }

    public LoadingScene GetLoadingScene()
    {
        return mLoadingScene;
    }

    private LoginScene mLoginScene;

    private BattleScene mBattleScene;

    private ExploreScene mExploreScene;

    private PrologueScene mPrologueScene;

    private LoadingScene mLoadingScene;

    public void Init(GameObject go)
    {
        if(GMainCamera == null)
        {
            // Looked up by object name only when nothing was assigned beforehand.
            GMainCamera = GameObject.Find("P-MainCamera");
        }

        GOGlobal = go;

        //Register <登陆界面>
        mLoginScene = GOGlobal.AddComponent("LoginScene") as LoginScene;
        //Register <战斗场景>
        mBattleScene = GOGlobal.AddComponent("BattleScene") as BattleScene;
        //Register <探索场景>
        mExploreScene = GOGlobal.AddComponent("ExploreScene") as ExploreScene;
        //Register <序章场景>
        mPrologueScene = GOGlobal.AddComponent("PrologueScene") as PrologueScene;
        //Register <Loading场景>
        mLoadingScene = GOGlobal.AddComponent("LoadingScene") as LoadingScene;

        // Each scene is keyed by its SceneName at this moment, and a duplicate name keeps the
        // first. The loading scene is not registered, so ChangeScene cannot reach it and
        // EnterLoadingScene enters it directly.
        Register(mLoginScene);
        Register(mBattleScene);
        Register(mExploreScene);
        Register(mPrologueScene);
    }

    public void InitStandPosition()
    {
        DicStandPosition.Clear();

        UnityEngine.Object o = GameApp.GetResourceManager().Load("LogicPrefab/Other/BattleArea");

        GOBattleArea = Instantiate(o) as GameObject;

        SetSquareVisible(false);

        // For example, i = 2 builds A2 and B2, the keys that GetSelfCenter and GetOtherCenter
        // read. Missing children are skipped.
        for (int i = 1; i <= 3; i++)
        {
            string leftStr = "A" + i.ToString();
            string rightStr = "B" + i.ToString();

            Transform leftPos = GOBattleArea.transform.Find(leftStr);

            Transform rightPos = GOBattleArea.transform.Find(rightStr);

            if (leftPos != null && DicStandPosition.ContainsKey(leftStr) == false)
            {
                DicStandPosition.Add(leftStr, leftPos);
            }
            if (rightPos != null && DicStandPosition.ContainsKey(rightStr) == false)
            {
                DicStandPosition.Add(rightStr, rightPos);
            }
        }
    }

    public void SetCullingMask()
    {
        if (Camera.main != null)
        {
            int mLayerMask = LayerMask.NameToLayer("Default");
            // The & 31 keeps the shift within an int's 32 bits. Clearing the bit hides the Default
            // layer from the main camera, and ResetCullingMask sets it back.
            Camera.main.cullingMask &= ~(1 << (mLayerMask & 31));
        }
    }

    public void ResetCullingMask()
    {
        if (Camera.main != null)
        {
            int mLayerMask = LayerMask.NameToLayer("Default");
            Camera.main.cullingMask |= (1 << (mLayerMask & 31));
        }
    }

	public void Re_Register(SceneBase scene,string sceneName)
	{
		// Drops the entry under the old name first. If the new name is already taken, the scene
		// stays unregistered and keeps its old SceneName.
		DicScenes.Remove(scene.SceneName);
		if(DicScenes.ContainsKey(sceneName) == false)
		{
			DicScenes.Add(sceneName, scene);

            scene.SceneName = sceneName;
		}
	}
	 
	private void Register(SceneBase scene)
	{
		if(DicScenes.ContainsKey(scene.SceneName) == false)
		{
			DicScenes.Add(scene.SceneName, scene);
		}
	}

    public void SetCurScene(string sceneName, SceneBase targetScene)
    {
        // Removing first means the add below always runs, so targetScene replaces any scene under
        // that name. No enter or exit hooks run here.
        DicScenes.Remove(sceneName);
        if (DicScenes.ContainsKey(sceneName) == false)
        {
            DicScenes.Add(sceneName, targetScene);

            targetScene.SceneName = sceneName;
        }

        CurScene = targetScene;
    }

	public void ChangeScene(string sceneName, object sceneInfo = null)
	{
		SceneBase targetScene = null;
        DicScenes.TryGetValue(sceneName, out targetScene);
        // An unknown name logs and returns, leaving the current scene running.
        if (targetScene == null)
        {
            Debuger.LogWarning("<ChangeScene Error> Scene Not Exist, sceneName = " + sceneName);
            return;
        }

		// exit
		if(CurScene != null)
		{
			CurScene.OnExitBefore();
			
			CurScene.OnExit();
			
			CurScene.OnExitAfter();
			
			// Cleared before the asset unload and the enter hooks, so CurScene is null while the
			// target's hooks run.
			CurScene = null;
		}
			
		// clear cache
		GameApp.GetResourceManager().UnloadUnusedAssets();

		// enter
		targetScene.OnEnterBefore(sceneInfo);
		
		targetScene.OnEnter(sceneInfo);
		
		targetScene.OnEnterAfter(sceneInfo);
		
		CurScene = targetScene;
        
        // Forces a managed collection after the switch, once the old scene has been exited.
        GC.Collect();
	}

    public void EnterLoadingScene(bool isGameStart)
    {
        if (!isGameStart)
        {
            ChangeScene("denglu_01");
        }
        else
        {
            // Game-start path: enters the loading scene without exiting the current scene or
            // unloading assets.
            mLoadingScene.OnEnterBefore(null);

            mLoadingScene.OnEnter(null);

            mLoadingScene.OnEnterAfter(null);

            CurScene = mLoadingScene;
        }
    }

    public Transform GetStandPosition(string index)
    {
       Transform target = null;

        if (DicStandPosition.TryGetValue(index , out target) == false)
        {
            Debuger.LogWarning("<GetStandPosition Failed!> Index = " + index);
        }

        return target;
    }

    public Transform GetSelfCenter()
    {
        Transform target = null;

        if (DicStandPosition.TryGetValue("A2", out target) == false)
        {
            Debuger.LogWarning("<GetLeftCenter Failed!> Index = A2");
        }

        return target;
    }

    public Transform GetOtherCenter()
    {
        Transform target = null;

        if (DicStandPosition.TryGetValue("B2", out target) == false)
        {
            Debuger.LogWarning("<GetOtherCenter Failed!> Index = B2");
        }

        return target;
    }

    public void SetSquareVisible(bool value)
    {
        if (GOBattleArea == null)
        {
            return;
        }

        NGUITools.SetActive(GOBattleArea, value);

        if (value == true) 
        {
            // When the area is shown, its Point child is kept hidden. This throws if the area has
            // no Point child.
            NGUITools.SetActive(GOBattleArea.transform.Find("Point").transform.gameObject, false);
        }
       
    }

    public Vector3 GetBattleAreaPosition()
    {
        // Unity's bool conversion is also false for a destroyed object, which then gives the
        // origin.
        if (GOBattleArea)
        {
            return GOBattleArea.transform.position;
        }
        else
        {
            return new Vector3(0f, 0f, 0f);
        }
    }

    public Transform GetCenter()
    {
        // Throws if InitStandPosition has not created GOBattleArea or it has no Point child.
        return GOBattleArea.transform.Find("Point").transform;
    }


    private int mOldCullingMask;
}
