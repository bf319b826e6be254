/*
 * Plays a level's two-speaker dialogue the first time that level asks for it. SetLevelLi copies
 * the level's talk units into thisTalkLi and calls GoOn, which shows the head unit's texts and
 * portrait models. Each click on either text box removes the head unit and shows the next. The
 * window closes on a click with nothing left, when the level has no talk or already had it, or
 * whenever the guide window is open and active. GoOn and OnClose both destroy the previous
 * portrait models.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTalkWnd : BaseWnd
{
	//==============================属性对象===============================
	public LevelTalkWndPanel myLevelTalkPanel;
    Pet Apet1;
    Pet Apet2;
    GameObject Modle1;
    GameObject Modle2;
	//===============================系统函数===============================
    public List<LevelTalkUnit> thisTalkLi = new List<LevelTalkUnit>();
    /// <summary>
    /// Points the centre anchor at the UI camera. If the panel was not assigned in the scene, it is
    /// found among the window's children before the click handlers are hooked up.
    /// </summary>
    protected override void OnOpen()
    {
        Transform parentwndTrans = WndRootGameobject.transform.Find("Anchor-Center");
        parentwndTrans.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();

        if (myLevelTalkPanel == null)
        {
            myLevelTalkPanel = WndRootGameobject.GetComponentInChildren<LevelTalkWndPanel>();
        }
        // Both text boxes share one handler, so a click on either side advances the talk.
        UIEventListener.Get(myLevelTalkPanel.TextBack1.gameObject).onClick += UITaskOnlyForTalk;
        UIEventListener.Get(myLevelTalkPanel.TextBack2.gameObject).onClick += UITaskOnlyForTalk;
    }
    /// <summary>
    /// Removes the current unit and shows the next one. Once the last unit is removed its text
    /// stays on screen, and only the following click reaches CloseWnd.
    /// </summary>
    void UITaskOnlyForTalk(GameObject go)
    {
        if (thisTalkLi.Count > 0)
        {
            thisTalkLi.RemoveAt(0);
            if (thisTalkLi.Count > 0)
            {
                GoOn();
            }
        }
        else
        {
            CloseWnd();
        }
    }

    /// <summary>
    /// Starts a talk only if the guide table has one for LevelID and DBGuide.alreadyLevelTalk does
    /// not hold it yet. The level is added there, so it plays once while that static collection
    /// keeps it.
    /// </summary>
    public void SetLevelLi(int LevelID)
    {
        if (DBManager.GetDBGuide().GetLevelTalkDic().ContainsKey(LevelID) && !DBGuide.alreadyLevelTalk.Contains(LevelID))
        {
            thisTalkLi.Clear();
            // The units are copied into thisTalkLi, so removing them as the talk advances leaves
            // the table's own list unchanged.
            thisTalkLi.AddRange(DBManager.GetDBGuide().GetLevelTalkDic()[LevelID]);
            DBGuide.alreadyLevelTalk.Add(LevelID);
            GoOn();
           
        }
        else      
        {
            CloseWnd();
        }
        // Checked after either branch, so a talk that just started is closed at once while the
        // guide window is open and active.
        if (GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen() && GameApp.GetUIManager().GetWnd("GuideWnd").WndRootGameobject.activeInHierarchy)
        {
            CloseWnd();
            return;
        }
    }
    //thisTalkLi :当前剩余的话
    public void GoOn()
    {
        // thisTalkLi must not be empty, or this index throws.
        LevelTalkUnit tempData = thisTalkLi[0];
        // Both colliders are shrunk first and then one is enlarged to take clicks. It is the first
        // box when speaker one has text and is lit, otherwise the second.
        myLevelTalkPanel.TextBack1.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        myLevelTalkPanel.TextBack2.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        
        if (tempData.TextID1 != 0&&tempData.ifLight1 == 1)
        {
            myLevelTalkPanel.TextBack1.GetComponent<BoxCollider>().size = new Vector3(10f, 100f, 1f);       
        }
        else
        {
            myLevelTalkPanel.TextBack2.GetComponent<BoxCollider>().size = new Vector3(10f, 100f, 1f);        
        }
        myLevelTalkPanel.NameText1.transform.localPosition = new Vector3(40f, 78f, -370f);

        myLevelTalkPanel.TextBack1.transform.localScale = new Vector3(320f, 120f, 1f);
        Apet1 = null;
        Apet2 = null;
        if (Modle1 != null)
        {
            GameObject.DestroyImmediate(Modle1);
        }
        Modle1 = null;
        if (Modle2 != null)
        {
            GameObject.DestroyImmediate(Modle2);
        }
        Modle2 = null;
        // A TextID1 of 0 means there is no first speaker: its box is hidden and no model is made.
        if (tempData.TextID1 == 0)
        {
            myLevelTalkPanel.TextBack1.parent.gameObject.SetActive(false);
            Debuger.Log("tempData.TextID0 == 0tempData.TextID0 == 0tempData.TextID0 == 0tempData.TextID0 == 0tempData.TextID0 == 0");
        }
        else
        {
            // A face ID of 999 is replaced by the first owned card whose ID matches one of three
            // fixed IDs. Which one wins depends on the card dictionary's enumeration order, and if
            // none matches, 999 is kept.
            if (tempData.TalkOneFaceCardID == 999)
            {
                foreach (var card in CardData.Instance().GetCardDic())
                {
                    if (card.Value.DBData.ID == 101501)
                    {
                        Debuger.Log("(((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((");
                        tempData.TalkOneFaceCardID = 101501;
                        break;
                    }
                    else if (card.Value.DBData.ID == 101410)
                    {
                        Debuger.Log("(((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((2222222222222222222222222");
                        tempData.TalkOneFaceCardID = 101410;
                        break;
                    }
                    else if (card.Value.DBData.ID == 101308)
                    {
                        Debuger.Log("(((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((33333333333333333333333333");
                        tempData.TalkOneFaceCardID = 101308;
                        break;
                    }
                }
            }
            myLevelTalkPanel.TextBack1.parent.gameObject.SetActive(true);
            myLevelTalkPanel.NameText1.text = string.Empty;
            // The localized text may be "name^line": "A^Hi" puts A in the name label and Hi in the
            // text label. Without ^ the whole string is the line, and the name stays empty as
            // cleared above.
            string nameAndspeak = GameApp.GetLocalization().GetText("GuideUILocal", tempData.TextID1);
            if (nameAndspeak.Contains("^"))
            {
                var nameAndLine = nameAndspeak.Split('^');
                myLevelTalkPanel.NameText1.text = nameAndLine[0];
                myLevelTalkPanel.TextLabel1.text = nameAndLine[1];
            }
            else
            {
                myLevelTalkPanel.TextLabel1.text = nameAndspeak;
            }

            // The model is parented under ModlePosition1 before its position, scale and rotation
            // are set, so these values are relative to that anchor.
            Apet1 = new Pet(tempData.TalkOneFaceCardID, (ulong)0);
            Apet1.CreateInstance(GlobalSetting.Layer.UILayer);
            Modle1 = Apet1.m_ObjInstance;
            Modle1.transform.parent = myLevelTalkPanel.ModlePosition1;
            Modle1.transform.localPosition = new Vector3(10f, -60f, -230f);

            // The lit flag changes only the box's z; x and y come from TextPosition1.
            if (tempData.ifLight1 == 1)
            {
                myLevelTalkPanel.TextBack1.parent.localPosition = new Vector3(tempData.TextPosition1.x, tempData.TextPosition1.y, -100f);
            }
            else
            {
                myLevelTalkPanel.TextBack1.parent.localPosition = new Vector3(tempData.TextPosition1.x, tempData.TextPosition1.y, 330);
            }
            Modle1.transform.localScale = new Vector3(230f, 230f, 230f);
            Modle1.transform.localEulerAngles = new Vector3(0, 180, 0);
        }

        // The second speaker mirrors the first, except that its model sits at x -10 instead of 10
        // and no log is written.
        if (tempData.TextID2 == 0)
        {
            myLevelTalkPanel.TextBack2.parent.gameObject.SetActive(false);
            Debuger.Log("tempData.TextID1 == 0tempData.TextID1 == 0tempData.TextID1 == 0tempData.TextID1 == 0tempData.TextID1 == 0");
        }
        else
        {
            if (tempData.TalkTwoFaceCardID == 999)
            {
                foreach (var card in CardData.Instance().GetCardDic())
                {
                    if (card.Value.DBData.ID == 101501)
                    {
                        tempData.TalkTwoFaceCardID = 101501;
                        break;
                    }
                    else if (card.Value.DBData.ID == 101410)
                    {
                        tempData.TalkTwoFaceCardID = 101410;
                        break;
                    }
                    else if (card.Value.DBData.ID == 101308)
                    {
                        tempData.TalkTwoFaceCardID = 101308;
                        break;
                    }
                }
            }
            myLevelTalkPanel.TextBack2.parent.gameObject.SetActive(true);
            myLevelTalkPanel.NameText2.text = string.Empty;
            string nameAndspeak = GameApp.GetLocalization().GetText("GuideUILocal", tempData.TextID2);
            if (nameAndspeak.Contains("^"))
            {
                var nameAndLine = nameAndspeak.Split('^');
                myLevelTalkPanel.NameText2.text = nameAndLine[0];
                myLevelTalkPanel.TextLabel2.text = nameAndLine[1];
            }
            else
            {
                myLevelTalkPanel.TextLabel2.text = nameAndspeak;
            }
      
            Apet2 = new Pet(tempData.TalkTwoFaceCardID, (ulong)0);
            Apet2.CreateInstance(GlobalSetting.Layer.UILayer);
            Modle2 = Apet2.m_ObjInstance;
            Modle2.transform.parent = myLevelTalkPanel.ModlePosition2;
            Modle2.transform.localPosition = new Vector3(-10f, -60f, -230f);
            if (tempData.ifLight2 == 1)
            {
                myLevelTalkPanel.TextBack2.parent.transform.localPosition = new Vector3(tempData.TextPosition2.x, tempData.TextPosition2.y, -100f);
            }
            else
            {
                myLevelTalkPanel.TextBack2.parent.transform.localPosition = new Vector3(tempData.TextPosition2.x, tempData.TextPosition2.y, 330);
            }
            Modle2.transform.localScale = new Vector3(230f, 230f, 230f);
            Modle2.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
    }
    /// <summary>
    /// Closes the talk in any frame where the guide window is open and its root is active.
    /// </summary>
    public override void Update()
    {
        if (GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen() && GameApp.GetUIManager().GetWnd("GuideWnd").WndRootGameobject.activeInHierarchy)
        {
            CloseWnd();
            return;
        }
    }

    /// <summary>
    /// Drops the remaining units and destroys both portrait models, so a later SetLevelLi starts
    /// from an empty list.
    /// </summary>
    protected override void OnClose()
    {        
        thisTalkLi.Clear();
        Apet1 = null;
        Apet2 = null;
        if (Modle1 != null)
        {
            GameObject.DestroyImmediate(Modle1);
        }
        Modle1 = null;
        if (Modle2 != null)
        {
            GameObject.DestroyImmediate(Modle2);
        }
        Modle2 = null;
    }

}
