/*
 * Runs the prologue scene and starts out on huaguoshan_prologue. EnterScene switches to a named
 * scene with "_prologue" appended. OnEnter strips that suffix for the base entry and resource
 * load, then adds it back so later name checks match. After the load, all windows are closed and
 * PrologueWnd is opened.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrologueScene : SceneBase
{
    private string ProloguePrefabPath = "PrologueScene";
    public string AudioBattlePath = "LogicPrefab/Scene/SceneMusic/Battle";

    public PrologueScene()
    {
        if (string.IsNullOrEmpty(GameApp.Instance().SceneToGo))
        {
            SceneName = "huaguoshan_prologue";
        }
        else
        {
            SceneName = GameApp.Instance().SceneToGo;
        }
        SceneName = "huaguoshan_prologue";
    }

    public void SetScene(string strScene)
    {
        SceneName = strScene;
    }

    public override void OnEnter(object sceneInfo)
    {
        // 还原场景名字   下层已自动添加后缀 _prologue
        SceneName = SceneName.Substring(0, SceneName.Length - "_prologue".Length);

        // The Substring call above assumes the name ends in the nine-character suffix. A shorter
        // name makes it throw.
        base.OnEnter(sceneInfo);

        List<string> mListResourceRoad = new List<string>();
        LoadInitResource(mListResourceRoad);

        GlobalSetting.bSkillTestScene = false;

        // 场景后缀重加  下层已自动添加后缀 _prologue
        SceneName += "_prologue";
    }

    private void OnLevelWasLoaded(int level)
    {
        if (GameApp.GetScenesManager().CurrentSceneName == SceneName)
        {
            GameApp.GetUIManager().SetUICameraDepth(CameraClearFlags.Depth);
            GameApp.GetUIManager().CloseAllWnd();
            GameApp.GetUIManager().OpenWnd("PrologueWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetUIManager().StartFadeOut();
        }
    }

    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
    }

    public void EnterScene(string sceneName)
    {
        // An empty name, or a name whose prologue scene is already current, does nothing.
        if (sceneName.Length > 0 && GameApp.GetScenesManager().CurrentSceneName != sceneName + "_prologue")
        {
            string strScenePostive = sceneName + "_prologue";
            GameApp.GetScenesManager().Re_Register(this, strScenePostive);
            GameApp.Instance().SceneToGo = strScenePostive;
            GameApp.GetScenesManager().ChangeScene(strScenePostive, true);  
        }
    }
}
