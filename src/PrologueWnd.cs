/*
 * A prologue window that fades a background sprite, registers four cut-scene edges with the
 * prologue manager, shows scroll text and offers a skip button. OnOpen looks up the background,
 * centre anchor and story component, wires the skip button, calls InitSceneCuts and loads the
 * scroll prefab once. Fade sets an operation that UpdateFade advances each frame from Update.
 * ShowFullScreenText spawns a scroll and passes its completion on to the caller's callback.
 * Setting isGoThrough makes the next Update exit the prologue.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrologueWnd : BaseWnd
{
    private float mFadeTimer;

    private float mFadeDuration;

    /// <summary>
    /// Null means no fade is running, and UpdateFade returns at once in that state.
    /// </summary>
    private SceneFadeOp mFadeOp = SceneFadeOp.Null;

    private UISprite mBackgroundSprite;

    /// <summary>
    /// Slots are indexed by SceneCutIndex; an edge that is not found stays null when the array goes
    /// to the manager.
    /// </summary>
    private Transform[] mSceneCuts = new Transform[4];

    private StoryUIComp mStoryUIComp;

    private GameObject mAnchorCenterObj;
    /// <summary> 卷轴预制体 </summary>
    private GameObject JuanZhouPre;
    /// <summary> 卷轴实例化 </summary>
    GameObject JuanZhouInstance;

    private LogicBaseFNode.NodeDoneCallback mNodeCallback;

	public GameObject GothroughBtn;

    protected override void OnOpen()
    {
        string anchorCenterStr = "Anchor-Center";
        // Each lookup passes its name by ref to CommonFunc.Find and skips its setup when the child
        // is missing.
        Transform anchorCenter = CommonFunc.Find(WndRootGameobject.transform, ref anchorCenterStr);
        if (anchorCenter != null)
        {
            string backgroundStr = "Background";
            Transform background = CommonFunc.Find(anchorCenter, ref backgroundStr);
            if (background != null)
            {
                mBackgroundSprite = background.gameObject.GetComponent<UISprite>();
                // Starts fully opaque, the same value a FadeIn ends near.
                mBackgroundSprite.alpha = 1.0f;
            }

            mAnchorCenterObj = anchorCenter.gameObject;
        }

        string storyObjectStr = "StoryObject";
        Transform storyObject = CommonFunc.Find(WndRootGameobject.transform, ref storyObjectStr);
        if (storyObject != null)
        {
            mStoryUIComp = storyObject.gameObject.GetComponent<StoryUIComp>();
        }

		// Absolute path under the window root; unlike the lookups above, it has no null check, so
		// a missing button throws.
		GothroughBtn = WndRootGameobject.transform.Find("PrologueWnd/Anchor-Center/jumpBtnPanel/jumpBtn").gameObject;
		UIEventListener.Get(GothroughBtn).onClick=Gothrougth;
        
        InitSceneCuts();

        if (JuanZhouPre == null)
        {
            // Loaded once and reused for every scroll that ShowFullScreenText spawns.
            JuanZhouPre = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/openMapJuanZhou");
        }
    }
    /// <summary>
    /// 跳过新手引导
    /// </summary>
    /// <param name="go"></param>
    void Gothrougth(GameObject go)
    { 
        // Enters story0_2 with SelectCharWnd's end callback and then exits at once; the select
        // window must exist or the next line throws.
        SelectCharWnd wnd= GameApp.GetUIManager().GetWnd("SelectCharWnd") as SelectCharWnd;
        GameApp.GetPrologueMgr().EnterPrologue("story0_2", wnd.Prologue2EndCallback);
        GameApp.GetPrologueMgr().ExitPrologue();//直接跳过
    }

    private void InitSceneCuts()
    {
        string sceneCutStr = string.Empty;
        Transform sceneCutTrans = null;

        sceneCutStr = "SceneCut_Top";
        sceneCutTrans = CommonFunc.Find(WndRootGameobject.transform, ref sceneCutStr);
        if (sceneCutTrans != null)
        {
            mSceneCuts[(int)SceneCutIndex.Top] = sceneCutTrans;
        }

        sceneCutStr = "SceneCut_Bottom";
        sceneCutTrans = CommonFunc.Find(WndRootGameobject.transform, ref sceneCutStr);
        if (sceneCutTrans != null)
        {
            mSceneCuts[(int)SceneCutIndex.Bottom] = sceneCutTrans;
        }

        sceneCutStr = "SceneCut_Left";
        sceneCutTrans = CommonFunc.Find(WndRootGameobject.transform, ref sceneCutStr);
        if (sceneCutTrans != null)
        {
            mSceneCuts[(int)SceneCutIndex.Left] = sceneCutTrans;
        }

        sceneCutStr = "SceneCut_Right";
        sceneCutTrans = CommonFunc.Find(WndRootGameobject.transform, ref sceneCutStr);
        if (sceneCutTrans != null)
        {
            mSceneCuts[(int)SceneCutIndex.Right] = sceneCutTrans;
        }

        // The manager receives the array itself after all four lookups have filled what they
        // found.
        GameApp.GetPrologueMgr().InitCutSceneMgr(mSceneCuts);
    }

	public bool isGoThrough = false;

    public override void Update()
    {
        UpdateFade();
		// A one-shot flag: it is cleared before ExitPrologue, so each setting exits once.
		if (isGoThrough)
		{
			isGoThrough = false;
			GameApp.GetPrologueMgr().ExitPrologue();
		}
    }

    private void UpdateFade()
    {
        if (mFadeOp == SceneFadeOp.Null)
        {
            return;
        }

        // Example: with duration 2 and timer 0.5, alpha is 0.25 for FadeIn or 0.75 for FadeOut.
        // The timer grows after alpha is written, so the fade stops just short of its end value. A
        // zero duration ends at once without touching alpha.
        if (mFadeTimer < mFadeDuration)
        {
            float fadeValue = mFadeTimer / mFadeDuration;

            if (mFadeOp == SceneFadeOp.FadeOut)
            {
                fadeValue = 1.0f - fadeValue;
            }
            mBackgroundSprite.alpha = fadeValue;

            mFadeTimer += Time.deltaTime;
        }
        else
        {
            mFadeOp = SceneFadeOp.Null;
        }
    }

    public void Fade(SceneFadeOp fadeOp, float duration)
    {
        // Restarts the timer, so a call during a running fade replaces it; the background sprite
        // must have been found in OnOpen.
        mFadeOp = fadeOp;
        mFadeDuration = duration;
        mFadeTimer = 0.0f;
    }

    public void ShowFullScreenText(int talkID, float duraiton, LogicBaseFNode.NodeDoneCallback overCallback)
    {
        mNodeCallback = overCallback;

        List<string> bottomWords = new List<string>();
        string talk = string.Empty;
        // Ids of zero or below leave the text empty; bottomWords is always an empty list.
        if (talkID > 0)
        {
            talk = GameApp.GetLocalization().GetText("TipsLocal", talkID);
        }

        // Each call adds a new scroll under the centre anchor, and the field keeps only the latest
        // one.
        JuanZhouInstance= NGUITools.AddChild(mAnchorCenterObj, JuanZhouPre);
        JuanZhouInstance.GetComponent<openMapJuanZhou>().SetText(talk, bottomWords, JuanZhouCallback);
        JuanZhouInstance.transform.localPosition += new Vector3(0.0f, 0.0f, -1350f);
        
    }

    /// <summary>
    /// 卷轴回调
    /// </summary>
    private void JuanZhouCallback()
    {
        // Runs whichever callback the latest ShowFullScreenText stored.
        if (mNodeCallback != null)
        {
            mNodeCallback();
        }
    }
}
