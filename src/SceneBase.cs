/*
 * Base component for game scenes. It holds scene, music and level names, offers enter and exit
 * hooks for a scene manager to call, and loads the Unity level named by SceneName.
 * LoadInitResource and its async twin copy the request list, set LevelName, then start a UI fade
 * whose fade-out callback triggers the level load. Without a UI manager the load starts at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneBase : MonoBehaviour
{
    public bool IsBeginLoadLevel = false;
    /// <summary>
    /// Destroyed and cleared by the base OnExit.
    /// </summary>
    protected GameObject Instance = null;

	public string SceneName = string.Empty;
	public string MusicName = string.Empty;
    
    public string LevelName = string.Empty;
	protected GameObject GOLoadingInstance = null;
    private List<string> ListLoadingReqs = new List<string>();

    protected void LoadInitResource(List<string> lstLoadingReqs)
	{
        ListLoadingReqs.Clear();
        ListLoadingReqs.AddRange(lstLoadingReqs);
        LevelName = SceneName;

        StartFadeLoad();
    }

    protected void LoadInitResourceAsync(List<string> lstLoadingReqs)
    {
        ListLoadingReqs.Clear();
        ListLoadingReqs.AddRange(lstLoadingReqs);
        LevelName = SceneName;

        StartFadeLoadAsync();
    }

    IEnumerator AsynLoadCoroutine()
    {
        AsyncOperation async = null;
        // Polls once per frame until loading finishes, then yields the finished operation.
        async = Application.LoadLevelAsync(LevelName);
        while (async.isDone == false)
        {
            yield return null;
        }
        yield return async;
    }

    void DestroyLoadingInstance()
    {
        if (GOLoadingInstance != null)
        {
            Object.Destroy(GOLoadingInstance);
            GOLoadingInstance = null;
        }
    }

    protected virtual void OnLoadingFinished()
    {
        DestroyLoadingInstance();
	}

	public virtual void Update()
	{
	}

	public virtual void OnEnter(object sceneInfo)
	{
	}
	
	public virtual void OnEnterBefore(object sceneInfo)
	{
	}

	public virtual void OnEnterAfter(object sceneInfo)
	{
	}

	/// <summary>
	/// Subclasses that override OnExit should call the base so Instance is released.
	/// </summary>
	public virtual void OnExit()
	{
		if(Instance != null)
        {
			Object.Destroy(Instance);
			Instance = null;
		}
	}
	
	public virtual void OnExitBefore()
	{
	}

	public virtual void OnExitAfter()
	{
	}

    public void OnLoadInitResourceAsync()
    {
        StartCoroutine(AsynLoadCoroutine());
    }
    
    public void OnLoadInitResource()
    {
        // Nothing in this class resets this flag after it is set.
        IsBeginLoadLevel = true; 
        Application.LoadLevel(LevelName);
    }

    public void StartFadeLoadAsync()
    {
        if (GameApp.GetUIManager() != null)
        {
            GameApp.GetUIManager().StartFadeInOut();

            if (GameApp.GetUIManager().goFadeInOut != null)
            {
                // The assignment replaces any earlier callback, so the most recent load request
                // decides what runs after the fade-out.
                GameApp.GetUIManager().goFadeInOut.GetComponent<FadeInOut>().OnFadeOut = OnLoadInitResourceAsync;
            }
        }
        else
        {
            OnLoadInitResourceAsync();
        }
    }

    public void StartFadeLoad()
    {
        if (GameApp.GetUIManager() != null)
        {
            GameApp.GetUIManager().StartFadeInOut();

            if (GameApp.GetUIManager().goFadeInOut != null)
            {
                GameApp.GetUIManager().goFadeInOut.GetComponent<FadeInOut>().OnFadeOut = OnLoadInitResource;
            }
        }
        else
        {
            OnLoadInitResource();
        }
    }
}
