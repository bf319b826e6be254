/*
 * A step that enters a named scene through the prologue scene when activated. If a fade is set, it
 * starts that fade on the prologue window once the window is open, and it marks itself done after
 * FadeTime has passed. With SceneFadeOp.Null nothing here marks it done.
 */
using UnityEngine;

using System.Xml;

public class ScenesFNode : LogicBaseFNode
{
    string mSceneName = string.Empty;
    SceneFadeOp mFadeOp = SceneFadeOp.Null;
    float mFadeTime;
    float mFadeTimer = 0;
    bool mbIsFadeApplied = false;
    public ScenesFNode()
    {
        m_ClassName = "ScenesFNode";
    }
    
    public override IFlowNode Clone()
    {
        // The clone starts with a fresh timer and fade flag.
        ScenesFNode clone = new ScenesFNode();
        clone.mSceneName = this.mSceneName;
        clone.mFadeOp = this.mFadeOp;
        clone.mFadeTime = this.mFadeTime;
        return clone;
    }
    public override bool LoadXml(XmlElement xmlElem)
    {
        mSceneName = xmlElem.GetAttribute("SceneName");
        // FadeOp is stored as the enum's integer value.
        mFadeOp = (SceneFadeOp)System.Convert.ToInt32(xmlElem.GetAttribute("FadeOp"));
        mFadeTime = System.Convert.ToSingle(xmlElem.GetAttribute("FadeTime"), System.Globalization.CultureInfo.InvariantCulture);
        return true;
    }
    public override bool SaveXml(XmlElement xmlElem)
    {
        xmlElem.SetAttribute("SceneName", mSceneName);
        xmlElem.SetAttribute("FadeOp", ((int)mFadeOp).ToString());
        xmlElem.SetAttribute("FadeTime", mFadeTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
        return true;
    }
    public override void DrawInspector()
    {
    }

    int sceneIndex = -1;
    void EnterScene()
    {
        PrologueScene prologScene = GameApp.GetScenesManager().GetPrologueScene() as PrologueScene;
        prologScene.EnterScene(mSceneName);
    }

    public override void OnAction()
    {
        EnterScene();
        base.OnAction();
    }

    public override void FlowNodeUpdate()
    {
        if (mFadeOp != SceneFadeOp.Null)
        {
            // While the window is closed or missing, the fade is tried again on each update and
            // the timer does not run.
            if (!mbIsFadeApplied)
            {
                PrologueWnd prologWnd = GameApp.GetUIManager().GetWnd("PrologueWnd") as PrologueWnd;
                if (prologWnd != null && prologWnd.IsOpen())
                {
                    mbIsFadeApplied = true;
                    prologWnd.Fade(mFadeOp, mFadeTime);
                }
            }

            if (mbIsFadeApplied)
            {
                // Example: FadeTime 1.0 with 0.25-second frames reaches 1.0 on the fourth update
                // after the fade starts and is done on the fifth; FadeTime 0 is done on the first
                // update.
                if (mFadeTimer < mFadeTime)
                {
                    mFadeTimer += Time.deltaTime;
                }
                else
                {
                    m_CurFlowNodeState = FlowNodeState.FNS_DONE;
                }
            }
        }
        base.FlowNodeUpdate();
    }





}
