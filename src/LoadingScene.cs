/*
 * Startup loading scene: when its level loads it runs version initialization and fades the UI.
 * EnterScene moves to a named scene, and Update drives GameApp's per-frame update.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingScene : SceneBase
{

    public LoadingScene()
    {
        SceneName = "denglu_01";        
    }

    public void SetScene(string strScene)
    {
        SceneName = strScene;
    }

    public override void OnEnter(object sceneInfo)
    {
        base.OnEnter(sceneInfo);
        List<string> loadList = new List<string>();
        LoadInitResource(loadList);
    }

    public override void OnExitBefore()
    {
        base.OnExitBefore();
    }

    private void OnLevelWasLoaded(int level)
    {

        // Ignored unless the scenes manager reports this scene as current.
        if (GameApp.GetScenesManager().CurrentSceneName != SceneName)
            return;

        GameApp.Instance().VersionInit();

        GameApp.GetUIManager().StartFadeOut();

    }

    public void EnterScene(string sceneName)
    {
        // An empty name, or a scene that is already current, does nothing. Here ChangeScene is
        // called with a bool instead of scene info.
        if(sceneName.Length > 0 && GameApp.GetScenesManager().CurrentSceneName != sceneName)
        {
            string strScene = sceneName;

            //版本更新完毕才会到这个函数，切换大厅场景，保证找的路径是从服务器更新过来的
            GameApp.GetScenesManager().Re_Register(this, strScene);
            GameApp.Instance().SceneToGo = strScene;
            GameApp.GetScenesManager().ChangeScene(strScene, true);
        }
    }

    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();


    }

    public void ShowLoadingBar(bool showBar, string progress = "0%")
    {
        if (showBar)
        {
            LoadingBar.Instance.Show();
        }
        else
        {
            LoadingBar.Instance.Destroy();
        }
    }

    public override void Update()
    {
        base.Update();
        // GameApp's own per-frame update runs from this scene's Update, after the base update.
        GameApp.Instance().Update();
    }

}
