/*
 * Drives four screen-edge bars for a cut-scene through fade-in, stay and fade-out stages, then
 * calls back the flow node that started it. Reset stores the four bar transforms and must run
 * before AddCutScene or Clear, because both write to them. AddCutScene sets the timings and scales
 * and starts the fade-in, and the owner must call Update each frame to move it forward. Each frame
 * turns a progress value between 0 and 1 into viewport positions through the UI camera: slots 0
 * and 1 move in from top and bottom, and slots 2 and 3 move in from left and right.
 */
using UnityEngine;


public class CutSceneMgr
{

    private LogicBaseFNode.NodeDoneCallback mNodeDoneCallback;
    private float mFadeInTime;
    private float mFadeOutTime;
    private float mStayTime;
    private float mCutScale_H;
    private float mCutScale_V;
    private float mTimer;
    private bool mbEnabled;
    /// <summary>
    /// Stages run eFadeIn, eStay, eFadeOut, then eNull; eNull is the finished stage in which Update
    /// disables itself and fires the callback.
    /// </summary>
    private SceneCutStage mStage;
    /// <summary>
    /// Slot order matters: 0 is top, 1 is bottom, 2 is left and 3 is right, as CutScene_V and
    /// CutScene_H place them.
    /// </summary>
    private Transform[] mSceneCuts = new Transform[4];

    public CutSceneMgr()
    {
    
    }

    public void Reset(Transform[] sceneCuts)
    {
        // A wrong length is only logged; the loop below still copies by the length of the stored
        // array.
        if (sceneCuts.Length != mSceneCuts.Length)
        {
            Debug.LogError("====================================== Invalid scene cuts!");
        }
        for(int i=0;i<mSceneCuts.Length;++i)
        {
            mSceneCuts[i] = sceneCuts[i];
        }
        // Progress 0 parks every bar at its screen edge.
        CutScene(0);
    }

    private void CutScene_H(float epsilon)
    {
        // Example: scale 0.1 at progress 0.5 gives delta 0.05, so the left bar sits at viewport x
        // 0.05 and the right bar at 0.95.
        float delta = mCutScale_H * epsilon;
        mSceneCuts[2].position = GameApp.GetUIManager().GetUICamera().ViewportToWorldPoint(new Vector3(delta,0.5f,0));
        mSceneCuts[3].position = GameApp.GetUIManager().GetUICamera().ViewportToWorldPoint(new Vector3(1-delta,0.5f,0));
    }
    private void CutScene_V(float epsilon)
    {
        float delta = mCutScale_V * epsilon;
        
        // Viewport y runs from 0 at the bottom to 1 at the top, so the top bar comes down to
        // 1-delta while the bottom bar rises to delta.
        mSceneCuts[0].position = GameApp.GetUIManager().GetUICamera().ViewportToWorldPoint(new Vector3(0.5f, 1.0f-delta, 0));
        mSceneCuts[1].position = GameApp.GetUIManager().GetUICamera().ViewportToWorldPoint(new Vector3(0.5f, delta, 0));
    }

    private void CutScene(float epsilon)
    {
        CutScene_H(epsilon);
        CutScene_V(epsilon);
    }

    private void JumpToNextStage()
    {
        switch (mStage)
        {
            case SceneCutStage.eNull:
                break;
            case SceneCutStage.eFadeIn:
                mStage = SceneCutStage.eStay;
                break;
            case SceneCutStage.eFadeOut:
                mStage = SceneCutStage.eNull;   
                break;
            case SceneCutStage.eStay:
                mStage = SceneCutStage.eFadeOut;
                break;
				default:break;
        }
        // Each new stage starts its timer from zero.
        mTimer = 0;
    }
    public void Update()
    {
        if (!mbEnabled)
        {
            return;
        }
        switch (mStage)
        {
            // Disabling happens one frame after fade-out ends, and the bars stay at their final
            // position. The node that started the cut-scene is told it is done.
            case SceneCutStage.eNull:
                mbEnabled = false;
                if (mNodeDoneCallback != null)
                {
                    mNodeDoneCallback();
                }
                break;
            case SceneCutStage.eFadeIn:
                    // A zero or negative time skips the animation: the bars snap to full progress
                    // and the stage ends in the same frame.
                    if (mFadeInTime > 0)
                        
                    {
                        // Example: fade-in 1.0 with 0.3-second frames draws progress 0, 0.3, 0.6
                        // and 0.9, then at timer 1.2 moves to eStay; the bars keep the last drawn
                        // progress, here 0.9.
                        if (mTimer <= mFadeInTime)
                        {
                            float epsilon = mTimer / mFadeInTime;
                            CutScene(epsilon);
                        }
                        else
                        {
                            JumpToNextStage();
                        }

                        // This also runs on the frame a stage changes, so the next stage already
                        // holds this frame's deltaTime.
                        mTimer += Time.deltaTime;
                    }
                    else
                    {
                        CutScene(1);
                        JumpToNextStage();
                    }
                break;
            case SceneCutStage.eFadeOut:
                    if (mFadeOutTime > 0)
                    {
                        if (mTimer <= mFadeOutTime)
                        {
                            // Progress runs backwards here: fade-out 0.5 at timer 0.2 gives 1 -
                            // 0.4 = 0.6.
                            float epsilon = 1 - mTimer / mFadeOutTime;
                            CutScene(epsilon);
                        }
                        else
                        {
                            JumpToNextStage();
                        }
                        mTimer += Time.deltaTime;

                    }
                    else
                    {
                        CutScene(0);
                        JumpToNextStage();
                    }
                break;
            case SceneCutStage.eStay:
                    if (mStayTime > 0)
                    {
                        // The bars hold still while the stay timer runs.
                        if (mTimer <= mStayTime)
                        {
                        }
                        else
                        {
                            JumpToNextStage();
                        }
                        mTimer += Time.deltaTime;

                    }
                    else
                    {
                        JumpToNextStage();
                    }
                break;
				default:break;

        }
    }

    public void Clear()
    {
        // Clear leaves mbEnabled and mStage as they are; a sequence still running would pass
        // through its stages with zero times and scales, with the bars at the edges and no
        // callback.
        mFadeInTime = 0;
        mFadeOutTime = 0;
        mStayTime = 0;
        mCutScale_H = 0;
        mCutScale_V = 0;
        mNodeDoneCallback = null;
        mTimer = 0;
        for(int i=0;i<mSceneCuts.Length;++i)
        {
            mSceneCuts[i].position = Vector3.zero;
        }
    }

    public void AddCutScene(float fadeInTime, float fadeOutTime, float stayTime, float cutScale_H, float cutScale_V, LogicBaseFNode.NodeDoneCallback nodeDoneCallback)
    {
        mFadeInTime = fadeInTime;
        mFadeOutTime = fadeOutTime;
        mStayTime = stayTime;
        mCutScale_H = cutScale_H;
        mCutScale_V = cutScale_V;
        mNodeDoneCallback = nodeDoneCallback;
        // The bars move to the world origin here, and the first Update of eFadeIn then places
        // them.
        mTimer = 0;
        for (int i = 0; i < mSceneCuts.Length; ++i)
        {
            mSceneCuts[i].position = Vector3.zero;
        }
        mbEnabled = true;
        mStage = SceneCutStage.eFadeIn;
    }

}
