/*
 * Runs a step-by-step newbie guide overlay: chains of GuideUnit steps, keyed by an int ID in the
 * shared static myGuideList, are loaded once from the guide database and consumed from index 0.
 * GuideStart or GuideRespone picks a chain, and InitGuideData lays out the head step's mask,
 * effects, dialogue and portrait models, then sets GuideBegain. FixedUpdate then checks each frame
 * whether the step's window, button, delay, level and star conditions hold. When they do,
 * UpdateInfo or the Talk branch shows the overlay and hooks a click. The click handlers may send
 * progress or an event ID to the server and wait for the reply; SingleGuideEnd then removes the
 * step and shows the next one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GuideWnd :BaseWnd
{
    private  delegate void UIClickCallBack();
    /// <summary>
    /// Holds the handler that a click on the step's target button runs through FirstUIClickTask;
    /// UpdateInfo sets it to UIClickTask, and LineShutDown or the closed-window path in
    /// UIClickTaskRespone set it to null.
    /// </summary>
    private  event UIClickCallBack newUIClickCallBackEvent;

    /// <summary>
    /// Overlay panel holding the four mask sprites, the dialogue boxes, the model anchors and the
    /// replacement button; OnOpen finds it when it is still unset, and GuideStart fetches it again.
    /// </summary>
    GuidePanel myGuide;
    /// <summary>
    /// Step currently shown; InitGuideData sets it, and every completion path sets it to null
    /// before SingleGuideEnd, so FixedUpdate does nothing while it is null.
    /// </summary>
    private GuideUnit NowGuide;
    /// <summary>
    /// Counter raised by GuideBigSave and by each FixedUpdate pass that reaches the OpenWnd check;
    /// only the value 1 lets that check pre-open NowGuide.OpenWnd, and UpdateInfo tests the same
    /// value together with GuideID 0.
    /// </summary>
    public int GuideLogTime;
    /// <summary>
    /// Static, so it is shared by all instances and survives reopening the window; each list loses
    /// its head as steps finish, and an empty list marks a chain that is used up.
    /// </summary>
    public static Dictionary<int, List<GuideUnit>> myGuideList = new Dictionary<int, List<GuideUnit>>();
    /// <summary>
    /// Key of the chain being run; -1 makes GuideRespone hide the overlay, and SendSaveNewHandMsg
    /// sends this value as saved progress.
    /// </summary>
    public int NowBigSaveID = -1;
    /// <summary>
    /// Static; InitGuideData sets it from the current step's closeWnd each time it runs.
    /// </summary>
    public static string CloseWndName = string.Empty;
    /// <summary>
    /// Gate for the per-frame checks in FixedUpdate: set when a step is prepared or by
    /// StarWaitingSucess, and cleared once the step is shown, deferred to a battle, handed to
    /// WaitingWnd or a scene switch is started.
    /// </summary>
    bool GuideBegain = false;
    /// <summary>
    /// Seconds counted against the step's DelayTime while its other conditions hold; reset to 0 for
    /// each step.
    /// </summary>
    float TimeDis = 0;
    /// <summary>
    /// True while a save-progress request waits for its reply; it blocks step completion and drives
    /// the 30-second timeout in FixedUpdate.
    /// </summary>
    bool IsConnect = false;
    /// <summary>
    /// True while WaitingWnd waits on behalf of a WillWating step; WaitingSucess clears it and
    /// completes the step.
    /// </summary>
    bool IsWaiting = false;
    /// <summary>
    /// True while a newhand-event request waits for its reply; GoBackEventHandle clears it and runs
    /// the step's click handler again.
    /// </summary>
    public bool IsSendEventHandle = false;
    /// <summary>
    /// Portrait model instances for the two dialogue boxes; each step destroys and rebuilds them.
    /// </summary>
    private GameObject Modle1;
    private GameObject Modle2;
    /// <summary>
    /// Pet wrappers that produced Modle1 and Modle2; set to null together with them on each step.
    /// </summary>
    Pet Apet1;
    Pet Apet2;
    /// <summary>
    /// Set to 205 when a step carries that event ID; InitGuideData never resets it, so it keeps
    /// that value once set.
    /// </summary>
    public int sendHandleEventID = 0;
    /// <summary>
    /// Effect objects spawned for the current step, in EffectList order; the drag animation in
    /// UpdateInfo uses indexes 0, 1 and 2, and GuideRespone destroys them all before the next step.
    /// </summary>
    List<GameObject> allEffectObj = new List<GameObject>();

    /// <summary>
    /// Title for the reward window, taken from the step's TipUILocalID or from a default UILocal
    /// text; GuideAward reads it.
    /// </summary>
    string title=string.Empty;
    /// <summary>
    /// Fight report copied from the step's isNormalFake; steps without one leave it unchanged until
    /// clearGuideFight.
    /// </summary>
    string fakeFight = string.Empty;
    /// <summary>
    /// Timeout clock for pending server replies. The value 1.111F acts as an idle marker: the send
    /// methods reset it to 0 only while it still holds the marker, and FixedUpdate shows the
    /// relogin tip once it passes 30. When both reply flags are set, each frame adds deltaTime
    /// twice.
    /// </summary>
    float tiptok = 1.111F;
    /// <summary>
    /// Binds the centre anchor to the UI camera and loads the guide table if it is still empty; the
    /// first time the panel is found it is moved to z -2000.
    /// </summary>
    protected override void OnOpen()
    {
        Transform anchor = WndRootGameobject.transform.Find("Anchor-Center");
        anchor.GetComponent<UIAnchor>().uiCamera = GameApp.GetUIManager().GetUICamera();
        GuideInit();
        if (myGuide == null)
        {
            myGuide = WndRootGameobject.GetComponentInChildren<GuidePanel>();
            myGuide.gameObject.transform.localPosition = new Vector3(0, 0, -2000);
        }
    }

    /// <summary>
    /// Returns null between steps, because every completion path clears NowGuide before advancing.
    /// </summary>
    public GuideUnit GetNowGuideOn()
    {
        return NowGuide ;
    }


    /// <summary>
    /// Opens the reward window from this window and shows listAward under the title resolved for
    /// the most recent step.
    /// </summary>
    public void GuideAward(List<DBRewardRuleItemData> listAward,int thisflag=0)
    {
        GameApp.GetUIManager().OpenWnd("ActiveRewardWnd", "GuideWnd", true);
        ActiveRewardWnd.Instance.Show(title, listAward, ActiveRewardWnd.WinStyle.Blue);
    }

    /// <summary>
    /// Loads the chain table only while it is empty. Because the table is static and chains only
    /// shrink, a chain that still has keys is never reloaded, and its consumed state is kept.
    /// </summary>
    public void GuideInit()
    {

        if (myGuideList.Count == 0)
        {
            Debuger.Log("GuideInit() &&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&myGuideList.Count == 0");
            myGuideList = DBManager.GetDBGuide().GetGuideDoc();
        }
    }

    public void SetGuideActive(bool IsActive)
    {
        WndRootGameobject.SetActive(IsActive);
    }

    /// <summary>
    /// Acts only for newbies. It counts a log tick and, if a save-progress request is pending,
    /// treats this call as the reply: IsConnect is cleared first because UIClickTaskRespone returns
    /// early while it is set.
    /// </summary>
    public void GuideBigSave(int LevelID)
    {

        if (!GameApp.Instance().NewBie)
        {
            return;
        }
        GuideLogTime++;

        if (IsConnect)
        {
            IsConnect = false;
            UIClickTaskRespone();

        }
    }
    /// <summary>
    /// Turns the four dimming sprites around the highlight off when the step has hideback and on
    /// otherwise; with no current step they keep their state.
    /// </summary>
    public void SetAlphClose()
    {
        if (NowGuide!=null)
        {
            if (NowGuide.hideback)
            {
                myGuide.bottom.GetComponent<UISprite>().enabled = false;
                myGuide.right.GetComponent<UISprite>().enabled = false;
                myGuide.top.GetComponent<UISprite>().enabled = false;
                myGuide.left.GetComponent<UISprite>().enabled = false;
            }
            else
            {
                myGuide.bottom.GetComponent<UISprite>().enabled = true;
                myGuide.right.GetComponent<UISprite>().enabled = true;
                myGuide.top.GetComponent<UISprite>().enabled = true;
                myGuide.left.GetComponent<UISprite>().enabled = true;
            }
        }
       
    }
    /// <summary>
    /// Starts a chain by ID, for newbies only. The panel is fetched again and moved back to z -2000
    /// because UITaskOnlyForTalk moves it to -1800.
    /// </summary>
    public void GuideStart(int StartID)
    {
        if (!GameApp.Instance().NewBie)
        {
            return;
        }

        // A chain that exists but is already used up is replaced by the main progress step; if
        // that step is itself the used-up chain it is not replaced again.
        if (myGuideList.ContainsKey(StartID) && myGuideList[StartID].Count == 0 && StartID != DBGuide.GameNowGuideStep)
        {
            GuideStart(DBGuide.GameNowGuideStep);
            return;
        }
        // Opens and shows the window early for side-line chain IDs, before the lookup below.
        otherLineGuideStartDetect(StartID);

        myGuide = WndRootGameobject.GetComponentInChildren<GuidePanel>();
        myGuide.gameObject.transform.localPosition = new Vector3(0, 0, -2000);

        // A known ID becomes the current chain and its first step is shown; an unknown ID closes
        // the guide window if it is open.
        if (myGuideList.ContainsKey(StartID))
        {
            NowBigSaveID = StartID;
            GuideRespone(NowBigSaveID);
        }
        else
        {
            Debuger.LogWarning("Not In dictory++++++++");
            if (GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("GuideWnd");
            }
        }
    }
    /// <summary>
    /// 由于提前打开一些界面
    /// </summary>
    void otherLineGuideStartDetect(int ID)
    {
       
        // Acts only for IDs listed in DBGuide.otherLineDic and only for newbies: it loads the
        // table and opens the guide window if that window is closed, then forces the root visible,
        // which also hides the HUD's arrowDown child.
        if (DBGuide.otherLineDic.Contains(ID)&&GameApp.Instance().NewBie)
        {
            if (!GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen())
            {
                GuideInit();
                GameApp.GetUIManager().OpenWnd("GuideWnd", false, true);
            }
            
            ShowWndRoot();

           
  
        }
        Debuger.LogWarning(ID + "*************************************************************************otherLineGuideStartDetect" + ID);


    }
    /// <summary>
    /// Shows the first remaining step of chain iD. It returns false when iD is -1, when the guide
    /// window is closed, when the chain is unknown (which also closes the window) or when
    /// NeedCloseWnd asks for closing. Otherwise it returns true, even when the chain is empty and
    /// the overlay is only hidden. NowBigSaveID is set before the open check, so a closed window
    /// still records the chain.
    /// </summary>
    public bool GuideRespone(int iD, bool NeedCloseWnd = false)
    {
        if (iD == -1)
        {
            HideWndRoot();
            return false;
        }
        NowBigSaveID = iD;
        if (!GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen())
        {
            return false;
        }
        if (!myGuideList.ContainsKey(iD))
        {
            Debuger.Log("!myGuideList.ContainsKey(iD)_________________________________iD != NowBigSaveID || !myGuideList.ContainsKey(iD)");
            GameApp.GetUIManager().CloseWnd("GuideWnd");
            return false;
        }

        // Destroys the previous step's effect objects before the NeedCloseWnd exit, so closing the
        // guide after a step leaves none of them behind.
        if (allEffectObj.Count > 0)
        {
            foreach (var effectObj in allEffectObj)
            {
                GameObject.DestroyImmediate(effectObj);
            }
            allEffectObj.Clear();
        }


        if (NeedCloseWnd)
        {
            GameApp.GetUIManager().CloseWnd("GuideWnd");
            return false;
        }




        // The head of the list is the current step; only SingleGuideEnd removes steps, always from
        // index 0.
        if (myGuideList[iD].Count > 0)
        {
            Debuger.Log("RealGOGuide++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++BigID" + iD + "SmallID" + myGuideList[iD][0].GuideID);

            InitGuideData(myGuideList[iD][0]);
        }
        else
        {
            HideWndRoot();
        }
        return true;

    }

    /// <summary>
    /// Lays out one step and resets the per-step timer and request flags. It then sets GuideBegain
    /// and, while the guide window is open, runs the same gates FixedUpdate uses. Any failing gate
    /// hides the overlay but leaves GuideBegain set, so later frames retry.
    /// </summary>
    public void InitGuideData(GuideUnit tempData)
    {

        TimeDis = 0;
        IsConnect = false;
        IsWaiting = false;
        IsSendEventHandle = false;
        tiptok = 1.111F;
        Debuger.Log(NowBigSaveID + "======tempData.GuideID______SmallID:" + tempData.GuideID + "=======NowBigSaveID______________________________BigID:" + NowBigSaveID + "TypeValue:" + tempData.GuideTypeValue);

        NowGuide = tempData;
        SetAlphClose();
        myGuide.touchScreenCloseText.SetActive(false);
        // Both dialogue colliders are shrunk to 1x1 here, and only the Talk branch below enlarges
        // one of them.
        myGuide.TextBack.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);
        myGuide.TextBack1.GetComponent<BoxCollider>().size = new Vector3(1, 1, 1);

        // Diban is shown only when the step defines a highlight; a zero leftBottomPos means it has
        // none.
        if (tempData.leftBottomPos != Vector3.zero)
        {
            myGuide.Diban.SetActive(true);
        }
        else
        {
            myGuide.Diban.SetActive(false);
        }

        // Step rectangles use a 960x640 space with its origin at the bottom-left. The top strip's
        // height is 640 minus the highlight's top, and the bottom strip's height is its bottom.
        // Example: leftBottomPos (100,200) and rightTopPos (300,400) give a top of 240, a bottom
        // of 200, a right strip 660 wide and a left strip 100 wide, both 200 tall at y -120.
        myGuide.top.localScale = new Vector3(1000, 640 - tempData.rightTopPos.y, 1);
        myGuide.bottom.localScale = new Vector3(1000, tempData.leftBottomPos.y, 1);

        myGuide.right.localPosition = new Vector3(480, -320 + tempData.leftBottomPos.y, 0);
        myGuide.right.localScale = new Vector3(960 - tempData.rightTopPos.x, tempData.rightTopPos.y - tempData.leftBottomPos.y, 1);

        myGuide.left.localPosition = new Vector3(-480, -320 + tempData.leftBottomPos.y, 0);
        myGuide.left.localScale = new Vector3(tempData.leftBottomPos.x, myGuide.right.localScale.y, 1);

        // Each effect is loaded by name from the GuideWnd prefab folder and added under the panel;
        // its EffectPos is shifted by (-480,-320) into centred coordinates at z -130, or at z -135
        // for finger prefabs.
        foreach (var effect in tempData.EffectList)
        {
            // On a drag step the Shouzhi name gets the Move suffix, so the moving prefab is
            // loaded; the name is changed on the stored effect, and the exact Shouzhi checks below
            // then no longer match it.
            if (effect.EffectName == "Shouzhi" && NowGuide.CanDragCard)
            {
                effect.EffectName += "Move";
            }
            GameObject ObjTemp = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/GuideWnd/" + effect.EffectName) as GameObject;
            GameObject NewObjTemp = NGUITools.AddChild(myGuide.gameObject, ObjTemp);
            if (effect.EffectName.Contains("Shouzhi"))
            {
                NewObjTemp.transform.localPosition = effect.EffectPos + new Vector3(-480, -320, -135);
            }
            else
            {
                NewObjTemp.transform.localPosition = effect.EffectPos + new Vector3(-480, -320, -130);
            }

            NewObjTemp.transform.localEulerAngles = effect.EffectAngle;
            // masker and yuanquan ignore EffectPos and are fitted to the highlight rectangle;
            // masker is 10 larger on each axis and placed 5 further left and down. Example: a
            // 200x200 highlight gives a 210x210 masker.
            if (effect.EffectName == "masker")
            {
                NewObjTemp.transform.localPosition = tempData.leftBottomPos + new Vector3(-485, -325, -130);
                NewObjTemp.transform.localScale = new Vector3(tempData.rightTopPos.x - tempData.leftBottomPos.x + 10, tempData.rightTopPos.y - tempData.leftBottomPos.y + 10, 1);
            }
            // The plain finger prefab is turned 180 degrees around Y and scaled to 2.5.
            if (effect.EffectName == "Shouzhi")
            {
                NewObjTemp.transform.localEulerAngles = new Vector3(0, 180, 0);
                NewObjTemp.transform.localScale = new Vector3(2.5F, 2.5F, 2.5F);
            }
            if (effect.EffectName == "yuanquan")
            {
                NewObjTemp.transform.localPosition = tempData.leftBottomPos + new Vector3(-480, -320, -130);
                NewObjTemp.transform.localScale = new Vector3(tempData.rightTopPos.x - tempData.leftBottomPos.x, tempData.rightTopPos.y - tempData.leftBottomPos.y, 1);
            }
            // Added before the arrow adjustments below; EffectList order decides which objects
            // UpdateInfo treats as indexes 0, 1 and 2.
            allEffectObj.Add(NewObjTemp);

            // On drag steps the arrow effects are turned 270 degrees around Y and given fixed
            // sizes.
            if (effect.EffectName == "UI_Arrow_1"  && NowGuide.CanDragCard)
            {
                NewObjTemp.transform.localEulerAngles = new Vector3(0, 270, 0);
                NewObjTemp.transform.localScale = new Vector3(80, 80, 1F);
            }

            if (effect.EffectName == "UI_Arrow_2" && NowGuide.CanDragCard)
            {
                NewObjTemp.transform.localEulerAngles = new Vector3(0, 270, 0);
                NewObjTemp.transform.localScale = new Vector3(30, 60, 1F);
            }

        }
        // Talk steps with GuideOver 0 show the tap-to-close hint. The 10x100 collider goes on the
        // first box when it has text and ifLight is 1; otherwise it goes on the second box.
        if (tempData.GuideType == "Talk")
        {
            if (NowGuide.GuideOver == 0)
            {
                myGuide.touchScreenCloseText.SetActive(true);
            }
            if (tempData.TextID != 0 && tempData.ifLight == 1)
            {
                myGuide.TextBack.GetComponent<BoxCollider>().size = new Vector3(10, 100, 1);
            }
            else
            {
                myGuide.TextBack1.GetComponent<BoxCollider>().size = new Vector3(10, 100, 1);
            }
        }
        // The name plate, name text and first text box are reset to their normal layout on each
        // step, because the GuideOver 1 branch below moves and widens them.
        myGuide.NameBackTrans.transform.localPosition = new Vector3(40, 69, -360);

        myGuide.NameText1.transform.localPosition = new Vector3(40, 78, -370);

        myGuide.TextBack.transform.localScale = new Vector3(320, 120, 1);
        myGuide.goOnButton.SetActive(false);


        // The previous portrait models are destroyed before new ones are built, so the model
        // anchors hold only the current step's speakers.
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

        Debuger.Log(tempData.GuideType + "@@@@@@@@@@@@@tempData.GuideType");
        if (tempData.TextID != 0)
        {
            // A face card ID of 999 is replaced by the first card in the player's collection whose
            // ID is one of the three listed; dictionary order decides which card that is. With no
            // match, 999 stays. The new ID is written back into the step.
            if (tempData.TalkOneFaceCardID == 999)
            {
                foreach (KeyValuePair<ulong, Pet> card in CardData.Instance().GetCardDic())
                {
                    if (card.Value.DBData.ID == 101501)
                    {
                        Debuger.Log("(((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((");
                        tempData.TalkOneFaceCardID = 101501;
                        break;
                    }
                    if (card.Value.DBData.ID == 101410)
                    {
                        Debuger.Log("(((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((2222222222222222222222222");
                        tempData.TalkOneFaceCardID = 101410;
                        break;
                    }
                    if (card.Value.DBData.ID == 101308)
                    {
                        Debuger.Log("(((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((((33333333333333333333333333");
                        tempData.TalkOneFaceCardID = 101308;
                        break;
                    }
                }
            }
            
            myGuide.TextBack.parent.gameObject.SetActive(true);

            myGuide.NameText1.text = string.Empty;
            // Localized text may carry a speaker name before a ^, and only the parts before the
            // first and second ^ are used. Example: "Guide^Hello" puts Guide on the name plate and
            // Hello in the box.
            string TempStr = GameApp.GetLocalization().GetText("GuideUILocal", tempData.TextID);
            if (TempStr.Contains("^"))
            {
                string[] nameAndLine = TempStr.Split('^');
                myGuide.NameText1.text = nameAndLine[0];
                myGuide.TextLabel.text = nameAndLine[1];
            }
            else
            {
                myGuide.TextLabel.text = TempStr;
            }
            


            // The portrait is built from the face card ID on the UI layer, moved to the
            // transparent render queue, placed under ModlePosition1 and later scaled to 230 and
            // turned 180 degrees around Y.
            Apet1 = new Pet(tempData.TalkOneFaceCardID, 0);
            Apet1.CreateInstance(GlobalSetting.Layer.UILayer);
            Apet1.RendererComp.MoveToTransparentQueue();
            Modle1 = Apet1.m_ObjInstance;
            Modle1.transform.parent = myGuide.ModlePosition1;
            Modle1.transform.localPosition = new Vector3(10, -60, -230);

            // x and y come from TextPosition; ifLight 1 puts the box at z -100, and any other
            // value puts it at z 330.
            if (tempData.ifLight == 1)
            {
                myGuide.TextBack.parent.localPosition = new Vector3(tempData.TextPosition.x, tempData.TextPosition.y, -100);
            }
            else
            {
                myGuide.TextBack.parent.localPosition = new Vector3(tempData.TextPosition.x, tempData.TextPosition.y, 330);
            }

            Modle1.transform.localScale = new Vector3(230, 230, 230);
            Modle1.transform.localEulerAngles = new Vector3(0, 180, 0);
            // The step's clip plays only when a name is given and the model's Animation has that
            // clip.
            if (NowGuide.AniCross1 != string.Empty && Modle1.GetComponent<Animation>().GetClip(NowGuide.AniCross1))
            {
                Modle1.GetComponent<Animation>().Play(NowGuide.AniCross1);
            }


            // GuideOver 1 switches to a wide layout: the model is larger and moved, the name plate
            // goes to x 480, the text box widens to 766 and the continue button is shown.
            if (NowGuide.GuideOver == 1)
            {
                Modle1.transform.localScale = new Vector3(290, 290, 290);
                Modle1.transform.localPosition = new Vector3(50, -60, -230);

                myGuide.NameBackTrans.transform.localPosition = new Vector3(480, 69, -360);
                myGuide.NameText1.transform.localPosition = new Vector3(480, 78, -370);
                myGuide.TextBack.transform.localScale = new Vector3(766, 120, 1);
                myGuide.goOnButton.SetActive(true);
            }
        }
        else
        {
            myGuide.TextBack.parent.gameObject.SetActive(false);
            Debuger.Log("tempData.TextID0 == 0tempData.TextID0 == 0tempData.TextID0 == 0tempData.TextID0 == 0tempData.TextID0 == 0");
        }

        // The second speaker works like the first, using TextID1, TalkTwoFaceCardID,
        // ModlePosition2, ifLight1 and TextPosition1, with its model at x -10; there is no
        // GuideOver layout for it.
        if (tempData.TextID1 != 0)
        {
            if (tempData.TalkTwoFaceCardID == 999)
            {
                foreach (KeyValuePair<ulong, Pet> card in CardData.Instance().GetCardDic())
                {
                    if (card.Value.DBData.ID == 101501)
                    {
                        tempData.TalkTwoFaceCardID = 101501;
                        break;
                    }
                    if (card.Value.DBData.ID == 101410)
                    {
                        tempData.TalkTwoFaceCardID = 101410;
                        break;
                    }
                    if (card.Value.DBData.ID == 101308)
                    {
                        tempData.TalkTwoFaceCardID = 101308;
                        break;
                    }
                }
            }


            myGuide.TextBack1.parent.gameObject.SetActive(true);
            myGuide.NameText2.text = string.Empty;
            string TempStr = GameApp.GetLocalization().GetText("GuideUILocal", tempData.TextID1);
            if (TempStr.Contains("^"))
            {
                string[] nameAndLine = TempStr.Split('^');
                myGuide.NameText2.text = nameAndLine[0];
                myGuide.TextLabel1.text = nameAndLine[1];
            }
            else
            {
                myGuide.TextLabel1.text = TempStr;
            }





            Apet2 = new Pet(tempData.TalkTwoFaceCardID, 0);
            Apet2.CreateInstance(GlobalSetting.Layer.UILayer);
            Apet2.RendererComp.MoveToTransparentQueue();
            Modle2 = Apet2.m_ObjInstance;
            Modle2.transform.parent = myGuide.ModlePosition2;
            Modle2.transform.localPosition = new Vector3(-10, -60, -230);
            if (tempData.ifLight1 == 1)
            {
                myGuide.TextBack1.parent.transform.localPosition = new Vector3(tempData.TextPosition1.x,tempData.TextPosition1.y,-100);
            }
            else
            {
                myGuide.TextBack1.parent.transform.localPosition = new Vector3(tempData.TextPosition1.x, tempData.TextPosition1.y, 330);
            }

            Modle2.transform.localScale = new Vector3(230, 230, 230);
            Modle2.transform.localEulerAngles = new Vector3(0, 180, 0);
            if (NowGuide.AniCross2 != string.Empty && Modle2.GetComponent<Animation>().GetClip(NowGuide.AniCross2))
            {
                Modle2.GetComponent<Animation>().Play(NowGuide.AniCross2);
            }
       

        }
        else
        {
            myGuide.TextBack1.parent.gameObject.SetActive(false);
            Debuger.Log("tempData.TextID1 == 0tempData.TextID1 == 0tempData.TextID1 == 0tempData.TextID1 == 0tempData.TextID1 == 0");
        }

        // With no TipUILocalID the reward title falls back to a fixed UILocal text.
        if (tempData.TipUILocalID != string.Empty)
        {
            title = GameApp.GetLocalization().GetText("UILocal", tempData.TipUILocalID);
        }
        else
        {
            title = GameApp.GetLocalization().GetText("UILocal", 20578);
        }
        // An empty isNormalFake leaves the previous fight report in place.
        if (tempData.isNormalFake!=string.Empty)
        {
            fakeFight = tempData.isNormalFake;
        }
        if (tempData.NewHandleEventID == 205)
        {
            sendHandleEventID = 205;
        }

        CloseWndName = tempData.closeWnd;
        GuideBegain = true;//准备开始


        // The gates below run only while the guide window is open; each failure hides the overlay
        // and leaves GuideBegain set, so FixedUpdate retries on later frames.
        if (!GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen())
        {
            return;
        }


        // Side-line chains attach their replacement-button handlers as soon as the step is built.
        if (DBGuide.otherLineDic.Contains(NowBigSaveID))
        {
            Debuger.Log("DBGuide.otherLineDic.Contains(NowBigSaveID)!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!" + NowBigSaveID);
            otherLineGuideDetect();
            
        }
        // The target window must exist, be open, have a root and be active in the hierarchy.
        if (NowGuide.ExcuteWnd != string.Empty)
        {
            if (GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd) == null)
            {
                Debuger.Log("NotFindWnd" + NowGuide.ExcuteWnd);
                HideWndRoot();
                return;
            }
            if (GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd).IsClose())
            {
                Debuger.Log("windIs Close" + NowGuide.ExcuteWnd);
                HideWndRoot();
                return;
            }

            if (GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd).WndRootGameobject == null)
            {
                Debuger.Log("WndRootGameobject==null" + NowGuide.ExcuteWnd);
                HideWndRoot();
                return;
            }
            if (!GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd).WndRootGameobject.activeInHierarchy)
            {
                Debuger.Log("WndRootGameobject.activeInHierarchy==false" + NowGuide.ExcuteWnd);
                HideWndRoot();
                return;
            }
        }

        if (NowGuide.FindButton != string.Empty && GameObject.Find(NowGuide.FindButton) == null)
        {
            HideWndRoot();
            return;
        }

        // With TimeDis just reset to 0, any positive DelayTime hides the overlay here or at the
        // next check whether or not the button is found, so the delay is always counted in
        // FixedUpdate.
        if (GameObject.Find(NowGuide.ExcuteButton))
        {
            Debuger.Log(NowGuide.ExcuteButton);
            if (TimeDis < NowGuide.DelayTime)
            {
                HideWndRoot();
                return;
            }
        }

        if (NowGuide.DelayTime > 0)
        {
            HideWndRoot();
            return;
        }

        // Progress gates: the highest cleared level must reach PushMapNeedLevelID (0 turns this
        // gate off), and the role's level must reach needplayerlevel.
        if (NowGuide.PushMapNeedLevelID != 0 && (long)LevelData.Instance().MaxLevelID < NowGuide.PushMapNeedLevelID)
        {
            HideWndRoot();
            return;
        }
        if (GameApp.GetMainRole().Level < NowGuide.needplayerlevel)
        {
            HideWndRoot();
            return;
        }
        // Star gate: the star count ZhandouWnd reports for StarMapID must be at least StarNum.
        if (NowGuide.StarMapID != 0)
        {
            ZhandouWnd wnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
            if (wnd.CountMapStar(NowGuide.StarMapID) < NowGuide.StarNum)
            {
                HideWndRoot();
                return;
            }
        }



    }

    /// <summary>
    /// Turns FixedUpdate's per-step checks back on after something cleared GuideBegain, for example
    /// the battle deferral or the draw-card wait.
    /// </summary>
    public void StarWaitingSucess()
    {
        Debuger.Log("StarWaitingSucess_______________StarWaitingSucess_______________StarWaitingSucess________________StarWaitingSucess");
        GuideBegain = true;
    }

    /// <summary>
    /// Ends the wait started by a WillWating step and tries completion again; UIClickTaskRespone
    /// still returns while a save reply is pending.
    /// </summary>
    public void WaitingSucess()
    {
        Debuger.Log("WaitingSucessWaitingSucessWaitingSucess_______________");
        IsWaiting = false;
        UIClickTaskRespone();
    }



    /// <summary>
    /// Hides the overlay and, if WaitingWnd is closed, opens it in its special mode; WaitingWnd is
    /// then asked to detect when the guide can start again. FixedUpdate uses this after requesting
    /// draw-card data.
    /// </summary>
    void OpenSceneWaiting()
    {
        HideWndRoot();
        WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (wnd.IsClose())
        {
            wnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true);
        }
        wnd.SetStartGuideDetect();
    }

    /// <summary>
    /// Only deactivates the root; the step and its flags stay as they are, so FixedUpdate can show
    /// it again.
    /// </summary>
    private void HideWndRoot()
    {
        if (WndRootGameobject != null && WndRootGameobject.activeInHierarchy)
        {
            WndRootGameobject.SetActive(false);
        }
    }

    /// <summary>
    /// Also hides the HUD's arrowDown child when the HUD is open; SingleGuideEnd shows the arrow
    /// again when a chain finishes.
    /// </summary>
    private void ShowWndRoot()
    {
        HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        if (wnd.IsOpen() && wnd.WndRootGameobject.transform.Find("arrowDown"))
        {
            wnd.WndRootGameobject.transform.Find("arrowDown").gameObject.SetActive(false);
        }
        if (WndRootGameobject != null && !WndRootGameobject.activeInHierarchy)
        {
            WndRootGameobject.SetActive(true);
        }
    }

    /// <summary>
    /// Every fixed step it hides any SpriteArrow while the overlay is active and advances the reply
    /// timeouts. Then, only with a current step and GuideBegain set, it checks the step's gates in
    /// order. The result is to hide, defer, switch scene, pre-open a window or show the step. The
    /// level, battle and scene checks come before the guide-window check, so they act even while
    /// the window is closed.
    /// </summary>
    public override void FixedUpdate()
    {
        if (WndRootGameobject != null&&WndRootGameobject.activeInHierarchy&& GameObject.Find("SpriteArrow"))
        {
            GameObject.Find("SpriteArrow").SetActive(false);
        }

        // If no save reply arrives within 30 seconds, a touch tip appears whose callback exits
        // through MenuWnd; the flag is dropped, so the tip is shown only once per request.
        if (IsConnect)
        {
            tiptok += Time.deltaTime;
            if (tiptok > 30)
            {
                tiptok = 1.111F;
                GameApp.GetUIManager().PopTouchTipsWnd(ReLogin, "66", string.Empty, "3");
                IsConnect=false;
               
            }
        }

        // Same timeout for a pending newhand-event reply; it shares tiptok with the save timeout.
        if (IsSendEventHandle)
        {
            tiptok += Time.deltaTime;
            if (tiptok > 30)
            {
               
                tiptok = 1.111F;
                GameApp.GetUIManager().PopTouchTipsWnd(ReLogin, "66", string.Empty, "3");
                IsSendEventHandle = false;
            }
        }
        if (NowGuide ==null)
        {
            return;
        }
        if (!GuideBegain)//没有开始
        {
            return;
        }
        if (NowGuide.PushMapNeedLevelID != 0 && (long)LevelData.Instance().MaxLevelID < NowGuide.PushMapNeedLevelID)
        {
           
            HideWndRoot();
            return;
        }
        if (GameApp.GetMainRole().Level < NowGuide.needplayerlevel)
        {
          
            HideWndRoot();
            return;
        }

        // A head step flagged waitforbattle is paused once. The flag is cleared on both the stored
        // head and NowGuide, the gate is dropped and the overlay is hidden. Only StarWaitingSucess
        // or a new InitGuideData sets GuideBegain again.
        if (myGuideList[NowBigSaveID][0].waitforbattle)
        {
            myGuideList[NowBigSaveID][0].waitforbattle = false;
            NowGuide.waitforbattle = false;
            GuideBegain = false;
            HideWndRoot();
            return;
        }
        
        if (NowGuide.StarMapID != 0)
        {
            ZhandouWnd wnd = GameApp.GetUIManager().GetWnd("ZhandouWnd") as ZhandouWnd;
            if (wnd.CountMapStar(NowGuide.StarMapID) < NowGuide.StarNum)
            {
                HideWndRoot();
                return;
            }
        }


        // With ForceScene HUDWnd, and with neither that window nor BattleWnd open, all windows are
        // closed and the login scene moves to LobbyScene; without a login scene the method just
        // returns and retries next frame.
        if (NowGuide.ForceScene == "HUDWnd" && !GameApp.GetUIManager().GetWnd(NowGuide.ForceScene).IsOpen() && !GameApp.GetUIManager().GetWnd("BattleWnd").IsOpen())
        {
            LoginScene scene = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
            if (null != scene)
            {
                GameApp.GetUIManager().CloseAllWnd();
                scene.GoSubScene("LobbyScene",PreviousSceneEnum.eLogin3D);
                GuideBegain = false;
            }
         
            return;
        }

        // ForceScene ZhandouWnd follows the same rule but goes to LoginScene.
        if (NowGuide.ForceScene == "ZhandouWnd" && !GameApp.GetUIManager().GetWnd(NowGuide.ForceScene).IsOpen() &&!GameApp.GetUIManager().GetWnd("BattleWnd").IsOpen())
        {
            LoginScene scene =GameApp.GetScenesManager().GetLoginScene() as LoginScene;
            if (null != scene)
            {
                Debuger.Log("&*&*&*&*&*&*&*&&*&*&*&*&*&*&&*&**&**+NowGuide.ForceScene == ZhandouWnd");
                GameApp.GetUIManager().CloseAllWnd();
                scene.GoSubScene("LoginScene", PreviousSceneEnum.eLogin3D);
                GuideBegain = false;
            }
            
            return;
        }



        if (!GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen())
        {
            return;
        }

        // Bumping GuideLogTime first makes this happen once. ChouJiangWnd is not opened directly:
        // draw data is requested, the checks are paused and WaitingWnd takes over.
        if (GuideLogTime == 1 && NowGuide.OpenWnd != string.Empty && !GameApp.GetUIManager().GetWnd(NowGuide.OpenWnd).IsOpen())//做一些需要事先打开一些界面的操作
        {
            Debuger.Log("GameApp.GetUIManager().OpenWnd(NowGuide.OpenWnd, true, true)&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&" + NowGuide.OpenWnd);
           
            GuideLogTime++;
            if (NowGuide.OpenWnd == "ChouJiangWnd")
            {
                GuideBegain = false;
                GameApp.GetNetManager().SendTReqMyDrawCardData();
                OpenSceneWaiting();
            }
            else
            {
                GameApp.GetUIManager().OpenWnd(NowGuide.OpenWnd, true, true);
            }

            return;
        }
        GuideLogTime++;

        if (NowGuide.GuideType == "UI")
        {
            if (NowGuide.ExcuteWnd != string.Empty)
            {
                if (GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd) == null)
                {
                    HideWndRoot();
                    return;
                }
                if (GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd).IsClose())
                {
                    HideWndRoot();
                    return;
                
                }

                if (GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd).WndRootGameobject == null)
                {
                    HideWndRoot();
                    return;
                }
                if (!GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd).WndRootGameobject.activeInHierarchy)
                {
                    HideWndRoot();
                    return;
                }
            }

            if (NowGuide.FindButton != string.Empty && GameObject.Find(NowGuide.FindButton) == null)
            {
                HideWndRoot();
                return;
            }

            // The replacement button lives on this panel, so it is not looked up in the scene;
            // UpdateInfo binds its handler.
            if (NowGuide.ExcuteButton == "GuideExploreReplaceButton")
            {
                this.UpdateInfo();
                return;
            }
            if (GameObject.Find(NowGuide.ExcuteButton))//执行的按钮
            {
                UpdateInfo();
             
            }
            else
            {
                // A missing target button hides the overlay, and the step is tried again next
                // frame.
                HideWndRoot();
            }
        }

        if (NowGuide.GuideType == "Talk")
        {
            if (NowGuide.ExcuteWnd != string.Empty)
            {
                if (GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd) ==null)
                {
                    HideWndRoot();
                    return;
                }
                if (GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd).IsClose())
                {
                    HideWndRoot();
                    return;
                }

                if (GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd).WndRootGameobject == null)
                {
                    HideWndRoot();
                    return;
                }
                if (!GameApp.GetUIManager().GetWnd(NowGuide.ExcuteWnd).WndRootGameobject.activeInHierarchy)
                {
                    HideWndRoot();
                    return;
                }
            }

            if (NowGuide.FindButton != string.Empty && GameObject.Find(NowGuide.FindButton) == null)
            {
                HideWndRoot();
                return;
            }

            // Talk steps count their delay here; while waiting, the overlay stays hidden and
            // GuideColliderWnd is kept open, and once the delay has passed that window is closed.
            TimeDis += Time.deltaTime;
            if (TimeDis < NowGuide.DelayTime)
            {
                HideWndRoot();
                if (GameApp.GetUIManager().GetWnd("GuideColliderWnd").IsClose())
                {
                    GameApp.GetUIManager().OpenWnd("GuideColliderWnd", true, true);
                }
                return;
            }
            else
            {
                if(GameApp.GetUIManager().GetWnd("GuideColliderWnd").IsOpen())
                {
                    GameApp.GetUIManager().CloseWnd("GuideColliderWnd");
                }
            }
            
            

            // Both text boxes get the Talk handler; UIClickTaskRespone and UITaskOnlyForTalk
            // remove it from both.
            UIEventListener.Get(myGuide.TextBack.gameObject).onClick += UITaskOnlyForTalk;
            UIEventListener.Get(myGuide.TextBack1.gameObject).onClick += UITaskOnlyForTalk;

            Debuger.Log("NowGuide.GuideID" + NowGuide.GuideID + "NowGuide.ExcuteButton" + NowGuide.ExcuteButton + "NowGuide.FindButton" + NowGuide.FindButton + "NowGuide.DelayTime" + NowGuide.DelayTime + "NowGuide.GuideTypeValue" + NowGuide.GuideTypeValue);
            ShowWndRoot();
            // Clearing the gate makes the show-and-hook steps above run once per step.
            GuideBegain = false;


        }
    }

    /// <summary>
    /// Shows a UI step once its delay has run. It counts TimeDis, applies the sort filters, binds
    /// the replacement button when needed and enables the target's collider. It then animates the
    /// drag hint or hooks the target's click. GuideBegain is cleared last, so the hook is added
    /// once; early returns leave it set for a retry.
    /// </summary>
    void UpdateInfo()
    {
       
       

        // Step 0 on the first log tick skips its delay; moving GuideLogTime to 2 keeps this from
        // happening again.
        if (GuideLogTime == 1 && NowGuide.GuideID == 0)
        {
            NowGuide.DelayTime = 0;
            GuideLogTime = 2;
        }
        TimeDis += Time.deltaTime;
        if (TimeDis < NowGuide.DelayTime)
        {
            HideWndRoot();

            if (GameApp.GetUIManager().GetWnd("GuideColliderWnd").IsClose())
            {
                GameApp.GetUIManager().OpenWnd("GuideColliderWnd", true, true);
            }
            return;
        }
        else
        {
            if (GameApp.GetUIManager().GetWnd("GuideColliderWnd").IsOpen())
            {
                GameApp.GetUIManager().CloseWnd("GuideColliderWnd");
            }
        }

        // A non-zero SortConfig sets the race, rank and other sort filters from its x, y and z,
        // truncated to ints.
        if (NowGuide.SortConfig != Vector3.zero)
        {
            sortText.CurrentRace = (int)NowGuide.SortConfig.x;
            sortText.CurrentRank = (int)NowGuide.SortConfig.y;
            sortText.CurrentOther = (int)NowGuide.SortConfig.z;
        }
     
        // If the replacement button cannot be bound (ExploreWnd closed or no monster event), the
        // step waits; GuideBegain stays set, so the next frame tries again.
        if (NowGuide.ExcuteButton == "GuideExploreReplaceButton" && !otherLineGuideDetect())
        {
            return;
        }
        // Turns off dragging of the ZhanDouWnd list while the step is shown.
        if (GameObject.Find("ZhanDouWndPanel/listPanel") != null)
        {
            GameObject.Find("ZhanDouWndPanel/listPanel").GetComponent<UIDraggablePanel>().enabled = false;
        }
        Debuger.Log("NowGuide.ExcuteButton" + NowGuide.ExcuteButton + "NowGuide.FindButton" + NowGuide.FindButton + "NowGuide.DelayTime" + NowGuide.DelayTime + "NowGuide.GuideTypeValue" + NowGuide.GuideTypeValue);
        ShowWndRoot();
        // enableBox turns on a BoxCollider found on the target button.
        if (NowGuide.enableBox && GameObject.Find(NowGuide.ExcuteButton).GetComponent<BoxCollider>())
        {
            Debuger.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
            GameObject.Find(NowGuide.ExcuteButton).GetComponent<BoxCollider>().enabled = true;
        }
        // On drag steps the role list's MoveScale is zeroed, the first effect's TweenScale is
        // stopped, and that effect is tweened in world space to DragEndCard over 3 seconds in a
        // loop. With at least three effects, the third one looks at the card at the second
        // effect's depth. ComfirmDrag, not a click, completes the step.
        if (NowGuide.CanDragCard)
        {
            if (GameObject.Find("SelectRolePanel/SelectRoleBackPanel/SelectRoleList"))
            {
                GameObject.Find("SelectRolePanel/SelectRoleBackPanel/SelectRoleList").GetComponent<UIcenterPosition>().MoveScale = Vector3.zero;
            }
          
            Vector3 CardPos = GameObject.Find(NowGuide.DragEndCard).transform.position;
            allEffectObj[0].transform.GetComponentInChildren<TweenScale>().enabled = false;
            if (allEffectObj.Count >=3)
            {
                allEffectObj[2].transform.LookAt(new Vector3(CardPos.x, CardPos.y, allEffectObj[1].transform.position.z));
            }
          

            iTween.MoveTo(allEffectObj[0], iTween.Hash("position", new Vector3(CardPos.x, CardPos.y, allEffectObj[0].transform.position.z), "time", 3f,"islocal",false, "loopType", iTween.LoopType.loop, "easeType", iTween.EaseType.easeOutExpo));
        }
        else
        {
            Debuger.Log(GameObject.Find(NowGuide.ExcuteButton).name);
            // Clicks on the target run FirstUIClickTask, which calls newUIClickCallBackEvent;
            // because LineShutDown sets that to null, a listener left behind does nothing.
            UIEventListener.Get(GameObject.Find(NowGuide.ExcuteButton)).onClick += FirstUIClickTask;
            newUIClickCallBackEvent = UIClickTask;
        }
        GuideBegain = false;
    }



    /// <summary>
    /// Removes the finished head step and shows the next one through GuideRespone. When that
    /// empties the chain, NextGuide chooses the next chain: -1 or a side-line ID falls back to
    /// DBGuide.GameNowGuideStep, any other value is used directly, and the HUD arrow returns.
    /// Example: one step left in chain 3 with NextGuide 4 moves to chain 4's first step. An already
    /// empty chain does nothing.
    /// </summary>
    private void SingleGuideEnd(int NextGuide,bool isColseWnd =false)
    {
        if (myGuideList[NowBigSaveID].Count > 0)
        {
            myGuideList[NowBigSaveID].RemoveAt(0);
            if (myGuideList[NowBigSaveID].Count == 0)
            {
                if (NextGuide == -1 || DBGuide.otherLineDic.Contains(NextGuide))//-1表示新手指导强制结束
                {
                    NowBigSaveID = DBGuide.GameNowGuideStep;
                    Debuger.Log(NowBigSaveID + "NowBigSaveIDNowBigSaveIDNowBigSaveIDNowBigSaveIDNowBigSaveIDNowBigSaveIDNowBigSaveID");
                }
                else
                {
                    NowBigSaveID = NextGuide;
                }
                HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
                wnd.SetArrowDownShow();
            }
            GuideRespone(NowBigSaveID, isColseWnd);
        }
    }

    /// <summary>
    /// Listener on the target button that forwards to whatever newUIClickCallBackEvent holds; it
    /// does nothing once that has been cleared.
    /// </summary>
    private void FirstUIClickTask(GameObject go)
    {

        if (newUIClickCallBackEvent != null)
        {
            newUIClickCallBackEvent();
        }
        Debuger.Log("*&*(&*&*(&(&(&(&*(&*(&*&(&*(&(&*(&(&*(&(&*(&*(&*(&*(&(&*&(&*(&*((&(^^^^^^^^^" + go.name + "^^^^^^^^^*&*(&(&*(&*(&*(&*(&(&*&(&*(&*((&(");
    }

    /// <summary>
    /// Finishes the current step after a save reply or a wait has ended, and returns while either
    /// is still pending. IsClose and NextGuide are read before NowGuide is set to null, because
    /// SingleGuideEnd needs them.
    /// </summary>
    private void UIClickTaskRespone()
    {
        Debuger.Log("IsConnect====" + IsConnect + "IsWaiting=====" + IsWaiting + "NowGuide.GuideTypeValue=======" + NowGuide.GuideTypeValue);
        if (IsConnect || IsWaiting )
        {
            return;
        }
       
        bool NeedCloseWnd = NowGuide.IsClose;
        int NextGuide = NowGuide.NextGuide;
        // When the window is already closed its panel is gone, but the step's button listener and
        // click callback live outside it and are detached before the step list is advanced.
        if (!GameApp.GetUIManager().GetWnd("GuideWnd").IsOpen())
        {
            newUIClickCallBackEvent = null;
            if (GameObject.Find(NowGuide.ExcuteButton))
            {
                UIEventListener.Get(GameObject.Find(NowGuide.ExcuteButton)).onClick -= FirstUIClickTask;
            }
            // NextID -1 empties the rest of the chain, so the following SingleGuideEnd finds no
            // step to remove and shows nothing more.
            if (NowGuide.NextID == -1)
            {
                myGuideList[NowBigSaveID].Clear();
            }

            NowGuide = null;

            SingleGuideEnd(NextGuide, NeedCloseWnd);
            return;
        }
        if (NowGuide.GuideType == "Talk")
        {
            UIEventListener.Get(myGuide.TextBack.gameObject).onClick -= UITaskOnlyForTalk;
            UIEventListener.Get(myGuide.TextBack1.gameObject).onClick -= UITaskOnlyForTalk;
        }

        // Hooks are removed while NowGuide is still set, since LineShutDown looks up its button
        // names.
        LineShutDown();

        if (NowGuide.NextID == -1)
        {
            myGuideList[NowBigSaveID].Clear();
        }
        NowGuide = null;
        SingleGuideEnd(NextGuide, NeedCloseWnd);
    }

    /// <summary>
    /// Completion path for UI and drag steps. In order: a WillWating step starts the wait, an event
    /// ID is sent and blocks, then progress is saved and blocks. Only with nothing pending is the
    /// step taken down and the chain advanced. Replies come back through WaitingSucess,
    /// GoBackEventHandle and GuideBigSave.
    /// </summary>
    private void UIClickTask()
    {
        if (NowGuide ==null||NowGuide.GuideType=="Talk")
        {
            return;
        }

        if (NowGuide.WillWating)
        {
            // The flag is used up, so a repeated call does not start a second wait.
            NowGuide.WillWating = false;
            IsWaiting = true;
            HideWndRoot();
            WaitingWnd wnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
            wnd.SetGuideDetect();
        }

        // 205 is skipped here and in SendEventHandleID; InitGuideData stores it in
        // sendHandleEventID instead.
        if (NowGuide.NewHandleEventID != 0   && NowGuide.NewHandleEventID != 205)
        {
            SendEventHandleID();
        }
        // GoBackEventHandle later clears this flag and calls this method again; because
        // NewHandleEventID was zeroed on send, that second call goes on to the progress save.
        if (IsSendEventHandle)
        {
            return;
        }


        if (NowGuide.SendGuideToSever == 1)//发送新手进度
        {
            this.SendSaveNewHandMsg();
        }
        Debuger.Log("SendWillwating___________________" + IsWaiting +"IsConnect___________________"+IsConnect);
        // A pending wait or save reply stops here, and the step stays current until WaitingSucess
        // or GuideBigSave finish it.
        if (IsWaiting || IsConnect)
        {
            return;
        }
        LineShutDown();
        bool NeedCloseWnd = NowGuide.IsClose;
        int NextGuide = NowGuide.NextGuide;
        if (NowGuide.NextID == -1)
        {
            myGuideList[NowBigSaveID].Clear();
        }

        NowGuide = null;

        SingleGuideEnd(NextGuide, NeedCloseWnd);
    }

    /// <summary>
    /// Text-box click handler for Talk steps, also run again by GoBackEventHandle. It moves the
    /// panel to z -1800, sends any event ID and waits, then either saves progress (completion then
    /// comes through GuideBigSave and UIClickTaskRespone) or unhooks both boxes and advances
    /// directly.
    /// </summary>
    private void UITaskOnlyForTalk(GameObject go)
    {
        if (NowGuide.GuideType=="UI")
        {
            return;
        }
        myGuide.gameObject.transform.localPosition = new Vector3(0, 0, -1800);
        if (NowGuide.NewHandleEventID != 0  && NowGuide.NewHandleEventID !=205)
        {
           
            SendEventHandleID();
           
        }

        if (IsSendEventHandle)
        {
            return;
        }
        if (NowGuide.SendGuideToSever == 1)//发送新手进度
        {
            this.SendSaveNewHandMsg();
        }
        else
        {
            UIEventListener.Get(myGuide.TextBack.gameObject).onClick -= UITaskOnlyForTalk;
            UIEventListener.Get(myGuide.TextBack1.gameObject).onClick -= UITaskOnlyForTalk;

            bool NeedCloseWnd = NowGuide.IsClose;
            int NextGuide = NowGuide.NextGuide;

            if (NowGuide.NextID == -1)
            {
                myGuideList[NowBigSaveID].Clear();
            }
            NowGuide = null;
            SingleGuideEnd(NextGuide, NeedCloseWnd);
        }
    }

    /// <summary>
    /// Binds GuideExploreReplaceButton on the panel to handlers of ExploreWnd or of its first scene
    /// event. Side-line chains return true. Otherwise only steps that target the replacement button
    /// bind, and they return false when ExploreWnd is closed or a needed monster event is missing,
    /// which UpdateInfo treats as not ready. Any other step returns false.
    /// </summary>
    bool otherLineGuideDetect()
    {

        Debuger.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^");
        if (DBGuide.otherLineDic.Contains(NowBigSaveID))
        {
            // The GuideTypeValue string picks the handler; an unlisted value binds nothing, yet
            // the method still returns true.
            if (NowGuide.GuideTypeValue == "507")
            {
                myGuide.GuideExploreReplaceButton.SetActive(true);
                ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
                UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick += wnd.OnReturnBtnClicked;
            }

            if (NowGuide.GuideTypeValue == "48")
            {
                myGuide.GuideExploreReplaceButton.SetActive(true);
                ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
                MonsterEvent monsterEvent = (MonsterEvent)wnd.GetmExploreSceneMgr().GetEventsMgr().GetEvent(0);
                UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick += monsterEvent.OnChallangeBtnClicked;
            }

            return true;
        }

        if (NowGuide.ExcuteButton == "GuideExploreReplaceButton")
        {
            ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;
            if (wnd.IsClose())
            {
                return false;
            }
            if (NowGuide.GuideTypeValue == "1021002")
            {
                myGuide.GuideExploreReplaceButton.SetActive(true);
                UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick += wnd.OnExploreBtnClicked;
            }
            if (NowGuide.GuideTypeValue == "1021003")
            {
                myGuide.GuideExploreReplaceButton.SetActive(true);
                // The challenge binding needs event 0 of the explore scene; without it the method
                // returns false, so UpdateInfo retries on a later frame.
                if (wnd.GetmExploreSceneMgr().GetEventsMgr().GetEvent(0) != null)
                {
                    MonsterEvent monsterEvent = (MonsterEvent)wnd.GetmExploreSceneMgr().GetEventsMgr().GetEvent(0);
                    UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick += monsterEvent.OnChallangeBtnClicked;
                }
                else
                {
                    return false;
                }
            }
            if (NowGuide.GuideTypeValue == "1021006")
            {
                myGuide.GuideExploreReplaceButton.SetActive(true);
                if (wnd.GetmExploreSceneMgr().GetEventsMgr().GetEvent(0) != null)
                {
                    MonsterEvent monsterEvent = (MonsterEvent)wnd.GetmExploreSceneMgr().GetEventsMgr().GetEvent(0);
                    UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick += monsterEvent.OnChallangeBtnClicked;
                }
                else
                {
                    return false;
                }
            }
            if (NowGuide.GuideTypeValue == "1021008")
            {
                myGuide.GuideExploreReplaceButton.SetActive(true);
                UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick += wnd.OnExploreBtnClicked;
            }
            if (NowGuide.GuideTypeValue == "1021009")
            {
                myGuide.GuideExploreReplaceButton.SetActive(true);
                UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick += wnd.OnAddFriendBtnClicked;
            }
            if (NowGuide.GuideTypeValue == "1021101")
            {
                myGuide.GuideExploreReplaceButton.SetActive(true);
                if (wnd.GetmExploreSceneMgr().GetEventsMgr().GetEvent(0) != null)
                {
                    MonsterEvent monsterEvent = (MonsterEvent)wnd.GetmExploreSceneMgr().GetEventsMgr().GetEvent(0);
                    UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick += monsterEvent.OnChallangeBtnClicked;
                }
                else
                {
                    return false;
                }
               
            }
            return true;
        }

        return false;
    }

   

    /// <summary>
    /// For HUD steps whose button name contains "10", routes the replacement button to
    /// HudChangeScene and then to the completion forwarder, in the order they are added.
    /// </summary>
    private void HudEnterGuide()
    {
        if (NowGuide.ExcuteWnd == "HUDWnd" && NowGuide.ExcuteButton.Contains("10"))
        {
            myGuide.GuideExploreReplaceButton.SetActive(true);
            UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick += HudChangeScene;
            UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick += FirstUIClickTask;
        }
    }

    /// <summary>
    /// Runs the HUD click box on the step's target button, with IsClick raised only during that
    /// call.
    /// </summary>
    private void HudChangeScene(GameObject go)
    {
        HUDWnd wnd = GameApp.GetUIManager().GetWnd("HUDWnd") as HUDWnd;
        if (wnd.IsOpen() && wnd.goClickBox!=null)
        {
            wnd.IsClick = true;
            GameObject Child = GameObject.Find(NowGuide.ExcuteButton);
            wnd.goClickBox.GetComponent<HUDClickBox>().OnClickEnter(Child); 
            wnd.IsClick = false;                
        }
        
    }

    /// <summary>
    /// Undoes the current step's hooks: it clears the callback, removes FirstUIClickTask from the
    /// target if the target can still be found, drops every handler on the replacement button and
    /// hides it. NowGuide must be non-null.
    /// </summary>
    private void LineShutDown()
    {
        newUIClickCallBackEvent = null;
        if (GameObject.Find(NowGuide.ExcuteButton))
        {
            UIEventListener.Get(GameObject.Find(NowGuide.ExcuteButton)).onClick -= FirstUIClickTask;
        }
        UIEventListener.Get(myGuide.GuideExploreReplaceButton).onClick = null;
        myGuide.GuideExploreReplaceButton.SetActive(false);

        if (NowGuide.ExcuteButton == "GuideExploreReplaceButton")
        {
            myGuide.GuideExploreReplaceButton.SetActive(false);
        }
        if (DBGuide.otherLineDic.Contains(NowBigSaveID))
        {
            myGuide.GuideExploreReplaceButton.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the request flags and the gate and closes GuideColliderWnd; NowGuide, NowBigSaveID
    /// and the static chains are kept.
    /// </summary>
    protected override void OnClose()
    {
        TimeDis = 0;
        IsConnect = false;
        IsWaiting = false;
        IsSendEventHandle = false;
        GuideBegain = false;
        if (GameApp.GetUIManager().GetWnd("GuideColliderWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("GuideColliderWnd");
        }
    }

    /// <summary>
    /// Reports whether the current step is a drag step; false between steps.
    /// </summary>
    public bool IsForBitTeamClick()
    {
        if (NowGuide !=null)
        {
            return NowGuide.CanDragCard;
        }
        return false;
    }
    /// <summary>
    /// Checks a card drag against the current step: with no step or a non-drag step any drag
    /// passes. On a drag step only the configured start and end names pass, and a pass completes
    /// the step through UIClickTask. Example: with DragStartCard A and DragEndCard B, A to B
    /// returns true and advances, while A to C returns false.
    /// </summary>
    public bool ComfirmDrag(string NameStart,string NameEnd)
    {
        Debuger.Log(NameStart + "####" + NameEnd);
        if (NowGuide == null)
        {
            return true;
        }
        if (!NowGuide.CanDragCard)
        {
            return true;
        }
        if (NowGuide.DragStartCard==NameStart&&NowGuide.DragEndCard==NameEnd)
        {
            UIClickTask();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Target object of the drag hint, found by name; null when there is no step, the step is not a
    /// drag step or no such object exists.
    /// </summary>
    public GameObject DragEndObj()
    {
        GameObject obj = null;
        if (NowGuide == null)
        {
            return obj;
        }
        if (NowGuide.CanDragCard)
        {
            if (GameObject.Find(NowGuide.DragEndCard))
            {
                return GameObject.Find(NowGuide.DragEndCard);
            }
            return obj;
        }
        return obj;
    }

    /// <summary>
    /// Fight report from the last step that set isNormalFake; clearGuideFight empties it.
    /// </summary>
    public string GetFightReportStr()
    {
        return fakeFight;
    }
    public void clearGuideFight()
    {
        fakeFight = string.Empty;
    }


    /// <summary>
    /// Sends the step's event ID once: zeroing NewHandleEventID makes later calls for this step do
    /// nothing, and IsSendEventHandle blocks completion until GoBackEventHandle.
    /// </summary>
    private void SendEventHandleID()
    {
        if (NowGuide.NewHandleEventID !=0  && NowGuide.NewHandleEventID != 205)
        {
            GameApp.GetNetManager().SendReqNewhandEventInfo((uint)NowGuide.NewHandleEventID, 0);
            NowGuide.NewHandleEventID = 0;
            IsSendEventHandle = true;
            // Starts the timeout clock only from the idle marker, so a clock that is already
            // running is not restarted.
            if (tiptok == 1.111F)
            {
                tiptok = 0;
            }
        }
    }

    /// <summary>
    /// Saves the current chain ID as progress and sets IsConnect, which blocks completion until
    /// GuideBigSave reports back or the 30-second tip appears.
    /// </summary>
    private void SendSaveNewHandMsg()
    {
        GameApp.GetNetManager().SendReqSaveNewhandGuideID(this.NowBigSaveID);
        IsConnect = true;
        if (tiptok == 1.111F)
        {
            tiptok = 0;
        }
    }

    /// <summary>
    /// Callback of the timeout tip; exits through MenuWnd's SafeExit.
    /// </summary>
    void ReLogin()
    {

        MenuWnd menuWnd = GameApp.GetUIManager().GetWnd("MenuWnd") as MenuWnd;
        
        menuWnd.SafeExit();
    }




    /// <summary>
    /// Reply to an event request: clears the pending flag, puts the idle marker back on the clock
    /// and runs the step's handler again by type. Because the event ID was zeroed on send, the
    /// second run goes on to saving or advancing.
    /// </summary>
    public void GoBackEventHandle()
    {
        IsSendEventHandle = false;
        tiptok = 1.111F;
        if (NowGuide!= null)
        {
            if (NowGuide.GuideType == "UI")
            {
                UIClickTask();
            }
            if (NowGuide.GuideType == "Talk" && WndRootGameobject != null)
            {
                UITaskOnlyForTalk(WndRootGameobject);
            }
        }


    }
}
