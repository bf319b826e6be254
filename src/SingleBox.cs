/*
 * Drives one event box card in a scrolling list. It shows a 2D box picture and a 3D box model,
 * crossfading between them every frame by the card's vertical distance from a reference point, and
 * passes per-frame updates and operations on to its EventBoxItem. InitBoxInfo creates the model
 * that the animation and fade code act on, so nothing fades until it runs. SetOp stores the
 * operation text that TryOpen later compares, and both choose clips through loopAnimName, which
 * keeps the idle loop from restarting once the open clip has been chosen.
 */
using UnityEngine;
public class SingleBox : MonoBehaviour
{
    public GameObject goGoldBoxPrefab;
    public GameObject goSilverBoxPrefab;
    public UILabel lblBoxName;
    public UISprite sprtSceneBG;

    public GameObject goReceivedHelpInfo;
    public UILabel lblReceivedHelpCount;
    public UILabel lblBoxState;

    public UILabel lblWitnessName;
    public UILabel lblFoundTime;

    public UISprite sprtOperStateBoard;
    public UILabel lblOperState;
    public UISprite sprtUnselectedMask;

    public GameObject goBoxModelRoot;
    public GameObject goBoxCardRoot;
    public UITexture texGoldBox;
    public UITexture texSilverBox;
    public GameObject goRefCenter;

    public string unhelpedBoardSprtName = "hongdi(9)";
    public string rewardBoardSprtName = "lvbiaodiban(9)";
    public string recordBoadrSprtName = "lanbiaodiban(9)";
    public float fadeDist = 60;

    private string loopAnimName = string.Empty;
    /// <summary>
    /// Initialised by InitBoxInfo and updated every frame from Update.
    /// </summary>
    private EventBoxItem mEventBoxItem = new EventBoxItem();

    private EventBoxOpState boxState;
    public EventBoxOpState MonsterState
    {
        get { return boxState; }
    }

    private bool isSelected;
    public bool IsSelected
    {
        get { return isSelected; }
    }
    public EventBoxItem BoxInfo
    {
        get
        {
            return mEventBoxItem;
        }
    }

    /// <summary>
    /// Animation on the instantiated model; it is null until InitBoxInfo runs, and
    /// RefreshCardAndModelSwitch checks it before fading.
    /// </summary>
    Animation previewAnim;

    void Update()
    {
        RefreshCardAndModelSwitch();

        if (mEventBoxItem != null)
        {
            mEventBoxItem.Update();
        }
    }
    /// <summary>
    /// Silver and gold each choose the name, model prefab and visible texture. The background comes
    /// from the explore record for the box's map; the log line reports whether that record was
    /// found before its SceneName is read.
    /// </summary>
    public void InitBoxInfo(EventBoxInfo boxInfo)
    {
        mEventBoxItem.Init(boxInfo, this, null);
        EventBoxOpState boxState = (EventBoxOpState)boxInfo.mBoxState;
        SetState(boxState);

        EventBoxType boxType = (EventBoxType)boxInfo.mBoxType;
        GameObject previewInstance = null;
        if (boxType == EventBoxType.eSilver)
        {
            lblBoxName.text = GameApp.GetLocalization().GetText("UILocal", "10172");
            previewInstance = goSilverBoxPrefab;
            texGoldBox.enabled = false;
            texSilverBox.enabled = true;
        }
        else if (boxType == EventBoxType.eGold)
        {
            lblBoxName.text = GameApp.GetLocalization().GetText("UILocal", "10171");
            previewInstance = goGoldBoxPrefab;
            texGoldBox.enabled = true;
            texSilverBox.enabled = false;
        }
        ExploreDBData tmpExploreData = DBManager.GetDBExplore().GetExploreDBDataByMapID((int)boxInfo.mMapId);
        Debuger.Log("Box" + boxInfo.mBoxUUID + " Map id :" + boxInfo.mMapId + " Explore data is null ? answer : " + (null == tmpExploreData));
        sprtSceneBG.spriteName = tmpExploreData.SceneName;

        // The prefab instance is parented under the model root, given a named shader and the
        // root's layer, and its Animation is kept for SetOp and PlayOpenAnim.
        previewAnim = NGUITools.AddChild(goBoxModelRoot, previewInstance).animation;
        CommonFunc.SetShader(previewAnim.gameObject, Shader.Find("<<Haymaker>>/CopperBox"), string.Empty);
        CommonFunc.SetLayer(previewAnim.transform, goBoxModelRoot.layer);

        lblWitnessName.text = boxInfo.mFindUserName;
        // The format "M/dd hh:mm" gives an unpadded month and 12-hour hours, for example 3/05
        // 02:30.
        lblFoundTime.text = (SocialData.SecondsToLocalTime(boxInfo.mFindTime).ToString("M/dd hh:mm"));
    }

    /// <summary>
    /// The mask hides when the box is selected and shows when it is not.
    /// </summary>
    public void SetSelected(bool state)
    {
        isSelected = state;
        if (sprtUnselectedMask != null)
            sprtUnselectedMask.enabled = !state;
    }

    void SetState(EventBoxOpState newState)
    {
        boxState = newState;
    }

    /// <summary>
    /// Measures the vertical gap between this card and goRefCenter in the reference's parent space.
    /// Gaps up to 11 count as 0, and beyond that alpha rises linearly over fadeDist. With fadeDist
    /// 60, a gap of 41 gives alpha 0.5, so picture and model are each half visible; a gap of 71 or
    /// more makes the picture opaque and the model transparency 0, which deactivates it.
    /// </summary>
    void RefreshCardAndModelSwitch()
    {
        Vector3 distance = goRefCenter.transform.parent.InverseTransformPoint(transform.position);
        Vector3 refDistance = goRefCenter.transform.parent.InverseTransformPoint(goRefCenter.transform.position);
        float y = Mathf.Abs(distance.y - refDistance.y) - 11;
        y = Mathf.Max(0, y);
        float alpha = Mathf.Clamp01(y / fadeDist);
        if (null != texGoldBox)
        {
            texGoldBox.alpha = alpha;
        }
        if (null != texSilverBox)
        {
            texSilverBox.alpha = alpha;
        }

        float transparent = 1 - alpha;

        if (previewAnim && previewAnim.gameObject)
        {
            SetTransparent(previewAnim.gameObject, transparent);
        }
    }

    /// <summary>
    /// A value of 0 or less deactivates the object outright. Otherwise the object is reactivated
    /// and every skinned and plain mesh renderer beneath it gets the value in the "_Transparent"
    /// shader property. Reading Renderer.materials gives per-renderer material instances, so boxes
    /// built from the same prefab keep their own values.
    /// </summary>
    public void SetTransparent(GameObject go, float transparent)
    {
        if (go != null)
        {
            if (transparent <= 0)
            {
                go.SetActive(false);
                return;
            }
            else
            {
                go.SetActive(true);
            }
            {
                foreach ( SkinnedMeshRenderer rend in go.GetComponentsInChildren(typeof(SkinnedMeshRenderer)) )
                {                    
                    for (int i = 0; i < rend.materials.Length; ++i)
                    {
                        rend.materials[i].SetFloat("_Transparent", transparent);                    
                    }
                }

            }            
            {
                Component[] cArray = go.GetComponentsInChildren(typeof(MeshRenderer));
                for (int j = 0; j < cArray.Length; ++j)
                {
                    MeshRenderer rend = (MeshRenderer)cArray[j];
                    for (int i = 0; i < rend.materials.Length; ++i)
                    {
                        rend.materials[i].SetFloat("_Transparent", transparent);
                    }
                }


            }
        }
    }

    public void SetIcon(EventBoxType boxType)
    {
    }

    public void SetItemName(string name)
    {
    }

    public void SetFindTime(string time)
    {
        lblFoundTime.text = time;
    }

    public void SetFinderName(string finder)
    {
    }

    public void SetHelpTimes(uint helpTimes)
    {
        // The count replaces the localized text's "param1" placeholder.
        lblReceivedHelpCount.text = GameApp.GetLocalization().GetText("UILocal", "10169").Replace("param1", helpTimes.ToString());
    }

    /// <summary>
    /// Only three op states set the board sprite; any other state keeps the current one.
    /// </summary>
    public void SetOp(EventBoxOpState boxOpState, string strOp)
    {
        lblOperState.text = strOp;

        switch (boxOpState)
        {
            case EventBoxOpState.eToHelp:
                sprtOperStateBoard.spriteName = unhelpedBoardSprtName;
                break;
            case EventBoxOpState.eRecord:
                sprtOperStateBoard.spriteName = recordBoadrSprtName;
                break;
            case EventBoxOpState.eToGet:
                sprtOperStateBoard.spriteName = rewardBoardSprtName;
                break;
            default:
                break;
        }
        // For this fixed text the idle clip loops unless the open clip has already been chosen. It
        // is started only when it is not yet the current loop or has stopped playing.
        if (strOp == "可获取")
        {
            if (loopAnimName != "BoxOpen")
            {
                if (loopAnimName != "BoxIdle" || (loopAnimName == "BoxIdle" && !previewAnim.IsPlaying("BoxIdle")))
                {
                    loopAnimName = "BoxIdle";
                    previewAnim[loopAnimName].wrapMode = WrapMode.Loop;
                    previewAnim.Play(loopAnimName);
                }
            }
        }

        // Stored for TryOpen's comparison.
        mStrOp = strOp;
    }

    public void SetStatus(string status)
    {
        lblBoxState.text = status;
    }

    public void SetBoxStatus(EventBoxState boxState, EventBoxOpState opState, EventBoxHelpState helpState)
    {
        this.mBoxState = boxState;
        this.mHelpState = helpState;
        this.mOpState = opState;
    }

    public EventBoxState mBoxState;
    public EventBoxHelpState mHelpState;
    public EventBoxOpState mOpState;
    string mStrOp;

    /// <summary>
    /// The open animation is tried before the item runs its own operation.
    /// </summary>
    public void ExecuteOp()
    {
        TryOpen();
        mEventBoxItem.ExecuteOp();
    }

    /// <summary>
    /// Plays the open clip only when the last text passed to SetOp equals the localized text for
    /// key 30127.
    /// </summary>
    public void TryOpen()
    {
        if (mStrOp == GameApp.GetLocalization().GetText("UILocal", "30127"))
        {
            PlayOpenAnim();
        }
    }

    /// <summary>
    /// Plays once. Afterwards loopAnimName stays at the open clip, so repeated calls and SetOp's
    /// idle branch do nothing.
    /// </summary>
    public void PlayOpenAnim()
    {
        if (loopAnimName != "BoxOpen")
        {
            loopAnimName = "BoxOpen";
            previewAnim[loopAnimName].wrapMode = WrapMode.Once;
            previewAnim.Play(loopAnimName);
        }
    }
}
