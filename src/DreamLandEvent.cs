/*
 * Dream land encounters: the data object gets a team and greeting from a type or explicit IDs, and
 * the event spawns that team and drives the staged encounter. SetEventType fills
 * DreamLandEventData through SetCharID, which orders the IDs captain first. DreamLandEvent reads
 * that object in InitLocalEvent, then tries InitChars in InitEvent and again on every Update until
 * IsCharIDValid passes, so data that arrives late still spawns the team once. BeginExplore writes
 * the shared DreamLandData singleton by type, and Over clears the IDs and the scene manager's
 * friend data so a later event does not reuse them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// encounterType 1 is a PVE boss, 2 a PVP rival, and 3 a meeting with a different race. Only 1 and
/// 2 fill the char IDs.
/// </summary>
public class DreamLandEventData : BaseExploreEventData
{
    public int encounterMode;
    public int friendID;
    public string friendName = string.Empty;
    public int encounterType;

    /// <summary>
    /// -1 marks not yet set. ResetCharIDs uses 0, and IsCharIDValid treats both as empty.
    /// </summary>
    public long[] charIDs = { -1, -1, -1 };
    public int friendLevel;
    public string greetingWords = string.Empty;

    /// <summary>
    /// Types 1 and 2 fill the team through SetCharID before the type is stored. Type 3 and unknown
    /// values only set encounterType and leave charIDs as they were.
    /// </summary>
    public void SetEventType(uint eventType)
    {
        Debuger.Log("Dreamland event type : " + eventType);
        switch (eventType)
        {
            case 1: //PVE野怪
                // Takes the first three entries of boss info 0, so that list must hold at least
                // three.
                SetCharID(0, "Big Boss", 1, DreamLandData.Instance().GetBossInfo(0)[0].m_cardDBID, DreamLandData.Instance().GetBossInfo(0)[1].m_cardDBID, DreamLandData.Instance().GetBossInfo(0)[2].m_cardDBID, "Bite me!!!", 1);

                break;
            case 2: //PVP对手来袭
                // A fixed test team with a single pet in slot 1. The zero IDs are skipped when
                // spawning.
                SetCharID(0, "Big Boss", 1, 0, 190003, 0, "Bite me!!!", 1);
                break;
            case 3: //遇见异族
                break;

            default:
                break;
        }

        // The type is stored even when no case matched, and DreamLandEvent's switches then fall
        // through to their default branches.
        encounterType = (int)eventType;        
    }

    /// <summary>
    /// Stores name, level and friend ID first, then the ordered IDs. The uint IDs widen to long
    /// without change. greetingWords must not be null, because its Length is read.
    /// </summary>
    public void SetCharID(int friendID, string name, int capatinPos, uint charID0, uint charID1, uint charID2, string greetingWords, int friendLevel)
    {
        this.friendID = friendID;
        this.friendName = name;
        this.friendLevel = friendLevel;

        Debuger.Log("Char id: " + charID0 + " " + charID1 + " " + charID2);

        // Puts the captain's ID first. For example, capatinPos 2 with IDs (a, b, c) stores (c, a,
        // b). Any other value leaves charIDs unchanged.
        switch (capatinPos)
        {
            // Position 0 means the captain is already first, so the order is kept as given.
            case 0:
                this.charIDs[0] = charID0;
                this.charIDs[1] = charID1;
                this.charIDs[2] = charID2;
                break;
            case 1:
                this.charIDs[0] = charID1;
                this.charIDs[1] = charID0;
                this.charIDs[2] = charID2;
                break;
            case 2:
                this.charIDs[0] = charID2;
                this.charIDs[1] = charID0;
                this.charIDs[2] = charID1;
                break;
            default:
                break;
        }

        // An empty greeting falls back to a localized default.
        if (greetingWords.Length > 0)
        {
            this.greetingWords = greetingWords;
        }
        else
        {
            this.greetingWords = GameApp.GetLocalization().GetText("TipsLocal", "202");
        }
    }

    /// <summary>
    /// True as soon as any slot is positive. The initial (-1, -1, -1) and the reset (0, 0, 0) both
    /// give false, while (0, 190003, 0) gives true.
    /// </summary>
    public bool IsCharIDValid()
    {
        return charIDs[0] > 0 || charIDs[1] > 0 || charIDs[2] > 0;
    }

    /// <summary>
    /// Writes 0 to each of the three slots rather than restoring -1. Either value makes
    /// IsCharIDValid false.
    /// </summary>
    public void ResetCharIDs()
    {
        for (int i = 0; i < charIDs.Length; i++)
        {
            charIDs[i] = 0;
        }
    }
};

/// <summary>
/// Encounter in the dream land mode. It spawns boss or rival pets and, in BeginExplore, marks the
/// shared DreamLandData for the battle.
/// </summary>
class DreamLandEvent : BaseExploreEvent
{
    /// <summary>
    /// Set by the cast in InitLocalEvent, which throws if the message carries another data type.
    /// The other methods dereference it without a null check, except InitChars and Over.
    /// </summary>
    DreamLandEventData eventData;

    private const string mStrBox_Copper = "Box_Copper";
    private const string mStrBox_Silver = "Box_Silver";
    private const string mStrBox_Gold = "Box_Gold";

    private Vector3 mBoxPosition = new Vector3(0.4f, 37.8f, -4.0f);

    /// <summary>
    /// Tracks the camera's z displacement for MoveCamera. PrepareParams resets it to 0 at
    /// BeginExplore, and MoveCamera keeps it within [-6, 0].
    /// </summary>
    private float cameraOffset;
    private float cameraOffsetMaxmium = 6.0f;

    private float floatPanelOffset = 1.4f;

    public float mFadeOutTime = 1.5f;

    private long[] charIDs = { -1, -1, -1 };

    /// <summary>
    /// Set once pets have been spawned. Update calls InitChars every frame, so without this flag
    /// the team would be added again each frame.
    /// </summary>
    private bool isCharInitialized;

    /// <summary>
    /// Assigned only by InitBox. PreOpIng cross-fades them only when both are non-null.
    /// </summary>
    private BaseExploreObject mCopperBox;
    private BaseExploreObject mSilverBox;

    public DreamLandEvent(ExploreEventMgr eventMgr, BaseExploreObjMgr objMgr)
        : base(eventMgr, objMgr)
    {
        mbCanForcedOver = true;
    }

    /// <summary>
    /// Every listed type sets mPreOpTime to 0. Any other type keeps the base class value.
    /// </summary>
    protected override void InitLocalEvent()
    {
        eventData = (DreamLandEventData)mMsgData.mEventData;

        switch (eventData.encounterType)
        {
            case 1: //PVE野怪
                mPreOpTime = 0.0f;
                break;
            case 2: //PVP对手来袭
                mPreOpTime = 0.0f;
                break;
            case 3: //遇见异族
                mPreOpTime = 0.0f;
                break;

            default:
                break;
        }

        // Cleared here and set again only in BeginExplore for PVE, so a battle cannot start before
        // the encounter is reached.
        DreamLandData.Instance().IsReadyForBattle = false;
    }

    /// <summary>
    /// The basic info popup is off for every dream land type. Pets are reset with the same call
    /// ContestEvent uses for its mode 0 approach.
    /// </summary>
    protected override void InitEvent()
    {
        mbPopBasicInfo = false;

        mObjectMgr.ResetPosition(35.0f, true);

        // A first attempt only. If the IDs are not valid yet, Update keeps retrying.
        InitChars();
    }

    private void InitChars()
    {
        if (isCharInitialized == false && eventData != null)
        {
            // Type 3 and unknown types never set isCharInitialized, so every Update re-enters this
            // switch and spawns nothing.
            switch (eventData.encounterType)
            {
                case 1: //PVE野怪
                    if (eventData.IsCharIDValid() == true)
                    {
                        isCharInitialized = true;
                        ExplorePet pet = null;
                        // Only positive IDs are spawned, packed into consecutive spawn points. For
                        // example, IDs (0, 190003, 0) place one pet at spawn 0.
                        int spawnIndex = 0;
                        for (int i = 0; i < 3; ++i)
                        {
                            if (eventData.charIDs[i] > 0)
                            {
                                pet = new ExplorePet(new Pet((int)eventData.charIDs[i]), mObjectMgr.GetSpawnPoint(spawnIndex));
                                pet.PlayAnim(ExplorePetAnim.eRun);
                                mObjectMgr.AddExploreObj(pet);
                                spawnIndex++;
                            }
                        }

                        ((ExplorePetsMgr)mObjectMgr).TurnAround(3.14159f, false, 0.5f);
                        Debuger.Log("Dreamland InitChars: " + eventData.charIDs[0] + ", " + eventData.charIDs[1] + ", " + eventData.charIDs[2]);
                    }
                    break;
                // Same spawning as type 1, so boss and rival teams are placed alike.
                case 2: //PVP对手来袭
                    if (eventData.IsCharIDValid() == true)
                    {
                        isCharInitialized = true;
                        ExplorePet pet = null;
                        int spawnIndex = 0;
                        for (int i = 0; i < 3; ++i)
                        {
                            if (eventData.charIDs[i] > 0)
                            {
                                pet = new ExplorePet(new Pet((int)eventData.charIDs[i]), mObjectMgr.GetSpawnPoint(spawnIndex));
                                pet.PlayAnim(ExplorePetAnim.eRun);
                                mObjectMgr.AddExploreObj(pet);
                                spawnIndex++;
                            }
                        }

                        ((ExplorePetsMgr)mObjectMgr).TurnAround(3.14159f, false, 0.5f);
                        Debuger.Log("Dreamland InitChars: " + eventData.charIDs[0] + ", " + eventData.charIDs[1] + ", " + eventData.charIDs[2]);
                    }
                    break;
                case 3: //遇见异族
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The base class runs first. Then both ID sets are cleared and every object is removed from
    /// the manager.
    /// </summary>
    public override void Over()
    {
        base.Over();

        if (eventData != null)
        {
            eventData.ResetCharIDs();
        }

        if (mEventMgr.GetExploreWnd() != null &&
            mEventMgr.GetExploreWnd().GetExploreSceneMgr() != null)
        {
            // Clears the scene manager's friend event data so that a later event does not reuse
            // these IDs.
            mEventMgr.GetExploreWnd().GetExploreSceneMgr().mEventData_Friend.ResetCharIDs();
        }

        // Removes the spawned pets and any boxes, so the manager is empty for the next event.
        mObjectMgr.RemoveAll();
    }

    /// <summary>
    /// InitChars is retried here until the team is spawned. After that, the float panel alpha
    /// tracks advance progress.
    /// </summary>
    public override void Update()
    {
        base.Update();

        InitChars();

        ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
        // Unlike ContestEvent, this also requires the window to be open before fading the panel.
        if (exploreWnd != null && exploreWnd.IsOpen())
        {
            // For example, progress 0.7 gives (0.7 - 0.6) / 0.2 = 0.5 alpha, and 0.6 or below
            // gives 0.
            float advanceProgress = mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetAdvanceProgress();
            advanceProgress = Mathf.Max(0.0f, advanceProgress - 0.6f) / 0.2f;
            exploreWnd.mExploreFloatPanel.SetAlpha(advanceProgress);
        }
    }

    public override void Advancing()
    {
        base.Advancing();

        switch (eventData.encounterType)
        {
            case 3: //遇见异族
                // Race encounters fade in as the approach advances. BeginPreOp then forces them
                // fully opaque.
                mObjectMgr.SetTransparent(mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetAdvanceProgress(), false);
                break;
            default:
                break;
        }
    }

    private void PrepareParams()
    {
        cameraOffset = 0.0f;
    }

    /// <summary>
    /// PrepareParams runs before any camera move, so offsets are measured from the camera's
    /// position at this point.
    /// </summary>
    public override void BeginExplore()
    {
        base.BeginExplore();

        PrepareParams();

        if (mObjectMgr != null)
        {
            mObjectMgr.BeginExplore();
            // Replaces the run animation that InitChars started with the manager's default
            // animation.
            mObjectMgr.PlayDefaultAnim();
        }

        // PVE sets the ready flag, while PVP and race encounters write EventState as 2 or 3,
        // matching their type. Unknown types leave DreamLandData as it is.
        switch (eventData.encounterType)
        {
            case 1: //PVE野怪
                DreamLandData.Instance().IsReadyForBattle = true;
                break;

            case 2: //PVP对手来袭
                DreamLandData.Instance().EventState = 2;
                break;

            case 3: //遇见异族
                DreamLandData.Instance().EventState = 3;
                break;

            default:
                break;
        }
    }

    public override void EndExplore()
    {
        base.EndExplore();
        if (mObjectMgr != null)
        {
            mObjectMgr.EndExplore();
        }
    }

    /// <summary>
    /// Only the race encounter changes anything here. It sets full opacity after the partial values
    /// from Advancing.
    /// </summary>
    public override void BeginPreOp()
    {
        base.BeginPreOp();
        switch (eventData.encounterType)
        {
            case 1: //PVE野怪
                break;
            case 2: //PVP对手来袭
                break;
            case 3: //遇见异族
                mObjectMgr.SetTransparent(1.0f, false);
                break;
            default:
                break;
        }
    }

    public override void PreOpIng()
    {
        base.PreOpIng();
        // For example, a timer of 0.3 out of a pre-op time of 0.6 gives 0.5, so both boxes are
        // half transparent.
        if (mCopperBox != null && mSilverBox != null)
        {
            // Cross-fades from the copper box to the silver box over the pre-op time. This only
            // applies when both exist, and mPreOpTime must be nonzero; InitLocalEvent sets it to 0
            // for the known types.
            float aaa = mPreOpTimer / mPreOpTime;
            mCopperBox.SetTransparent(1 - aaa, true);
            mSilverBox.SetTransparent(aaa, false);
        }
    }

    public override void EndPreOp()
    {
        base.EndPreOp();

        switch (eventData.encounterType)
        {
            case 1: //PVE野怪
                break;
            case 2: //PVP对手来袭
                break;
            case 3: //遇见异族

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// This override never reports completion, so the event relies on other stage logic to move on.
    /// </summary>
    public override bool ChecOp()
    {
        return false;
    }

    /// <summary>
    /// Relies on the stage enum's order. The button is enabled at ePostOpIng and every later stage.
    /// </summary>
    public override bool IsFuncBtnEnabled()
    {
        if (mStage >= ExploreEventStage.ePostOpIng)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// For race encounters, plays BoxOpen on every managed object that has an Animation. Null
    /// entries and objects without animation are skipped.
    /// </summary>
    public override void BeginPostOp()
    {
        base.BeginPostOp();
        if (eventData.encounterType == 3)
        {
            List<BaseExploreObject> petlist = mObjectMgr.GetObjects();
            for (int Nums = 0; Nums < petlist.Count; ++Nums)
            {
                if (petlist[Nums] != null &&
                    petlist[Nums].GetAnimation() != null)
                {
                    petlist[Nums].GetAnimation().Play("BoxOpen");
                }
            }
        }
    }

    public override void PostOpIng()
    {
        base.PostOpIng();
    }

    /// <summary>
    /// Moves the camera along z by speed times the frame time. A step that would leave [-6, 0] is
    /// skipped, not clamped. For example, offset -5.9 with speed -12 and a frame time of 0.016
    /// gives -6.092, so the camera stays at -5.9.
    /// </summary>
    public void MoveCamera(float speed)
    {
        float offsetDelta = speed * Time.deltaTime;

        if (cameraOffset + offsetDelta >= -cameraOffsetMaxmium &&
            cameraOffset + offsetDelta <= 0.0f)
        {
            Camera.main.transform.position += new Vector3(0.0f, 0.0f, speed * Time.deltaTime);
            cameraOffset += offsetDelta;
        }
    }

    /// <summary>
    /// The managed objects fade over 0.5 and are passed true, and the float panel is hidden if the
    /// window exists.
    /// </summary>
    public override void EndPostOp()
    {
        base.EndPostOp();

        mObjectMgr.FadeOut(0.5f, true);

        ExploreWnd exploreWnd = mEventMgr.GetExploreWnd();
        if (exploreWnd != null)
        {
            exploreWnd.mExploreFloatPanel.Show(false);
        }
    }

    /// <summary>
    /// Places the effect on the player's main pet, not the encounter team, and schedules its
    /// destruction after 2 seconds. It is also pushed so the event tracks it.
    /// </summary>
    public override void ShowFriendAddEffect()
    {
        ExplorePetsMgr petMgr = mEventMgr.GetExploreWnd().GetExploreSceneMgr().GetPetsMgr();
        UnityEngine.Object responderBundle = GameApp.GetResourceManager().Load("LogicPrefab/Effect/MailSending");
        GameObject responder = UnityEngine.Object.Instantiate(responderBundle) as GameObject;
        responder.transform.position = petMgr.GetMainObjTrans().transform.position;
        UnityEngine.Object.Destroy(responder, 2.0f);
        PushGameObject(responder);

        GameApp.GetAudioManager().PlayUIAudio("87");
    }

    /// <summary>
    /// The white glow is placed at the viewport centre, 0.5 units in front of the camera. It is
    /// destroyed after 4 seconds and also pushed to the event's tracked objects.
    /// </summary>
    void ShineOut()
    {
        UnityEngine.Object prfWhiteGlow = GameApp.GetResourceManager().Load("LogicPrefab/Effect/WhiteGlowForExplore");
        GameObject objWhiteGlow = UnityEngine.Object.Instantiate(prfWhiteGlow) as GameObject;
        objWhiteGlow.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.5f));
        UnityEngine.Object.Destroy(objWhiteGlow, 4f);
        PushGameObject(objWhiteGlow);

        GameApp.GetAudioManager().PlayUIAudio("88");
    }

    /// <summary>
    /// Spawns a box at the centre spawn point, shifts it 0.5 along local x and turns it 180 degrees
    /// about y. Adding it to the manager makes the manager's transparency and fade calls apply to
    /// it.
    /// </summary>
    private BaseExploreObject AddBox(string strBoxRes)
    {
        UnityEngine.Object boxRes = GameApp.GetResourceManager().Load(strBoxRes);
        ExploreObj boxObj = new ExploreObj(UnityEngine.Object.Instantiate(boxRes) as GameObject, mObjectMgr.GetSpawnPoint(ExploreSpawnType.eCenter), Quaternion.Euler(0.0f, 0.0f, 0.0f));
        boxObj.GetInstance().transform.localPosition += new Vector3(0.5f, 0.0f, 0.0f);
        boxObj.GetInstance().transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
        mObjectMgr.AddExploreObj(boxObj);

        UnityEngine.Object shadowResource = GameApp.GetResourceManager().Load("LogicPrefab/Other/Shadow");
        GameObject shadowObject = UnityEngine.Object.Instantiate(shadowResource) as GameObject;
        // The shadow is parented to the box so that it moves and is removed with it.
        shadowObject.transform.parent = boxObj.GetInstance().transform;
        // Offset, scale and rotation are local, so they are relative to the box transform.
        shadowObject.transform.localPosition = new Vector3(0.1f, 0.05f, 0.1f);
        shadowObject.transform.localScale = new Vector3(0.06f, 0.06f, 0.05f);
        shadowObject.transform.localRotation = Quaternion.identity;
        return boxObj;
    }

    /// <summary>
    /// Every branch ends by making the whole manager transparent, so boxes and pets start invisible
    /// before any cross-fade.
    /// </summary>
    private void InitBox()
    {
        string strBoxName = string.Empty;
        // The type is fixed, so only the silver branch runs: copper and silver boxes are made for
        // the cross-fade in PreOpIng.
        EventBoxType eType = EventBoxType.eSilver;
        switch (eType)
        {
            case EventBoxType.eCopper:
                {
                    AddBox("LogicPrefab/Effect/Box_Copper");
                    List<BaseExploreObject> petlist = mObjectMgr.GetObjects();
                    for (int Nums = 0; Nums < petlist.Count; ++Nums)
                    {
                        if (petlist[Nums] != null)
                        {
                        }
                    }

                    mObjectMgr.SetTransparent(0.0f, false);
                }
                break;
            case EventBoxType.eSilver:
                {
                    // Both boxes are kept in fields, so PreOpIng can fade the first out while the
                    // second fades in.
                    mCopperBox = AddBox("LogicPrefab/Effect/Box_Copper");
                    mSilverBox = AddBox("LogicPrefab/Effect/Box_Silver");
                    List<BaseExploreObject> petlist = mObjectMgr.GetObjects();
                    for (int Nums = 0; Nums < petlist.Count; ++Nums)
                    {
                        if (petlist[Nums] != null)
                        {
                        }
                    }
                    mObjectMgr.SetTransparent(0.0f, false);
                }
                break;
            case EventBoxType.eGold:
                {
                    // The gold branch reuses the same two fields, with silver fading to gold
                    // instead of copper to silver.
                    mCopperBox = AddBox("LogicPrefab/Effect/Box_Silver");
                    mSilverBox = AddBox("LogicPrefab/Effect/Box_Gold");
                    List<BaseExploreObject> petlist = mObjectMgr.GetObjects();
                    for (int Nums = 0; Nums < petlist.Count; ++Nums)
                    {
                        if (petlist[Nums] != null)
                        {
                        }
                    }
                    mObjectMgr.SetTransparent(0.0f, false);
                }
                break;
            default:
                break;
        }
    }
}
