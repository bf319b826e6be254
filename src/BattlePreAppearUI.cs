/*
 * Shows a name and formation-card panel for each battle side. Each panel flies in from the side,
 * then slides and fades out before being destroyed. BeginAppearUI clones the panel and encodes its
 * side, VS flag and delay into its name. The iTween fly-in ends in OnFlyInComplete, which decodes
 * that name, optionally adds a bang effect and starts a delayed move whose start triggers
 * BeginFade. Every created object is kept in LstGoDelete, and either the first finished fade or
 * ForceDestroy destroys all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BattlePreAppearUI : MonoBehaviour
{
    private Vector2[] vec2InitPosVS;

    private Vector2[] vec2InitPosNOVS;

    private Vector2[] vec2CardPos;//three card pos

    private UISprite[] cardSprite;

    private float[] DestPosX = { 284f, -310f };//left top RMB ui pos，right buttom player ui pos

    private List<GameObject> LstGoDelete = new List<GameObject>();

    void Awake()
    {
        vec2InitPosVS = new Vector2[2];
        // Start positions depend on screen width. For example, a width of 1280 puts the left-top
        // panel at x 1521 and the other at -1521 for the VS entry, or at -399 and 399 otherwise.
        vec2InitPosVS[0] = new Vector2(Screen.width + 241, 135);
        vec2InitPosVS[1] = new Vector2(-Screen.width - 241, -145);

        vec2InitPosNOVS = new Vector2[2];
        vec2InitPosNOVS[0] = new Vector2(-Screen.width / 2f + 241, 135);
        vec2InitPosNOVS[1] = new Vector2(Screen.width / 2f - 241, -145);

        vec2CardPos = new Vector2[3];
        // Three slots along x; InitCard maps each pet's position into one of them.
        vec2CardPos[0] = new Vector2(-137, -15);
        vec2CardPos[1] = new Vector2(-5, -15);
        vec2CardPos[2] = new Vector2(127, -15);
    }

    public void BeginAppearUI(bool bLeftTop, int bShowVS, float fDelay, bool bInitPosVS, ReplayInitCreatureInfo info)
    {
        GameApp.GetAudioManager().PlayUIAudio("16", 0);

        //init display
        BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
        GameObject goPreUI;
        if (bLeftTop)
        {
            goPreUI = NGUITools.AddChild(battleWnd.TranLeft.gameObject, battleWnd.goBattlePreUITemplate);
        }
        else
        {
            goPreUI = NGUITools.AddChild(battleWnd.TranRight.gameObject, battleWnd.goBattlePreUITemplate);
        }

        goPreUI.SetActive(true);

        SetTitle(goPreUI, bLeftTop);
        InitCard(goPreUI, info);

        LstGoDelete.Add(goPreUI);

        //appear motion
        Transform trUI = goPreUI.transform;
        if (bLeftTop)
        {
            // The name is the side letter, an underscore, bShowVS, then fDelay: true, 1, 0.5 gives
            // "L_10.5". OnFlyInComplete reads these fields back by fixed offsets, which line up
            // only while bShowVS is a single digit.
            goPreUI.name = "L_" + bShowVS + fDelay;
            if (bInitPosVS)
            {
                trUI.localPosition = new Vector3(vec2InitPosVS[0].x, vec2InitPosVS[0].y, 0);
            }
            else
            {
                trUI.localPosition = new Vector3(vec2InitPosNOVS[0].x, vec2InitPosNOVS[0].y, 0);
            }
        }
        else
        {
            goPreUI.name = "R_" + bShowVS + fDelay;
            if (bInitPosVS)
            {
                trUI.localPosition = new Vector3(vec2InitPosVS[1].x, vec2InitPosVS[1].y, 0);
            }
            else
            {
                trUI.localPosition = new Vector3(vec2InitPosNOVS[1].x, vec2InitPosNOVS[1].y, 0);
            }
        }

        // Only x is tweened, over half a second in local space, and the same panel is handed to
        // OnFlyInComplete on this object.
        Hashtable ht = new Hashtable();
        if (bLeftTop)
        {
            ht.Add("x", DestPosX[0]);
        }
        else
        {
            ht.Add("x", DestPosX[1]);
        }
        ht.Add("time", 0.5f);
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("oncomplete", "OnFlyInComplete");
        ht.Add("oncompleteparams", goPreUI);
        ht.Add("oncompletetarget", this.gameObject);
        ht.Add("islocal", true);
        iTween.MoveTo(goPreUI, ht);
    }


    public void ForceDestroy()
    {
        if (LstGoDelete.Count > 0)
        {
            foreach (GameObject item in LstGoDelete)
            {
                Destroy(item);
            }
            LstGoDelete.Clear();
        }
    }

    void OnFlyInComplete(object obj)
    {
        GameObject go = (GameObject)obj;

        // For "L_10.5" this reads "1" at index 2 and "0.5" from index 3 onward.
        int iVS = System.Convert.ToInt32(go.name.Substring(2, 1));

        float fDelay = (float)System.Convert.ToDouble(go.name.Substring(3, go.name.Length - 3));

        //show bang and light
        if (iVS == 1)
        {
            //bang
            BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;
            // Only a VS value of 1 adds the bang effect, which is also tracked so it gets
            // destroyed with the panels.
            GameObject bang = GameApp.GetResourceManager().GetResource("LogicPrefab/Effect/UI_01") as GameObject;
            GameObject goBang = NGUITools.AddChild(battleWnd.WndRootGameobject, bang);
            goBang.transform.localPosition = new Vector3(0, 0, -1);

            LstGoDelete.Add(goBang);
        }

        Hashtable htMove = new Hashtable();
        // The exit move goes to the VS start y of the panel's own side after fDelay seconds.
        // BeginFade fires when that move starts.
        if (go.name.Substring(0,1).Equals("L"))
        {
            htMove.Add("y", vec2InitPosVS[0].y);
        }
        else
        {
            htMove.Add("y", vec2InitPosVS[1].y);
        }
        htMove.Add("time", 1f);
        htMove.Add("delay", fDelay);
        htMove.Add("easetype", iTween.EaseType.linear);
        htMove.Add("onstart", "BeginFade");
        htMove.Add("onstartparams", go);
        htMove.Add("onstarttarget", this.gameObject);
        htMove.Add("islocal", true);
        iTween.MoveTo(go, htMove);
    }

    void BeginFade(object obj)
    {
        GameObject go = (GameObject)obj;
        // Fades to alpha 0 over half a second while the panel keeps moving.
        TweenAlpha ta = TweenAlpha.Begin(go, 0.5f, 0);
        ta.onFinished = OnTweenAlphaFinished;
    }

    void OnTweenAlphaFinished(UITweener tween)
    {
        // Every tracked object is destroyed, not only the faded one. The first fade to finish
        // therefore also removes the other side's panel and any bang.
        if (LstGoDelete.Count > 0)
        {
            foreach (GameObject item in LstGoDelete)
            {
                Destroy(item);
            }
            LstGoDelete.Clear();
        }
    }

    void SetTitle(GameObject go, bool bLeftTop)
    {
        UILabel uiTitle = go.transform.Find("NameLbl").GetComponent<UILabel>();
        if (bLeftTop)
        {
            uiTitle.text = GameApp.GetReplayManager().BattlePreAppearUIOtherName;
            // The opponent name is cleared after use so a later left panel does not reuse it.
            GameApp.GetReplayManager().BattlePreAppearUIOtherName = string.Empty;
        }
        else
        {
            if (GameApp.GetMainRole() == null)
            {
                uiTitle.text = GameApp.GetLocalization().GetText("UILocal", 1009);
            }
            else
            {
                uiTitle.text = GameApp.GetMainRole().PlayerName;
            }
        }
    }

    /// <summary>
    /// 玩家阵型卡片
    /// </summary>
    /// <param name="go"></param>
    void InitCard(GameObject go,ReplayInitCreatureInfo info)
    {
        GameObject goCard = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;

        for (int i = 0; i < info.ReplayInitPetList.Count;i++ )
        {
            ReplayInitPetInfo pet = info.ReplayInitPetList[i];
            GameObject cardObj = NGUITools.AddChild(go, goCard);
            // PosIndex counts from 1 and wraps every three, e.g. 1 and 4 both use slot 0 and 6
            // uses slot 2.
            int index = (int)(pet.PosIndex - 1) % 3;
            cardObj.transform.localPosition = new Vector3(vec2CardPos[index].x, vec2CardPos[index].y, -1);
            CardTemplateControl cardTemplateControl = cardObj.GetComponent<CardTemplateControl>();
            cardTemplateControl.CardInit(false, true, 1.0f, pet);
        }
    }
}
