/*
 * Opens a preview of the tapped battle pet. The replay is paused and time runs at normal speed
 * until the preview closes, when the earlier time scale is restored.
 */
using UnityEngine;

public class BattleCharOnClick : MonoBehaviour
{
	void OnBattleCharOnClick()
	{
        if (gameObject == null)
            return;

        //防止多次点击两次
        if (isDown) return;
        isDown=true;

        // The pet is looked up by the name of this object's parent.
        string playerName = gameObject.transform.parent.name;
        pet = GameApp.GetWorldManager().GetPetByParentName(playerName);
        if (pet == null)
            return;

        //replay
        GameApp.GetUIManager().OpenWnd("PreviewWnd",true,true,eUILayer.MaxLayer);
        PreviewWnd.mInstance.SetDBPetLevel((int)pet.Level);
        PreviewWnd.mInstance.PreviewDBInit(pet.DBData.ID, false);
        PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, string.Empty);
        PreviewWnd.mInstance.OnPreviewWndClosed = OnPreviewWndClosedCallback;


        GameApp.GetReplayManager().EnablePauseBattle(true);
        // Saved before forcing the scale to 1 so OnPreviewWndClosedCallback can restore it, e.g. a
        // replay at 2 is back at 2 after closing.
        timeScaleBeforePause = Time.timeScale;
        Time.timeScale = 1;
	}


    void OnPreviewWndClosedCallback()
    {
        //防止多次点击两次
        isDown = false;

        GameApp.GetReplayManager().EnablePauseBattle(false);
        Time.timeScale = timeScaleBeforePause;
        timeScaleBeforePause = 0;
    }



    float timeScaleBeforePause;
    Pet pet;
    //防止多次点击两次
    bool isDown = false;
}
