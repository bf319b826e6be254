/*
 * Sets up the battle scene. The constructor picks the scene to load from the app's pending target.
 * OnEnter stores whether this is a skill-test run in a global flag. OnLevelWasLoaded reads that
 * flag to choose between a short camera, audio and layer setup and the full battle setup, which
 * also starts replay playback. GoSubScene moves this object to another scene name and then changes
 * to that scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleScene : SceneBase
{
    private string BattlePrefabPath = "BattleScene";
    private BattleType mBattleType;
    public BattleScene()
    {
        // A null or empty SceneToGo falls back to the default name. GoSubScene writes SceneToGo,
        // so a BattleScene built later starts on that sub-scene.
        if (string.IsNullOrEmpty(GameApp.Instance().SceneToGo))
            SceneName = "huaguoshan";
        else
            SceneName = GameApp.Instance().SceneToGo;

        MusicName = "Battle";
    }

    public BattleType GetBattleType()
    {
        return mBattleType;
    }

    public void SetBattleType(BattleType battleType)
    {
        mBattleType = battleType;
    }

    public void SetScene(string strScene)
    {
        SceneName = strScene;
    }

    public override void OnEnter(object sceneInfo)
    {
        base.OnEnter(sceneInfo);

        List<string> prefabs = new List<string>();

        LoadInitResource(prefabs);
        // sceneInfo must be a boxed bool, since null or any other type throws here after
        // LoadInitResource has run. The flag is global and is read later by OnLevelWasLoaded.
        GlobalSetting.bSkillTestScene = (bool)sceneInfo;
    }

    public void GoSubScene(string sceneName)
    {
        GameApp.GetScenesManager().Re_Register(this, sceneName);
        GameApp.Instance().SceneToGo = sceneName;
        GameApp.GetScenesManager().ChangeScene(sceneName, false);
    }

    void OnLevelWasLoaded(int level)
    {
        if (GameApp.GetScenesManager().CurrentSceneName == SceneName)
        {
            GameApp.GetUIManager().SetUICameraDepth(CameraClearFlags.Depth);
            // A skill-test run returns early, so it skips closing windows, stand positions, the
            // notice window, camera data init, replay playback and the fade-out.
            if (GlobalSetting.bSkillTestScene)
            {
                GameApp.GetAudioManager().PlayBackgroundMusic(MusicName);
                LayerManager.Instance().LayerManagerInit();
                GameApp.GetCameraManager().initCameraPosition();
                return;
            }
            GameApp.GetUIManager().CloseAllWnd();

            GameApp.GetScenesManager().InitStandPosition();
            GameApp.GetScenesManager().SetSquareVisible(true);
            GameApp.GetUIManager().OpenWnd("FlowNoticeWnd", false, false, eUILayer.UILayer9);

            CameraManager pCameraSystem = GameApp.GetCameraManager();
            pCameraSystem.dataInit();
            pCameraSystem.initCameraPosition();
            LayerManager.Instance().LayerManagerInit();
            GameApp.GetReplayManager().Play();
            GameApp.GetAudioManager().PlayBackgroundMusic(MusicName);
            GameApp.GetUIManager().StartFadeOut();

        }

    }

    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
    }


}
