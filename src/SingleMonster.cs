/*
 * Shows one monster entry as a card plus a 3D model preview that cross-fade by vertical distance,
 * along with labels for name, level, HP, scene, finder and find time. One of the InitMonsterInfo
 * overloads must run before the first Update. It fills the EventMonsterItem, instantiates the
 * preview prefab and the card, and caches the preview animation, all of which Update relies on.
 * Each frame, Update applies the shader once, then either hides the model in card mode or blends
 * card alpha against model transparency. It also keeps the clip chosen by SetStatus looping and
 * ticks the EventMonsterItem. SetOp and SetStatus let the owner change the board sprite and the
 * model's pose.
 */
using UnityEngine;

public class SingleMonster : MonoBehaviour
{
    public UISprite sprtHeadIcon;   
    public UISprite sprtBloodSlot;
    public UILabel lblMonsterName;
    public UILabel lblMonsterLevel;
    public UILabel lblMonsterHp;
    public UISlider sldMonsterHp;    
    public UISprite sprtSceneBG;
    public UILabel lblMonsterState;

    public UILabel lblWitnessName;
    public UILabel lblFoundTime;

    public UISprite sprtOperStateBoard;
    public UILabel lblOperState;
    /// <summary>
    /// Sprite names for the operation board, picked by SetOp from the MonsterOpState. They can be
    /// set in the inspector.
    /// </summary>
    public string fightBoardSprtName = "hongdi(9)";
    public string rewardBoardSprtName = "lvbiaodiban(9)";
    public string recordBoadrSprtName = "lanbiaodiban(9)";

    public UISprite sprtUnselectedMask;

    public GameObject goMonsterModelRoot;
    public GameObject goMonsterCardRoot;
    public GameObject goRefCenter;
    public GameObject goVisibleMonsterCard;
    /// <summary>
    /// fadeDist is the vertical distance, in goRefCenter's parent space, over which
    /// RefreshCardAndModelSwitch goes from full model to full card.
    /// </summary>
    public float fadeDist = (float)60.0;


    /// <summary>
    /// Half the width of the clip rectangle GetClipArea sends to the materials, measured in world
    /// units on each side of this object's x.
    /// </summary>
    const float HalfClipWidth = 0.387f;



    /// <summary>
    /// This field is assigned only here. Both InitMonsterInfo overloads fill it through Init
    /// instead of replacing it.
    /// </summary>
    EventMonsterItem mEventMonsterItem = new EventMonsterItem();
    MonsterOpState monsterOpState;
    bool isSelected;

    public EventMonsterItem MonsterItem
    {
        get { return mEventMonsterItem; }
    }

    public MonsterOpState MonsterOpState
    {
        get { return monsterOpState; }
    }

    public bool IsSelected
    {
        get { return isSelected; }
    }

    ZuDuiGetPet monsterPreviewCtrl;
    CardTemplateControl cardControl;

    /// <summary>
    /// The clip Update keeps replaying. SetState changes it along with the pose.
    /// </summary>
    private string loopAnimName = "Idle";

    Animation previewAnim;

    /// <summary>
    /// Starts true, so the model stays hidden until the owner sets IsCardMode to false.
    /// </summary>
    bool isCardMode = true;

    public bool IsCardMode
    {
        get { return isCardMode; }
        set { isCardMode = value; }
    }


    void Update() 
    {
        // Runs on the first frame only. The isShaderSet flag is declared at the end of the class.
        if(isShaderSet == false)
        {
            CommonFunc.SetShader(monsterPreviewCtrl.target, Shader.Find("<<Haymaker>>/CopperBox"), "<<Haymaker>>/Diffuse");
            isShaderSet = true;

            // 动态调整模型的z值
            Transform diffTransform = monsterPreviewCtrl.target.transform.Find("TanSuo_Boss");
            // The four child names are tried in order and the first match wins. If none exists, no
            // position is changed.
            if (null == diffTransform) { diffTransform = monsterPreviewCtrl.target.transform.Find("TanSuo_Boss_2"); }
            if (null == diffTransform) { diffTransform = monsterPreviewCtrl.target.transform.Find("TanSuo_Boss_3"); }
            if (null == diffTransform) { diffTransform = monsterPreviewCtrl.target.transform.Find("TanSuo_Boss_4"); }

            if (null != diffTransform)
            {
                Vector3 pos = diffTransform.localPosition;
                pos.z = (float)12;
                diffTransform.localPosition = pos;
            }
        }

        if (isCardMode)
        {
            // A transparency of 0 makes SetTransparent deactivate the model instead of fading it.
            float trans = (float)0;
            SetTransparent(monsterPreviewCtrl.target, trans);
        }
        else
        {
            RefreshCardAndModelSwitch();
        }

        if (null != previewAnim)
        {
            // Restarts the loop when nothing is playing or the clip differs. It skips the call
            // when the model has no clip of that name.
            if (!previewAnim.isPlaying || previewAnim.clip.name != loopAnimName)
            {
                if (previewAnim.GetClip(loopAnimName) != null)
                {
                    previewAnim.Play(loopAnimName);
                }
            }
        }
        

        if (mEventMonsterItem != null)
        {
            mEventMonsterItem.Update();
        }        
    }     

    /// <summary>
    /// Builds the entry from an existing EventMonsterItem, copying it into this component's own
    /// item.
    /// </summary>
    public void InitMonsterInfo(EventMonsterItem monItem)
    {
        mEventMonsterItem.Init(monItem);

        DBPetData petData = DBManager.GetDBPet().GetPetData((int)monItem.RecordInfo.mCardDBID);
        sprtHeadIcon.spriteName = petData.Icon;

        SetBG(petData.Race);
        
        lblMonsterName.text = GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID);

        lblMonsterLevel.text = monItem.RecordInfo.mCardLevel.ToString();

       

        uint currenthp = monItem.RecordInfo.mCurrentHP; 
        uint maxHp = monItem.RecordInfo.mMaxHp;

        lblMonsterHp.text = currenthp.ToString() + "/" + maxHp;

        // The slider is a 0 to 1 ratio: 300 current HP of 1200 max gives 0.25. maxHp is expected
        // to be above zero.
        sldMonsterHp.sliderValue = (((float)currenthp) / (float)maxHp);

        ExploreDBData explore = DBManager.GetDBExplore().GetExploreDBDataByMapID(monItem.RecordInfo.mMapID);
        sprtSceneBG.spriteName = explore.SceneName;

        GameObject resPreview = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle");
        monsterPreviewCtrl = NGUITools.AddChild(goMonsterModelRoot, resPreview).GetComponent<ZuDuiGetPet>();
        // Hides the new preview before the pet loads, so it stays invisible until Update applies
        // card mode or the fade.
        SetTransparent(monsterPreviewCtrl.target, (float)0);
        monsterPreviewCtrl.GetPetByDBID((int)monItem.RecordInfo.mCardDBID, 225.0f, 340.0f, 170.0f);

        // 放大模型
        monsterPreviewCtrl.target.transform.localScale = new Vector3(monsterPreviewCtrl.target.transform.localScale.x, monsterPreviewCtrl.target.transform.localScale.y, (float)10);

        // !!!!! 去掉monsterPreviewCtrl里面的按钮
        monsterPreviewCtrl.LvObject.SetActive(false);
        // Switches off the preview prefab's level display, buttons, base sprites and click object,
        // so only the model is visible.
        monsterPreviewCtrl.bakLong.gameObject.SetActive(false);
        monsterPreviewCtrl.choseStar_Button.SetActive(false);
        for (int i = 0; i < monsterPreviewCtrl.dibanSpr.Length; i++)
        {
            monsterPreviewCtrl.dibanSpr[i].enabled = false;
        }

        monsterPreviewCtrl.ClickObj.SetActive(false);

        // Cached for the loop check in Update.
        previewAnim = monsterPreviewCtrl.target.animation;

        // The card is built only once. A later call logs an error and keeps the first card with
        // its first level text.
        if (null == cardControl)
        {
            GameObject res = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate");
            cardControl = NGUITools.AddChild(goMonsterCardRoot, res).GetComponent<CardTemplateControl>();
            cardControl.CardInit(petData.Card, false, true, 1.0f);
            cardControl.lV.text = monItem.RecordInfo.mCardLevel.ToString();

            // Turning off the collider stops the card from taking clicks.
            cardControl.collider.enabled = false;
        }
        else
        {
            Debuger.LogError("Exist card!");
        }       

        lblWitnessName.text = monItem.RecordInfo.mFindUserName;
        lblFoundTime.text = SocialData.SecondsToLocalTime(monItem.RecordInfo.mFindTime).ToString("M/dd hh:mm");
    }

    /// <summary>
    /// Builds the entry from a server monster record. bFromFriend and this component are passed to
    /// the item's Init.
    /// </summary>
    public void InitMonsterInfo(TUserMonsterInfoList monsterInfo, bool bFromFriend)
    {
        mEventMonsterItem.Init(monsterInfo, null, null, bFromFriend, this);

        DBPetData petData = DBManager.GetDBPet().GetPetData((int)monsterInfo.unCardDBID);
        sprtHeadIcon.spriteName = petData.Icon;

        SetBG(petData.Race);

        lblMonsterName.text = GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID);

        lblMonsterLevel.text = monsterInfo.unCardLevel.ToString();



        uint currenthp = monsterInfo.unCurrentHP;
        uint maxHp = monsterInfo.unMaxHP;

        lblMonsterHp.text = currenthp.ToString() + "/" + maxHp;

        sldMonsterHp.sliderValue = (((float)currenthp) / (float)maxHp);

        ExploreDBData explore = DBManager.GetDBExplore().GetExploreDBDataByMapID(monsterInfo.uMapID);
        sprtSceneBG.spriteName = explore.SceneName;

        GameObject resPreview = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle");
        monsterPreviewCtrl = NGUITools.AddChild(goMonsterModelRoot, resPreview).GetComponent<ZuDuiGetPet>();
        monsterPreviewCtrl.GetPetByDBID((int)monsterInfo.unCardDBID, 225.0f, 340.0f, 170.0f);

        // 放大模型
        monsterPreviewCtrl.target.transform.localScale = new Vector3(monsterPreviewCtrl.target.transform.localScale.x, monsterPreviewCtrl.target.transform.localScale.y, (float)10);

        // !!!!! 去掉monsterPreviewCtrl里面的按钮
        monsterPreviewCtrl.LvObject.SetActive(false);
        monsterPreviewCtrl.bakLong.gameObject.SetActive(false);
        monsterPreviewCtrl.choseStar_Button.SetActive(false);
        for (int i = 0; i < monsterPreviewCtrl.dibanSpr.Length; i++)
        {
            monsterPreviewCtrl.dibanSpr[i].enabled = false;
        }

        monsterPreviewCtrl.ClickObj.SetActive(false);

        previewAnim = monsterPreviewCtrl.target.animation;

        if (null == cardControl)
        {
            GameObject res = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate");
            cardControl = NGUITools.AddChild(goMonsterCardRoot, res).GetComponent<CardTemplateControl>();
            cardControl.CardInit(petData.Card, false, true, 1.0f);
            cardControl.lV.text = monsterInfo.unCardLevel.ToString();

            cardControl.collider.enabled = false;
        }
        else
        {
            Debuger.LogError("Exist card!");
        }

        lblWitnessName.text = monsterInfo.szFindUserName;

        lblFoundTime.text = SocialData.SecondsToLocalTime(monsterInfo.unFindTime).ToString("M/dd hh:mm");
        
    }

    /// <summary>
    /// The mask is visible when the entry is not selected. Without a mask, only the flag changes.
    /// </summary>
    public void SetSelected(bool state)
    {
        isSelected = state;
        if (sprtUnselectedMask)
        {
            sprtUnselectedMask.enabled = !state;
        }
    }


    /// <summary>
    /// Sets facing, starts the clip and stores it for Update. Undefeated and attacked monsters face
    /// 180 and idle, escaped ones face 0 and run, and defeated ones face 180 and kneel. Any other
    /// state leaves the pose unchanged.
    /// </summary>
    void SetState(EventMonsterState monState)
    {
        switch (monState)
        {
            case EventMonsterState.eUnDefeated:
            case EventMonsterState.eAttacked:
                monsterPreviewCtrl.target.transform.localEulerAngles = new Vector3(0, 180, 0);
                monsterPreviewCtrl.target.animation.Play("Idle");
                loopAnimName = "Idle";
                break;

            case EventMonsterState.eEscaped:
                monsterPreviewCtrl.target.transform.localEulerAngles = new Vector3(0, 0, 0);
                monsterPreviewCtrl.target.animation.Play("Run");
                loopAnimName = "Run";
                break;

            case EventMonsterState.eDefeated:
                monsterPreviewCtrl.target.transform.localEulerAngles = new Vector3(0, 180, 0);
                monsterPreviewCtrl.target.animation.Play("Kneel");
                loopAnimName = "Kneel";
                break;
        }
    }

    /// <summary>
    /// Both points are converted into goRefCenter's parent space. The y gap minus 11, floored at
    /// zero, is divided by fadeDist and clamped. For example, with fadeDist 60, a gap of 41 gives u
    /// = 0.5, so card alpha and model transparency are both 0.5. A gap of 11 or less gives a fully
    /// visible model and card alpha 0. A gap of 71 or more gives card alpha 1 and deactivates the
    /// model.
    /// </summary>
    void RefreshCardAndModelSwitch()
    {
        // model distance
        Vector3 sceneLocalpt = goRefCenter.transform.parent.InverseTransformPoint(this.transform.position);

        // card local y.
        Vector3 planeLocalpt = goRefCenter.transform.parent.InverseTransformPoint(goRefCenter.transform.position);

        float dist = Mathf.Abs(sceneLocalpt.y - planeLocalpt.y) - 11;
        dist = Mathf.Max(0, dist);
        float u = Mathf.Clamp01(dist / fadeDist);

        if (cardControl != null && cardControl.gameObject != null)
        {
            GameApp.GetUIManager().SetAlpha(cardControl.gameObject, u);
        }

        float trans = 1.0f - u;
        SetTransparent(monsterPreviewCtrl.target, trans);
    }

    Vector4 GetClipArea()
    {
        // The top edge is 0.715 above this object's world y, capped at 0.738. At y 0.01 it is
        // 0.725, and at y 0.1 it hits the cap. The rectangle spans x ± HalfClipWidth, and its
        // bottom is fixed at -10.
        float pos = Mathf.Min((float)0.738, (float)0.715 + gameObject.transform.position.y);
        return new Vector4(gameObject.transform.position.x - HalfClipWidth, pos, gameObject.transform.position.x + HalfClipWidth, -10);
    }

    public void SetVisible(bool visible)
    {
        // Only goVisibleMonsterCard is toggled. This component keeps running, and so does its
        // Update.
        goVisibleMonsterCard.SetActive(visible);
    }

    /// <summary>
    /// A value of zero or less deactivates the object. Any higher value activates it and writes
    /// _Transparent and _ClipArea to every material of every skinned and plain mesh renderer
    /// beneath it.
    /// </summary>
    public void SetTransparent(GameObject go, float transparent)
    {
        if (go != null)
        {
            if (transparent <= 0)
            {
                go.SetActive(false);
            }
            else
            {
                go.SetActive(true);
                Vector4 clipArea = GetClipArea();               
                
                Component[] renders = go.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
                
                foreach(SkinnedMeshRenderer renderer in renders)
                {
                    for (int i = 0; i < renderer.materials.Length; i++)
                    {
                        renderer.materials[i].SetFloat("_Transparent", transparent);
                        renderer.materials[i].SetVector("_ClipArea", clipArea);
                    }
                }

                // Plain mesh renderers get the same two properties as the skinned ones above.
                renders = go.GetComponentsInChildren(typeof(MeshRenderer));

                MeshRenderer renderer2;

                foreach (MeshRenderer renderer in renders)
                {
                    renderer2 = renderer as MeshRenderer;

                    for (int i = 0; i < renderer.materials.Length; i++)
                    {
                        renderer2.materials[i].SetFloat("_Transparent", transparent);
                        renderer2.materials[i].SetVector("_ClipArea", clipArea);
                    }

                }
            }
        }
    }

    int CalcMaxHp(DBPetData petData, int level)
    {
        return DBManager.GetDBPet().GetMonsterRealHp(petData, level, -1, 100);
    }   

    public void SetTex(string cardName)
    {
           
    }

    public void SetCardLevel(string cardLevel)
    {
        lblMonsterLevel.text = cardLevel;
    }


    public void SetItemName(string name)
    {

        lblMonsterName.text = name;
    }

    public void SetFindTime(string time)
    {
        lblFoundTime.text = time;
    }

    public void SetFinderName(string finder)
    {
        lblWitnessName.text = finder;
    }  

    /// <summary>
    /// Uses the same ratio as initialisation: hp 50 of maxHp 200 puts the slider at 0.25.
    /// </summary>
    public void SetHPValue(uint hp, uint maxHp)
    {
        lblMonsterHp.text = hp.ToString() + "/" + maxHp.ToString();

        sldMonsterHp.sliderValue = (((float)hp) / (float)maxHp);

    }

    /// <summary>
    /// Sets the same sprite for every race.
    /// </summary>
    void SetBG(int race)
    {        
        sprtBloodSlot.spriteName  = "zhandoudiban";         
    }

    /// <summary>
    /// The label always changes and opState is always stored. The board sprite changes only for the
    /// three states listed. Any other state keeps the previous sprite.
    /// </summary>
    public void SetOp(string strOp, MonsterOpState opState)
    {
        lblOperState.text = strOp;

        switch (opState)
        {
            case MonsterOpState.eAttack:
                sprtOperStateBoard.spriteName = fightBoardSprtName;
                break;

            case MonsterOpState.eRecord:
                sprtOperStateBoard.spriteName = recordBoadrSprtName;
                break;

            case MonsterOpState.eReward:
                sprtOperStateBoard.spriteName = rewardBoardSprtName;
                break;
        }

        monsterOpState = opState;
    }

    /// <summary>
    /// Sets the status text, then turns the model and swaps its looping clip through SetState.
    /// </summary>
    public void SetStatus(string status, EventMonsterState monsterState)
    {
        lblMonsterState.text = status;

        this.SetState(monsterState);
    }

    /// <summary>
    /// Hands the stored operation to the EventMonsterItem.
    /// </summary>
    public void ExecuteOp()
    {
        mEventMonsterItem.ExecuteOp();
    }    

    public void ShowMonster()
    {
        // Moves the model root to a fixed local position.
        goMonsterModelRoot.transform.localPosition = new Vector3(0, -85, 90);
    }

    bool isShaderSet = false;    
}
