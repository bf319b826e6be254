/*
 * Runs a card-strengthening panel: the player picks one target card (SelectedRoleID) and a set of
 * material cards (SelectedNumIDList), sees the gold cost and a level preview, and sends one
 * strengthen request. Both selections are static, so they survive while this window closes and the
 * selection or preview window opens; they are copied into SelectRolePanel before each switch.
 * gridInit and ComfirmDelete keep the card grid, the cost total and the projected experience in
 * step with the list. A result runs as an iTween chain: QiangHuaExcuteRespone, QiangHuaOperate, a
 * tap on the MengBan overlay that CallShengjiBack handles, then QiangHuaResponeEnd, which calls
 * PanelInit to rebuild the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class QiangHuaTemplate : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other code sees null once this component is gone.
    /// </summary>
    public static QiangHuaTemplate Instance;
    /// <summary>
    /// A value of 0 means no target; PanelInit and SingleInit also treat an ID missing from
    /// CardData as no target.
    /// </summary>
    public static ulong SelectedRoleID;
    /// <summary>
    /// Material card IDs in selection order; gridInit and autoEatCard rebuild the grid and totals
    /// from this list.
    /// </summary>
    public static  List<ulong> SelectedNumIDList = new List<ulong>();
    public UILabel Lable_feiyong_;
    /// <summary>
    /// Running sum of each material's PropertyValue.TotalExp; the label shows one fifth of it
    /// through GetSumFeiYong.
    /// </summary>
    int sumFeiyong = 0;
    public UILabel Lable_jinbi_;
    public GameObject selectButton;
    public GameObject PanelObj;
    public GameObject SelectNumBar;
    GameObject PrefabZcard;
    GameObject prefabRole;
    public GameObject ListParent;
    public Transform DisappearObj;
    /// <summary>
    /// Card objects clicked for removal; deleteCard fills it and ComfirmDelete empties it straight
    /// away.
    /// </summary>
    List<GameObject> tempGameCardLists = new List<GameObject>();
    /// <summary>
    /// Empty-slot placeholders that pad the grid to five; ZCardInit recreates them.
    /// </summary>
    List<GameObject> allZcard = new List<GameObject>();
    GameObject QiangHuaEffectPrefab;
    GameObject QiangHuaEffectInstance;
    /// <summary>
    /// The target's total experience for its level and rank plus its CurExp, plus what each
    /// material adds; fed to GetPreviewData and compared with the experience caps before sending.
    /// </summary>
    float TotolExp = 0f;
    private int ShenJiNum;	//摇动强化卡之前的等级
    /// <summary>
    /// Blocks a second strengthen request while one is pending; cleared in ComfirmQiangHua and
    /// secondComfirmQiangHua, set again by QiangHuaResponeEnd or LoadFailCallBACK.
    /// </summary>
    private bool CanSend = true;
    /// <summary>
    /// When true, Update spawns material cards in batches of three from InitPet, using TimeTipCount
    /// and indexPlus as the schedule.
    /// </summary>
    private bool InitGridSw = false;
    private float TimeTipCount;
    private int indexPlus = 0;
    public shengJiTeXiao myShengJi;//升级动画
    public GameObject shiningCircle;
    public GameObject SendQiangHuaButton;
    public GameObject QuickQiangHuaButton;
    public GameObject PreInfoObj;
    /// <summary>
    /// Labels under PreInfoObj; SetPreInfo writes indexes 0 to 2, so at least three UILabel
    /// children must exist.
    /// </summary>
    UILabel[] myPreInfo;
    /// <summary>
    /// Count from testGouliang; Update only checks whether it is above zero.
    /// </summary>
    int gouliangNum = 0;
    List<Pet> InitPet = new List<Pet>();
    /// <summary>
    /// Overlay whose BoxCollider blocks input during the result animation; its click later advances
    /// the sequence.
    /// </summary>
    public GameObject MengBan;

    /// <summary>
    /// Card objects for the selected materials, kept so ZCardInit and willReturnAtuoEat can destroy
    /// them.
    /// </summary>
    List<GameObject> allTemp = new List<GameObject>();
    /// <summary>
    /// Hooks up both buttons, loads the effect prefab once and caches the preview labels;
    /// PreInfoObj stays hidden until SetPreInfo shows it.
    /// </summary>
    void Awake()
    {
        Instance = this;
        UIEventListener.Get(SendQiangHuaButton).onClick = SendQiangHua;
        UIEventListener.Get(QuickQiangHuaButton).onClick = autoEatCard;
        QiangHuaEffectPrefab = (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/QiangHuaEffect");
        myPreInfo = PreInfoObj.GetComponentsInChildren<UILabel>();
        PreInfoObj.SetActive(false);
    }

    /// <summary>
    /// Opens the waiting window as special only when it is closed, so a second call does not reopen
    /// it.
    /// </summary>
    void OpenSceneWaiting()
    {
        WaitingWnd tWnd = GameApp.GetUIManager().GetWnd( "WaitingWnd" ) as WaitingWnd;
        if (tWnd.IsClose())
        {
            tWnd.bSpecial = true;
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }

    /// <summary>
    /// Destroys the live effect and unhooks ReSelect from ZhuanJingGetPet's preview event, so that
    /// event cannot call into a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        if (QiangHuaEffectInstance != null)
        {
            DestroyImmediate(QiangHuaEffectInstance);
            QiangHuaEffectInstance = null;
        }
        QiangHuaEffectPrefab = null;
        if (ZhuanJingGetPet.Instance)
        {
            ZhuanJingGetPet.Instance.OnClickPreview -= ReSelect;
        }
        Instance = null;
    }

    /// <summary>
    /// Rebuilds the whole panel from the static selection. It closes the panel early when there is
    /// no valid target; otherwise it calls SetPreInfo, SingleInit, gridInit and testGouliang in
    /// that order.
    /// </summary>
    public void PanelInit()
	{
        PanelObj.transform.localPosition = Vector3.zero;
		// Prefabs load on first use and are kept for later rebuilds.
		if(prefabRole==null)
		{
			prefabRole = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
		}
		
		if (PrefabZcard==null)
		{
			PrefabZcard = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/QiangHuaWnd/ZCard") as GameObject;
		}
		Lable_jinbi_.text = GameApp.GetMainRole().Gold.ToString();
        Lable_feiyong_.text = "0";
        UIEventListener.Get(selectButton).onClick = SelectRole;
        shiningCircle.SetActive(false);
		// The target may have been consumed or removed since it was chosen; in that case the
		// materials are dropped and CloseThis sends the player back.
		if(SelectedRoleID== 0 || !CardData.Instance().GetCardDic().ContainsKey(SelectedRoleID))
		{
            SelectedNumIDList.Clear();
            PanelObj.SetActive(false);
			CloseThis(gameObject);
			return;
		}
        PanelObj.SetActive(true);
        SetPreInfo(0, 0, 0);
        SingleInit();
		gridInit();
        testGouliang();
	}

    /// <summary>
    /// Resets the totals, removes materials that are gone or now in group data, and rebuilds the
    /// grid. It then sets the cost label, the count label and the level preview.
    /// </summary>
    public void gridInit()
    {
        sumFeiyong = 0;
        TotolExp = 0;
        tempGameCardLists.Clear();
        // TotolExp starts from the target's own progress. For example, a total of 1200 for its
        // level and rank plus CurExp 50 gives 1250 before any material is added.
        if (ZhuanJingGetPet.Instance.IndexPet != null)
        {
            TotolExp = DBManager.GetDBCardLevelup().GetTotalExpByRank((int)ZhuanJingGetPet.Instance.IndexPet.Level, ZhuanJingGetPet.Instance.IndexPet.DBData.Rank) + ZhuanJingGetPet.Instance.IndexPet.CurExp;
        }
        if (SelectedNumIDList.Count == 0)
        {
            SelectNumBar.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 20423);
            ZCardInit(0);
            if (ZhuanJingGetPet.Instance)
            {
                ZhuanJingGetPet.Instance.setExp( ZhuanJingGetPet.Instance.IndexPet ) ;
            }
            return;
        }
       
        List<ulong> tempLi = new List<ulong>();
       
        // IDs to drop go into a separate list first, because removing from SelectedNumIDList while
        // iterating it would throw InvalidOperationException.
        foreach (ulong item in SelectedNumIDList)
        {
           
            if (!CardData.Instance().GetCardDic().ContainsKey(item))
            {
                tempLi.Add(item);
            }
            else if (CardData.Instance().GetCardDic()[item].isInGroupData())
            {
                tempLi.Add(item);
            }

        }
        ReBuildList(tempLi);
      
        // Pruning may have emptied the list, so the empty-state branch runs again.
        if (SelectedNumIDList.Count == 0)
        {
            SelectNumBar.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 20423);
            ZCardInit(0);
            if (ZhuanJingGetPet.Instance)
            {
                ZhuanJingGetPet.Instance.setExp(ZhuanJingGetPet.Instance.IndexPet);
            }
            return;
        }
        shiningCircle.SetActive(true);
        shiningCircle.transform.position = SendQiangHuaButton.transform.position + new Vector3(0, 0, -.01f);
        // With fewer than five materials, cards are built here and ZCardInit pads the rest (three
        // materials give two placeholders). With five or more, no placeholders are made and Update
        // builds the cards over later frames.
        if(SelectedNumIDList.Count < 5)
        {
            ZCardInit(SelectedNumIDList.Count);
            foreach (ulong cardUniqueID in SelectedNumIDList)
            {
                GameObject cardObj = NGUITools.AddChild(ListParent, prefabRole);
                cardObj.GetComponent<CardTemplateControl>().CardInit(true, true, 0.73f, CardData.Instance().GetCardByUniqueID(cardUniqueID),true);
                cardObj.GetComponent<CardTemplateControl>().SetDisAppearObj(DisappearObj, 2f, false, 0.4f);
                allTemp.Add(cardObj);
                Pet pet = CardData.Instance().GetCardByUniqueID(cardUniqueID);
                UIEventListener.Get(cardObj).onClick += deleteCard;
                // Each material adds its TotalExp to the cost and, to TotolExp, its own
                // level-and-rank total plus CurExp plus its DBData.EXP.
                sumFeiyong += pet.PropertyValue.TotalExp;
                TotolExp += (DBManager.GetDBCardLevelup().GetTotalExpByRank((int)pet.Level, pet.DBData.Rank) + pet.CurExp) * 1f + pet.DBData.EXP;
            }
            ListParent.GetComponent<UIGrid>().Reposition();
        }
        else
        {
            ZCardInit(SelectedNumIDList.Count);
            InitPet.Clear();
            foreach (ulong item in SelectedNumIDList)
            {
                Pet pet = CardData.Instance().GetCardByUniqueID(item);
                InitPet.Add(pet);
                sumFeiyong += pet.PropertyValue.TotalExp;
                TotolExp += (DBManager.GetDBCardLevelup().GetTotalExpByRank((int)pet.Level, pet.DBData.Rank) + pet.CurExp) * 1f + pet.DBData.EXP;
            }
            // Starts the batched spawning in Update from the first pet.
            InitGridSw = true;
            TimeTipCount = 0f;
            indexPlus = 0;
        }
        // The cost turns red when the fifth of sumFeiyong is more than the player's gold;
        // SendQiangHua uses the same test to refuse.
        if (GetSumFeiYong(sumFeiyong) > GameApp.GetMainRole().Gold)
        {
            Lable_feiyong_.text = FontMgr.FontColor_Red + GetSumFeiYong(sumFeiyong).ToString();
        }
        else
        {
            Lable_feiyong_.text = GetSumFeiYong(sumFeiyong).ToString();
        }
        // Label is a localized prefix, the material count and a localized suffix.
        SelectNumBar.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 20311) + SelectedNumIDList.Count.ToString() + GameApp.GetLocalization().GetText("UILocal", 20322);
        if (ZhuanJingGetPet.Instance)
        {
            // Preview of the target after absorbing TotolExp, limited by its rank and MaxLevel.
            var preData = DBManager.GetDBCardLevelup().GetPreviewData((int)TotolExp, ZhuanJingGetPet.Instance.IndexPet.DBData.Rank, (int)ZhuanJingGetPet.Instance.IndexPet.PropertyValue.MaxLevel) ;
            ZhuanJingGetPet.Instance.SetDbPetInfo(preData);
        }
        
    }

    /// <summary>
    /// Removes each listed ID from the selection; List.Remove drops only the first match per call.
    /// </summary>
    void ReBuildList(List<ulong> tempLi)
    {
        if(tempLi.Count == 0)
        {
            return;
        }
        foreach (ulong item in tempLi)
        {
            SelectedNumIDList.Remove( item );
        }
    }
    /// <summary>
    /// Destroys every placeholder and card object, then adds 5 - Num placeholders, so Num of 5 or
    /// more adds none. Callers re-add card objects afterwards.
    /// </summary>
    void ZCardInit(int Num)
    {
        foreach (var item in allZcard)
        {
            DestroyImmediate(item);
        }
        allZcard.Clear();
        foreach (var item in allTemp)
        {
            DestroyImmediate(item);
        }
        allTemp.Clear();
        for (int i = Num; i < 5; i++)
        {
            GameObject placeholderObj = NGUITools.AddChild(ListParent, PrefabZcard);
            placeholderObj.transform.localScale = new Vector3(67, 118, 1);
            allZcard.Add(placeholderObj);
            // Placeholders are renamed only while fewer than five materials are selected.
            if(SelectedNumIDList.Count<5)
            {
                placeholderObj.name = "0Zcard";
            }
        }
		// Detaching and re-attaching makes selectButton the last child of ListParent;
		// MarkParentAsChanged lets NGUI widgets under it update for the parent change before the
		// grid repositions.
		selectButton.transform.parent = null;
		NGUITools.MarkParentAsChanged(selectButton);
		selectButton.transform.parent = ListParent.transform;
        ListParent.GetComponent<UIGrid>().Reposition();
    }
    /// <summary>
    /// Clears an invalid target ID; for a valid one it refreshes the target view and starts the
    /// level-up display, passing SetQiangHuaCallBack as its callback.
    /// </summary>
    public void SingleInit()
    {
		if(SelectedRoleID== 0 || !CardData.Instance().GetCardDic().ContainsKey(SelectedRoleID))
		{
			SelectedRoleID = 0;
            return;
		}
        ShowRenwu();
        if (ZhuanJingGetPet.Instance.IndexPet != null)
        {
            myShengJi.SetInfoStart(ZhuanJingGetPet.Instance.IndexPet, SetQiangHuaCallBack);//升级动画
        }
    }
    /// <summary>
    /// Closes the waiting window if it is open, starts the result sequence, then resets
    /// CardZhuanJingWnd for the current target pet.
    /// </summary>
    public void QiangHuaRespone()
    {
        if(GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }
        QiangHuaExcuteRespone();
        CardZhuanJingWnd tZCardZhuanJingWnd = GameApp.GetUIManager().GetWnd( "CardZhuanJingWnd" ) as CardZhuanJingWnd;
        tZCardZhuanJingWnd.ResetQiangHua(ZhuanJingGetPet.Instance.IndexPet);
    }

    /// <summary>
    /// Clears the material selection and grid, then moves and scales the target model toward the
    /// camera. iTween calls QiangHuaOperate on this gameObject when the 0.8 s move ends, so that
    /// method name must stay in step with the hash.
    /// </summary>
    void QiangHuaExcuteRespone()
    {
        Debuger.Log("11111111111111111111111111111111111111111111111111111111111111111111111");
        GameApp.GetAudioManager().PlayUIAudio("71", 0.8f);
        InitGridSw = false;
        Lable_jinbi_.text = GameApp.GetMainRole().Gold.ToString();
        sumFeiyong = 0;
        Lable_feiyong_.text = sumFeiyong.ToString();
        SelectNumBar.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 20423);
        SelectedNumIDList.Clear();
        tempGameCardLists.Clear();
        foreach (var item in allTemp)
        {
            if (item != null)
            {
                DestroyImmediate(item);
            }
        }
        allTemp.Clear();
        ZCardInit(0);
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
        if (ZhuanJingGetPet.Instance)
        {
            iTween.MoveTo(ZhuanJingGetPet.Instance.IndexPet.m_ObjInstance,
                      iTween.Hash("position", new Vector3(0, -20, -630), "time", 0.8f, "islocal", true,
                      "oncomplete", "QiangHuaOperate", "oncompletetarget", gameObject));
            iTween.ScaleTo(ZhuanJingGetPet.Instance.IndexPet.m_ObjInstance,
                      iTween.Hash("scale", new Vector3(300, 300, 300), "time", 0.8f, "islocal", true));
            // Brings the overlay in front and enables its collider so other input is blocked until
            // QiangHuaResponeEnd.
            MengBan.transform.localPosition = new Vector3(0, 0, -350);
            MengBan.GetComponent<UISprite>().color = new Color(1, 1, 1, 255);
            MengBan.GetComponent<BoxCollider>().enabled = true;
            Debuger.Log("22222222222222222222222222222222222222222222222222222222222222222222222222222222");
        }
    }
    /// <summary>
    /// Spawns the strengthen effect under this object at a fixed offset, plays the buff and starts
    /// the level-up animation for the target card.
    /// </summary>
    void QiangHuaOperate()
    {
        
        QiangHuaEffectInstance = NGUITools.AddChild(gameObject, QiangHuaEffectPrefab);
        QiangHuaEffectInstance.transform.localPosition += new Vector3(30, -280, -695);
        QiangHuaEffectInstance.transform.localScale = new Vector3(35, 35, 35);
        ZhuanJingGetPet.Instance.PlayBuff("Buff");
        //进入升阶表演
        myShengJi.SetAnimationStart(CardData.Instance().GetCardByUniqueID(QiangHuaTemplate.SelectedRoleID));
        Debuger.Log("4444444444444444444444444444444444444444444444444444444444444444444444444444444444444");
    }
    /// <summary>
    /// Handed to myShengJi in SingleInit; it makes the next overlay tap call CallShengjiBack.
    /// </summary>
    public void SetQiangHuaCallBack()
    {
        UIEventListener.Get(MengBan).onClick += CallShengjiBack;
    }
    /// <summary>
    /// Clears the overlay handler first, so extra taps do nothing, then moves the model back and
    /// shrinks it. QiangHuaResponeEnd runs when the move ends.
    /// </summary>
    void CallShengjiBack(GameObject go)
    {
        myShengJi.HideTupo();
        UIEventListener.Get(MengBan).onClick = null;
        iTween.MoveTo(ZhuanJingGetPet.Instance.IndexPet.m_ObjInstance,
             iTween.Hash("position", new Vector3(0, 0, 70), "delay", 0.4f, "time", 0.8f, "islocal", true,
             "oncomplete", "QiangHuaResponeEnd", "oncompletetarget", gameObject));
        iTween.ScaleTo(ZhuanJingGetPet.Instance.IndexPet.m_ObjInstance,
                  iTween.Hash("scale", new Vector3(220, 220, 220), "delay", 0.3f, "time", 0.8f, "islocal", true));
        if (ZhuanJingGetPet.Instance)
        {
            ZhuanJingGetPet.Instance.SetInfoUpdate();
        }
    }

    /// <summary>
    /// Ends the sequence: allows sending again, removes the effect, hides the overlay and rebuilds
    /// the panel from the updated card data.
    /// </summary>
    void QiangHuaResponeEnd()
    {
		
        CanSend= true;
        DestroyImmediate(QiangHuaEffectInstance);

        Debuger.Log("555555555555555555555555555555555555555555555555555555555555555555555555");
        MengBan.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        MengBan.GetComponent<BoxCollider>().enabled = false;
        MengBan.transform.localPosition = new Vector3(0, 0, 1);
        PanelInit();
        shiningCircle.SetActive(false);
    }
    /// <summary>
    /// Toggles the clicked card in tempGameCardLists. Because ComfirmDelete runs at once and clears
    /// the list, one click removes that one card.
    /// </summary>
    public void deleteCard(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("4", 0);
        if (tempGameCardLists.Contains(go))
        {
            tempGameCardLists.Remove(go);
        }
        else
        {
            tempGameCardLists.Add(go);
        }
        if (tempGameCardLists.Count != 0)
        {
            ComfirmDelete(tempGameCardLists);
        }
    }
    /// <summary>
    /// For each card object: subtracts its cost and experience with the same formula gridInit
    /// added, removes its ID and destroys it. It then refreshes labels, the preview and the grid.
    /// </summary>
    void ComfirmDelete(List<GameObject> tempGameCardList)
    {
        if (tempGameCardList.Count == 0)
        {
            return;
        }
        foreach (GameObject go in tempGameCardList)
        {
            Pet pet = CardData.Instance().GetCardByUniqueID(go.GetComponent<CardTemplateControl>().CardId);
            sumFeiyong -= pet.PropertyValue.TotalExp;
            TotolExp -= (DBManager.GetDBCardLevelup().GetTotalExpByRank((int)pet.Level, pet.DBData.Rank) + pet.CurExp) * 1f + pet.DBData.EXP;
            SelectedNumIDList.Remove(go.GetComponent<CardTemplateControl>().CardId);
            allTemp.Remove(go);
            DestroyImmediate(go);
        }
        tempGameCardList.Clear();
        tempGameCardLists.Clear();
        SelectNumBar.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 20311) + SelectedNumIDList.Count.ToString() + GameApp.GetLocalization().GetText("UILocal", 20322);
        ListParent.GetComponent<UIGrid>().Reposition();
        // With no materials left, the preview resets to zero and the target's own experience is
        // shown again.
        if (SelectedNumIDList.Count == 0)
        {
            SelectNumBar.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 20423);
            if (ZhuanJingGetPet.Instance)
            {
                ShowRenwu();
                SetPreInfo(0, 0, 0);
                ZhuanJingGetPet.Instance.setExp( ZhuanJingGetPet.Instance.IndexPet ) ;
            }
            shiningCircle.SetActive(false);
            
        }
        else
        {
            if (ZhuanJingGetPet.Instance)
            {
                ZhuanJingGetPet.Instance.SetDbPetInfo(DBManager.GetDBCardLevelup().GetPreviewData((int)TotolExp,  ZhuanJingGetPet.Instance.IndexPet.DBData.Rank, (int)ZhuanJingGetPet.Instance.IndexPet.PropertyValue.MaxLevel));
            }
        }
		
		// Below five materials the grid is rebuilt from the list with placeholders. For example,
		// going from five to four destroys all cards and recreates four plus one placeholder.
		if(SelectedNumIDList.Count < 5)
		{
			ZCardInit(SelectedNumIDList.Count);
			foreach (ulong cardUniqueID in SelectedNumIDList)
			{
				GameObject cardObj = NGUITools.AddChild(ListParent, prefabRole);
				cardObj.GetComponent<CardTemplateControl>().CardInit(true, true, 0.73f, CardData.Instance().GetCardByUniqueID(cardUniqueID),true);
				cardObj.GetComponent<CardTemplateControl>().SetDisAppearObj( DisappearObj ,2f, false, 0.4f);
				allTemp.Add(cardObj);
				UIEventListener.Get( cardObj ).onClick = deleteCard;
			}
			ListParent.GetComponent<UIGrid>().Reposition();
		}
		
        // Same red-when-short cost display as gridInit.
        if (GetSumFeiYong( sumFeiyong ) > GameApp.GetMainRole().Gold)
        {
            Lable_feiyong_.text = FontMgr.FontColor_Red + GetSumFeiYong(sumFeiyong).ToString();
        }
        else
        {
            Lable_feiyong_.text = GetSumFeiYong(sumFeiyong).ToString();
        }
        ListParent.transform.parent.GetComponent<UIDraggablePanel>().RestrictWithinBounds(true);
    }
    public void SelectRole(GameObject go)
	{
		// Eligible materials: a DBData row, a non-zero key, none of three excluded data IDs, not
		// the target, not in group data, and rank 3 or lower or no second skill. The list is only
		// used to test whether any card qualifies.
		List<ulong> ss = new List<ulong>();//可选择的列表

        //不应该出现的宠物别的地方已经出现过的或者是已经上阵的
        Dictionary<ulong, Pet> allPetDic = CardData.Instance().GetCardDic();
        foreach (var item in allPetDic)
        {
            if (item.Value.DBData == null || item.Key == 0)
            {
                continue;
            }
            if (item.Value.DBData.ID == 101501 || item.Value.DBData.ID == 101410 || item.Value.DBData.ID == 101308)
            {
                continue;
            }
            if (SelectedRoleID == item.Key || item.Value.isInGroupData())
            {
                continue;
            }
            if (item.Value.DBData.Rank <= 3)
            {
                ss.Add(item.Key);
            }
            else if (item.Value.DBData.Skill2ID == string.Empty || item.Value.DBData.Skill2ID == "0")
            {
                ss.Add(item.Key);
            }
        }

		// With no eligible material, a notice pops and the window stays.
		if(ss.Count == 0)
		{
			//提示没有材料可以选择
            GameApp.GetUIManager().PopNotifyMessageWnd("239", true, null);
			return;
		}
		// Hands the current selection to SelectRolePanel before this window closes, with every
		// card selectable.
		SelectRolePanel.TempList.Clear();
		SelectRolePanel.TempList.AddRange(SelectedNumIDList);
		SelectRolePanel.TempID = SelectedRoleID;
		SelectRolePanel.CanSelectAll = true;
		GameApp.GetUIManager().CloseWnd("QiangHuaWnd");
        GameApp.GetUIManager().OpenWnd("SelectRoleWnd", true, true, eUILayer.MaxLayer);
        GameApp.GetUIManager().GetWnd("CardZhuanJingWnd").SetActive(false);
        GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").SetActive(false);

	}
    /// <summary>
    /// Updates ZhuanJingGetPet with the current target, resets every static selection, closes this
    /// window, then reopens the window named in QiangHuaWnd.FromWnd and clears that name.
    /// </summary>
    public void CloseThis(GameObject go)
    {
        ZhuanJingGetPet.Instance.getPet(SelectedRoleID);
		SelectRolePanel.TempID = 0;
        SelectRolePanel.TempList.Clear();
		SelectedRoleID = 0;
		SelectedNumIDList.Clear();
		TuPoPanel.ToPoRoleID = 0;
        GameApp.GetUIManager().CloseWnd("QiangHuaWnd");
        QiangHuaWnd tWnd = GameApp.GetUIManager().GetWnd( "QiangHuaWnd" ) as QiangHuaWnd;
        if (tWnd.FromWnd == "ZuDuiWnd")
        {
            GameApp.GetUIManager().OpenWnd("ZuDuiWnd", true, true, eUILayer.MaxLayer);
            tWnd.FromWnd = string.Empty;
        }
        else if (tWnd.FromWnd == "SelectZuDuiWnd")
        {
            // Sort filters go back to zero before the team-select window reopens.
            sortText.CurrentRace = 0;
            sortText.CurrentRank = 0;
            sortText.CurrentOther = 0;
            GameApp.GetUIManager().OpenWnd("SelectZuDuiWnd", true, true, eUILayer.MaxLayer);
            tWnd.FromWnd = string.Empty;
        }
    }

   

    /// <summary>
    /// Opens the selection window as SelectRole does, but with no eligibility check, CanSelectAll
    /// false and CurrentOther set to 10.
    /// </summary>
    public void SelectStar(GameObject go)
    {
        sortText.CurrentRace = 0;
        sortText.CurrentRank = 0;
        sortText.CurrentOther = 10;

        SelectRolePanel.TempList.Clear();
        SelectRolePanel.TempList.AddRange(SelectedNumIDList);
        SelectRolePanel.TempID = SelectedRoleID;
        SelectRolePanel.CanSelectAll = false;
        GameApp.GetUIManager().CloseWnd("QiangHuaWnd");
        GameApp.GetUIManager().OpenWnd("SelectRoleWnd", true, true, eUILayer.MaxLayer);
    }

    /// <summary>
    /// Refreshes the target view only while ZhuanJingRenWuWnd is open.
    /// </summary>
    public void ShowRenwu()
    {
        if (GameApp.GetUIManager().GetWnd("ZhuanJingRenWuWnd").IsOpen())
        {
            ZhuanJingGetPet.Instance.getPet(SelectedRoleID);
            ZhuanJingGetPet.Instance.SetOnlyNotAddData();
        }

    }
    /// <summary>
    /// Opens PreviewWnd for the given card ID, only when it is closed. The selection is first
    /// handed to SelectRolePanel, and the preview is given SelectRoleWnd and QiangHuaWnd as its
    /// window names.
    /// </summary>
    private void ReSelect(ulong ID)
    {

        if (GameApp.GetUIManager().GetWnd("PreviewWnd").IsClose())
        {
            sortText.CurrentRace = 0;
            sortText.CurrentRank = 0;
            sortText.CurrentOther = 10;
            SelectRolePanel.TempList.Clear();
            SelectRolePanel.TempList.AddRange(SelectedNumIDList);
            SelectRolePanel.TempID = SelectedRoleID;
            SelectRolePanel.CanSelectAll = false;
            GameApp.GetUIManager().CloseWnd("QiangHuaWnd");
            GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
            PreviewWnd.mInstance.PreviewWndInit(ID);
            PreviewWnd.mInstance.InitWndStr("SelectRoleWnd", "QiangHuaWnd", "");
        }
        
        
    }

    #region 强化界面按键函数
    /// <summary>
    /// 发送请求强化请求
    /// </summary>
    /// <param name="go"></param>
    void SendQiangHua(GameObject go)
    {

        // Refuses when the gold is short or the target is at MaxLevel. A material of rank 4 or
        // higher with a second skill brings up a confirm box that leads to ComfirmQiangHua;
        // otherwise it is called directly.
        if (GetSumFeiYong(sumFeiyong) > GameApp.GetMainRole().Gold)
        {
            //金币不够
            GameApp.GetUIManager().PopTouchTipsWnd(null, "60", "", "3");
            return;
        }
        if (ZhuanJingGetPet.Instance.IndexPet.Level == ZhuanJingGetPet.Instance.IndexPet.PropertyValue.MaxLevel)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, "76", "", "3");
            return;
        }
        foreach (ulong item in SelectedNumIDList)
        {
            if (CardData.Instance().GetCardByUniqueID(item).DBData.Rank >= 4
                && CardData.Instance().GetCardByUniqueID(item).DBData.Skill2ID != string.Empty
                && CardData.Instance().GetCardByUniqueID(item).DBData.Skill2ID != "0")
            {
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(ComfirmQiangHua, null,
                    GameApp.GetLocalization().GetText("TipsLocal", 4), "", "1", "2");
                return;
            }
        }
		
        ComfirmQiangHua();
    }
    /// <summary>
    /// Sends only with a target and at least one material. Going too far past the level cap needs
    /// one more confirmation through secondComfirmQiangHua.
    /// </summary>
    void ComfirmQiangHua()
    {
        if (SelectedRoleID != 0 && SelectedNumIDList.Count > 0)
        {
            Pet pet = CardData.Instance().GetCardByUniqueID(SelectedRoleID);
            int MaxEXP = 0;
            // With a MaxLevel of 100 the cap is that level's total plus 5000. Otherwise it is the
            // total for MaxLevel + 1; for MaxLevel 60 that is the level-61 total.
            if (pet.PropertyValue.MaxLevel == 100)
            {
                MaxEXP = DBManager.GetDBCardLevelup().GetTotalExpByRank((int)pet.PropertyValue.MaxLevel, pet.DBData.Rank) + 5000;
            }
            else
            {
                MaxEXP = DBManager.GetDBCardLevelup().GetTotalExpByRank((int)pet.PropertyValue.MaxLevel + 1, pet.DBData.Rank);
            }
            pet = null;
            // Reaching the cap opens the extra confirm box and does not send from here.
            if (TotolExp >= MaxEXP)
            {
                //超经验提示
                GameApp.GetUIManager().PopOkCancelMsgBoxWnd(secondComfirmQiangHua, null, GameApp.GetLocalization().GetText("TipsLocal", 28117), "", "1", "2");
                return;
            }
            if (!CanSend)
            {
                return;
            }

            CanSend = false;
            OpenWainting();
            // Stores the target level from before the request.
            ShenJiNum = (int)ZhuanJingGetPet.Instance.IndexPet.Level;

            GameApp.GetNetManager().SendReqMsgStrongCard_GS(SelectedRoleID, SelectedNumIDList);
        }
    }

    /// <summary>
    /// Sends without the experience cap check, still guarded by CanSend.
    /// </summary>
    public void secondComfirmQiangHua()
    {
        if (SelectedRoleID != 0 && SelectedNumIDList.Count > 0)
        {
            if (!CanSend)
            {
                return;
            }
            CanSend = false;
            OpenWainting();
            ShenJiNum = (int)ZhuanJingGetPet.Instance.IndexPet.Level;
            GameApp.GetNetManager().SendReqMsgStrongCard_GS(SelectedRoleID, SelectedNumIDList);
        }
    }

    /// <summary>
    /// Opens the waiting window once, with a failure callback that allows sending again, and moves
    /// its root 150 units toward the camera on z.
    /// </summary>
    void OpenWainting()
    {
        if (!GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            WaitingWnd tWnd = GameApp.GetUIManager().GetWnd( "WaitingWnd" ) as WaitingWnd;
            tWnd.bSpecial = true;
            tWnd.SetLoadingFailCallBack(LoadFailCallBACK);
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
            GameApp.GetUIManager().GetWnd("WaitingWnd").WndRootGameobject.transform.localPosition += new Vector3(0, 0, -150);
        }
    }

	/// <summary>
	/// Lets a failed request be retried by clearing the send block.
	/// </summary>
	public void LoadFailCallBACK()
    {
        CanSend = true;
    }
    /// <summary>
    /// SumFeiyong的五分之一消耗
    /// </summary>
    /// <param name="SumFeiyong"></param>
    /// <returns></returns>
    int GetSumFeiYong(int SumFeiyong)
    {
        // Integer division rounds down: 1234 gives 246, and any sum under 5 gives 0.
        return SumFeiyong / 5;
    }
    #endregion

    /// <summary>
    /// Turns the highlight back on while materials and fodder exist, and runs the batched card
    /// spawning started by gridInit.
    /// </summary>
    void Update()
    {
        if (SelectedNumIDList.Count > 0 && gouliangNum>0 )
        {
            if (!shiningCircle.activeInHierarchy )
            {
                shiningCircle.SetActive(true);
                shiningCircle.transform.position = SendQiangHuaButton.transform.position + new Vector3(0, 0, -.01f);
            }
        }

        if (InitGridSw)
        {
            TimeTipCount += Time.deltaTime;
            // A batch of up to three runs once elapsed time passes indexPlus * 0.01 s. For 8 pets:
            // cards 0–2 at once, 3–5 after 0.03 s, 6–7 after 0.06 s, then indexPlus 9 stops it.
            if (TimeTipCount > indexPlus*0.01)
            {
                for (int i = 0; i < 3; i++)
                {
                    if ((indexPlus + i) < InitPet.Count)
                    {
                        GameObject cardObj = NGUITools.AddChild(ListParent, prefabRole);
                        cardObj.GetComponent<CardTemplateControl>().CardInit(true, true, 0.73f, InitPet[indexPlus + i], false);
                        cardObj.GetComponent<CardTemplateControl>().SetDisAppearObj(DisappearObj, 2f, false, 0.4f);
                        UIEventListener.Get(cardObj).onClick = deleteCard;
                        allTemp.Add(cardObj);
                    }
                }
                indexPlus = indexPlus + 3;
                ListParent.GetComponent<UIGrid>().Reposition();
                if (indexPlus >= InitPet.Count)
                {
                    InitGridSw = false;
                    indexPlus = 0;
                    TimeTipCount = 0f;
                }
            }
        }

    }

    #region 自动吃卡

    /// <summary>
    /// Adds materials automatically: first cards without a second skill of rank 6, 5, then 4, then
    /// rank 3-or-lower level-1 cards not in group data. Cards listed as values in
    /// TeamWndPanel.BattleInfo are skipped.
    /// </summary>
    void autoEatCard(GameObject go)
    {
        //判断是否有强化目标卡
        if (SelectedRoleID == 0)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28113", true, null);
            return;
        }
        //判断是否有这个角色卡
        if (CardData.Instance().GetCardByUniqueID(SelectedRoleID) == null)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28113", true, null);
            return;
        }
        //判断是否已经达到最大等级
        Pet targetPet = CardData.Instance().GetCardByUniqueID(SelectedRoleID);
        if (targetPet.Level == targetPet.PropertyValue.MaxLevel)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28114", true, null);
            return;
        }
        //判断当前强化目标卡的经验是否可以再强化
        int addedCount = 0;
        // This cap is the total at MaxLevel itself, lower than the one ComfirmQiangHua uses.
        int MaxEXP = DBManager.GetDBCardLevelup().GetTotalExpByRank((int)targetPet.PropertyValue.MaxLevel, targetPet.DBData.Rank);
        if (TotolExp >= MaxEXP)
        {
            GameApp.GetUIManager().PopNotifyMessageWnd("28116", true, null);
            return;
        }
        //先按6、5、4星的顺序添加没有第二技能的卡
        int[] ranks = { 6, 5, 4 };
        // Only DBData.EXP is added per card. A card is still added while TotolExp is below the
        // cap; the next match after the cap stops the fill. With cap 1000 and 900 so far, a 300
        // card gets in and the following match stops it.
        foreach (int rank in ranks)
        {
            foreach (KeyValuePair<ulong, Pet> item in CardData.Instance().GetCardDic())
            {
                if (item.Value.DBData == null || TeamWndPanel.BattleInfo.ContainsValue(item.Key))
                {
                    continue;
                }
                if ((item.Value.DBData.Skill2ID == string.Empty || item.Value.DBData.Skill2ID == "0")
                    && item.Value.DBData.Rank == rank && !SelectedNumIDList.Contains(item.Key) && SelectedRoleID != item.Key)
                {
                    if (TotolExp < MaxEXP)
                    {
                        TotolExp += item.Value.DBData.EXP;
                        SelectedNumIDList.Add(item.Key);
                        addedCount = addedCount + 1;
                    }
                    else
                    {
                        willReturnAtuoEat();
                        return;
                    }
                }
            }
        }
        //最后添加1~3星的1级卡
        foreach (KeyValuePair<ulong, Pet> item in CardData.Instance().GetCardDic())
        {
            // Same exclusions as above, plus level 1 and not in group data.
            if (item.Value.DBData == null || TeamWndPanel.BattleInfo.ContainsValue(item.Key))
            {
                continue;
            }
            if (item.Value.DBData.Rank <= 3 && item.Value.Level == 1 && !SelectedNumIDList.Contains(item.Key) &&
                SelectedRoleID != item.Key && !item.Value.isInGroupData())
            {
                if (TotolExp < MaxEXP)
                {
                    TotolExp += item.Value.DBData.EXP;
                    SelectedNumIDList.Add(item.Key);
                    addedCount = addedCount + 1;
                }
                else
                {
                    willReturnAtuoEat();
                    return;
                }
            }
        }

        // Nothing added and still under the cap means no material was found.
        if (TotolExp < MaxEXP && addedCount == 0)
        {
            //没有可以强化的卡
            GameApp.GetUIManager().PopNotifyMessageWnd("28115", true, null);
            return;
        }
        willReturnAtuoEat();
    }

    /// <summary>
    /// Destroys every card and placeholder, stops batched spawning, then PanelInit rebuilds
    /// everything; gridInit recomputes TotolExp from scratch.
    /// </summary>
    void willReturnAtuoEat()
    {
		
        foreach (var item in allTemp)
        {
            DestroyImmediate(item);
        }
        allTemp.Clear();
        foreach (var item in allZcard)
        {
            DestroyImmediate(item);
        }
        allZcard.Clear();
        ListParent.GetComponent<UIGrid>().Reposition();
        InitGridSw = false;
        PanelInit();
    }
    #endregion

    /// <summary>
    /// Recounts fodder each time the panel is shown and hides the highlight when no material is
    /// selected.
    /// </summary>
    void OnEnable()
    {
        
        testGouliang();
        Debuger.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^%%%%%%%%%%%%%%%%%%%%%%%%" + SelectedNumIDList.Count);
        if (SelectedNumIDList.Count < 1)
        {
            shiningCircle.SetActive(false);
        }
    }
    /// <summary>
    /// Counts cards without group data that are rank 3 or lower at level 1, and cards without a
    /// second skill; a card that meets both conditions is counted twice.
    /// </summary>
    void testGouliang()
    {
        gouliangNum = 0;
        foreach (KeyValuePair<ulong, Pet> item in CardData.Instance().GetCardDic())
        {
             if (item.Value.DBData == null)
             {
                 continue;
             }
             if (item.Value.DBData.Rank <= 3 && item.Value.Level == 1 && !item.Value.isInGroupData())
             {
                 //强化1,2,3星卡2014-11-17
                 gouliangNum++;
             }
             if (item.Value.DBData.Skill2ID == string.Empty || item.Value.DBData.Skill2ID == "0")
             { gouliangNum++; }
        }
        Debuger.Log(gouliangNum + "gouliangNumgouliangNumgouliangNumgouliangNumgouliangNumgouliangNumgouliangNumgouliangNum");
    }
    /// <summary>
    /// Showing slides PanelObj in after 0.2 s and then calls PanelInit. Hiding first stops iTween
    /// on this gameObject, then slides PanelObj out to x 900 and closes through MoveToClose.
    /// </summary>
    public void ShowQiangHuaBox(bool isShow)
    {
        if (isShow)
        {
            iTween.MoveTo(PanelObj,
                      iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.2f, "isLocal", true, "delay", 0.2f,
                      "oncomplete", "PanelInit", "oncompletetarget", gameObject));
        }
        else
        {
            iTween.Stop(gameObject);
            iTween.MoveTo(PanelObj,
                      iTween.Hash("position", new Vector3(900, 0, 0), "time", 0.3f, "isLocal", true,
                      "oncomplete", "MoveToClose", "oncompletetarget", gameObject));
        }
    }
    /// <summary>
    /// iTween completion target for the hide slide.
    /// </summary>
    public void MoveToClose()
    {
        CloseThis(PanelObj);
    }
    /// <summary>
    /// Drops every material and rebuilds the panel with the same target.
    /// </summary>
    public void ReSet()
    {
        SelectedNumIDList.Clear();
        ZCardInit(0);
        
        PanelInit();
    }
    /// <summary>
    /// Shows the preview block with each value prefixed by a plus sign; SetPreInfo(2, 15, 40) shows
    /// "+2", "+15" and "+40".
    /// </summary>
    public void SetPreInfo(int level,int atk,int hp)
    {
        PreInfoObj.SetActive(true);
        myPreInfo[0].text = "+" + level.ToString();
        myPreInfo[1].text = "+" + atk.ToString();
        myPreInfo[2].text = "+" + hp.ToString();
    }
}
