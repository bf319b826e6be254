/*
 * Runs a lineup-selection window built on NGUI: a scrolling list of pet cards on one side and a
 * grid of slots where chosen pets are placed. The lineup lives in the shared static
 * TeamWndPanel.BattleInfo map from slot index to pet network ID, with TeamWndPanel.CapPetID
 * marking the captain. Every add, remove, move or swap updates that map, re-totals cost, HP and
 * ATK through PopotySum, and usually calls changeCap to keep a captain chosen. init must run after
 * Awake; it places the existing lineup, and SortInit then hands a sorted pet list to SelectRole,
 * which Update builds into list cards a few per step.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  模块描述： 阵容选择界面
/// </summary>
public class SelectZuDuiPanel : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so other windows reach this panel only while it
    /// exists.
    /// </summary>
    public static SelectZuDuiPanel Instance;
    public GameObject goBackButton; 
    public GameObject goTaoZhuangButton;   //套装
    private GameObject prefabRole;        //角色模板
    private GameObject PrefabRoleBottom;  //角色底条模板
    private GameObject cardLockPrefab;           //角色锁prefab
    public GameObject ListParent;
    public GameObject ZuDuiParent;
    public GameObject KeShangZhengParent;
    public Transform DisAppObj;
    public GameObject sortOther;//宠物阵营
    public GameObject sortStar;//宠物星级
    public GameObject sortRace;
    /// <summary>
    /// Slot indices 1 through this value can be filled; higher indices get a lock overlay in init
    /// and are refused by SelectSingle, DelectCard and NewAddCard.
    /// </summary>
    private int DBCardNum;//根据等级开出的阵形数量
    /// <summary>
    /// Indexed in parallel with BeiZhanPosition, so it needs at least as many entries; markers for
    /// locked indices are hidden.
    /// </summary>
    private Transform[] KeShangZhengPosition;

    public UILabel label_sumInfo;//阵容数值评价
    public UILabel label_currentCost;
    public UILabel label_MaxCost;
    public UILabel label_hpsum;               //阵容携带角色HP总数值
    public UILabel label_atksum;               //阵容携带角色ATK总数值
    private int allCost;                    //阵容携带角色Cost总数
    private int allHp;               //阵容携带角色HP总数值
    private int allAtk;               //阵容携带角色ATK总数值
    /// <summary>
    /// DragStartY and clip are captured once in Awake so SortInit can put the scroll panel back at
    /// its starting offset.
    /// </summary>
    private float DragStartY;
    private Vector4 clip;
    private UIPanel Ipanel;

    /// <summary>
    /// Static column index that the list re-centers on after a rebuild; the sort buttons and
    /// closing reset it to 0, and OpenPreview sets it.
    /// </summary>
    public static int RememberCol;
    /// <summary>
    /// 拖动卡牌底条
    /// </summary>
    private List<Pet> allPet = new List<Pet>();
    /// <summary>
    /// Maps a pet's network ID to its list card, so a pet taken out of a slot can have its list
    /// card shown again. InitPet must not hold the same ID twice, because Dictionary.Add in Update
    /// throws on a repeated key.
    /// </summary>
    private Dictionary<ulong, GameObject> allPetlist=new Dictionary<ulong,GameObject>();
    /// <summary>
    /// Slot transforms in hierarchy order; a transform's index in this list is the slot key stored
    /// in BattleInfo.
    /// </summary>
    private List<Transform> BeiZhanPosition = new List<Transform>();
    /// <summary>
    /// Pets waiting to be turned into list cards by the staged build in Update.
    /// </summary>
    private List<Pet> InitPet = new List<Pet>();
    /// <summary>
    /// InitAllRoleSw turns the staged build on, TimeTipCount is the time spent in it, and indexPlus
    /// is the index of the next pet to build.
    /// </summary>
    private bool InitAllRoleSw=false;
    private float TimeTipCount=0;
    private int indexPlus=0;
    /// <summary>
    /// List cards created by Update; they are destroyed on every SelectRole call and when the panel
    /// is destroyed.
    /// </summary>
    private List<CardTemplateControl> allListCard = new List<CardTemplateControl>();
    #region 右侧预览宠物模型物体
    private GameObject ShowSingle;//右侧预览物体
    private GameObject ShowSinglePrefab;
    #endregion
    #region 拖动上阵宠物
    /// <summary>
    /// The slot card that currently shows the captain mark set through setState(3).
    /// </summary>
    private CardTemplateControl tempCp;
    #endregion

    /// <summary>
    /// Looks up the UIPanel on ListParent's parent. If there is none, it logs a warning and
    /// disables this component, so Update never runs.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        if (Ipanel == null)
        {
            Ipanel = ListParent.transform.parent.GetComponent<UIPanel>();
            if (Ipanel == null)
            {
                Debuger.LogWarning(GetType() + " requires " + typeof(UIDraggablePanel) + " on a parent object in order to work", this);
                enabled = false;
                return;
            }
            // Remembered so SortInit can return the list to its starting scroll position.
            DragStartY = Ipanel.transform.localPosition.y;
            clip = Ipanel.clipRange;
        }
    }

    /// <summary>
    /// Must follow Awake, because the SortInit call at the end uses Ipanel, DragStartY and clip.
    /// </summary>
    public void init()
    {
        prefabRole = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate")as GameObject;
        PrefabRoleBottom = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplateBottom")as GameObject;
        cardLockPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/SelectZuDuiWnd/CardLock")as GameObject;
        ShowSinglePrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle")as GameObject;
        DBCardNum = DBManager.GetDBPlayerBasic().getDBCardNum((int)GameApp.GetMainRole().Level);
        // GetComponentsInChildren includes ZuDuiParent's own transform first, which is why slot
        // keys and the slot loops start at 1.
        Transform[] temptrans = ZuDuiParent.GetComponentsInChildren<Transform>();
        KeShangZhengPosition = KeShangZhengParent.GetComponentsInChildren<Transform>();
        for (int i = 0; i < temptrans.Length; i++)
        {
            BeiZhanPosition.Add(temptrans[i]);
            // Example: with DBCardNum 4, indices 5 and up each get a lock card placed one unit
            // nearer in z than the slot, and their KeShangZheng marker is hidden.
            if (i > DBCardNum)
            {

                GameObject tempLock = NGUITools.AddChild(ZuDuiParent, cardLockPrefab);
                tempLock.transform.localPosition = BeiZhanPosition[i].localPosition + new Vector3(0.0f, 0.0f, -1.0f);
                 KeShangZhengPosition[i].gameObject.SetActive(false);

                string tempstr=string.Empty;
                // The VIP checks choose the branch, but each branch builds the label as the slot's
                // unlock level followed by localized text 22008.
                if (DBManager.GetDBPlayerBasic().GetDBunLockLevel(i)==30&&GameApp.GetMainRole().VIPLevel<3) 
	                {
                      tempstr=DBManager.GetDBPlayerBasic().GetDBunLockLevel (i).ToString()+GameApp.GetLocalization().GetText("UILocal",22008);
	                }
                else if(DBManager.GetDBPlayerBasic().GetDBunLockLevel(i)==45 &&GameApp.GetMainRole().VIPLevel<7)
                {
                    tempstr = DBManager.GetDBPlayerBasic().GetDBunLockLevel(i).ToString() + GameApp.GetLocalization().GetText("UILocal", 22008);
                }
                else
	                {
                        tempstr = DBManager.GetDBPlayerBasic().GetDBunLockLevel(i).ToString() + GameApp.GetLocalization().GetText("UILocal",22008);
                    }
                tempLock.GetComponentInChildren<UILabel>().text = tempstr;
            }
        }
        UIEventListener.Get(goBackButton).onClick = CloseThisWnd;
        UIEventListener.Get(goTaoZhuangButton).onClick = OnTaoZhuangClick;
        UIEventListener.Get(sortOther).onClick = sortSumOpen;
        UIEventListener.Get(sortRace).onClick = sortRaceOpen;
        UIEventListener.Get(sortStar).onClick = sortStarOpen;
        // Has to come before SortInit, which rebuilds the list only when allPet has entries, and
        // allreadyCardInit is what fills allPet.
        allreadyCardInit();
        SortInit(); 
    }
    /// <summary>
    /// Each sort button resets RememberCol and passes its mode (0 here, 1 for star, 2 for the other
    /// sort) to SortWnd, together with this window's name. If SortWnd is already open it is only
    /// re-initialised.
    /// </summary>
    private void sortRaceOpen(GameObject go)
    {
        RememberCol = 0;
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(0, "SelectZuDuiWnd");
            return;
        }
        
        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(0, "SelectZuDuiWnd");
    }
    private void sortStarOpen(GameObject go)
    {
        RememberCol = 0;
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(1, "SelectZuDuiWnd");
            return;
        }
        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(1, "SelectZuDuiWnd");
    }
    private void sortSumOpen(GameObject go)
    {
        RememberCol = 0;
        if (GameApp.GetUIManager().GetWnd("SortWnd").IsOpen())
        {
            SortWnd.mInstance.sortWndInit(2, "SelectZuDuiWnd");
            return;
        }
        GameApp.GetUIManager().OpenWnd("SortWnd", true, false, eUILayer.MaxLayer);
        SortWnd.mInstance.sortWndInit(2, "SelectZuDuiWnd");
    }
    #region 套装
    /// <summary>
    /// Opens the suit window on top of this one.
    /// </summary>
    private void OnTaoZhuangClick(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("DuiWuTaoZhuangWnd", true, true, eUILayer.MaxLayer);
    }
    #endregion
    /// <summary>
    /// Checks run in order: total cost no higher than CostMax, at least one pet placed, and no two
    /// placed pets sharing a DBData.ID. Any failure shows a tip and leaves the window open.
    /// </summary>
    private void CloseThisWnd(GameObject go)
    {
        if (allCost > (int)GameApp.GetMainRole().CostMax)
        {
            
            
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("TipsLocal", 31),string.Empty,"3");
            return;
        }
        if (TeamWndPanel.BattleInfo.Count == 0)
        {
            GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("TipsLocal", 32), string.Empty, "3");
            return;
        }
        
      // Example: if slots 1 and 3 hold two copies of the same card template, the second lookup
      // finds its ID already in the list and the close is refused.
      List<int>  tempCheckRepeat=new List<int>();
      foreach (var item in TeamWndPanel.BattleInfo)
      {
          if (!tempCheckRepeat.Contains(CardData.Instance().GetCardByUniqueID(item.Value).DBData.ID))
          {
              tempCheckRepeat.Add(CardData.Instance().GetCardByUniqueID(item.Value).DBData.ID);
          }
          else {
              GameApp.GetUIManager().PopTouchTipsWnd(null, GameApp.GetLocalization().GetText("TipsLocal", 142), string.Empty, "3");
              tempCheckRepeat.Clear();
              return;
          }
      }
       // Reset only once every check has passed, just before switching to the ZuDuiWnd window.
       RememberCol = 0; 
       allPet.Clear();
        GameApp.GetUIManager().CloseWnd("SelectZuDuiWnd");
        GameApp.GetUIManager().OpenWnd("ZuDuiWnd", true, true, eUILayer.MaxLayer);
    }
     /// <summary>
     /// Clears the static Instance and destroys the preview model and the list entries that were
     /// created at run time.
     /// </summary>
     private void OnDestroy()
    {
        prefabRole = null;
        allPet.Clear();
        allPetlist.Clear();
        Instance = null;
        ShowSinglePrefab = null;
        DestroyImmediate(ShowSingle);
        ShowSingle = null;
        foreach (var item in allListCard)
        {
            if (item != null)
            {
                DestroyImmediate(item);
            }
        }
        allListCard.Clear();
    }
    /// <summary>
    /// 将已上阵的提前出现
    /// </summary>
    private void allreadyCardInit()
    {
        // Only pets whose Skill2ID is neither empty nor "0" are offered in the list.
        List<Pet> tempPet=new List<Pet> ();
        foreach (var item in CardData.Instance().GetCardDic())
        {
            if (item.Value.DBData.Skill2ID != string.Empty && item.Value.DBData.Skill2ID!="0")
            {
                tempPet.Add(item.Value);
            }
         }
        // Sorted by network ID, then by level, then reversed, so higher-level pets come first.
        tempPet.Sort(delegate(Pet small, Pet big)
        {
            return (int)(small.m_NetObjectID - big.m_NetObjectID);
        });
        tempPet.Sort(delegate(Pet small, Pet big)
        {
            return (int)(small.Level - big.Level);
        });
        tempPet.Reverse();
        // Keeps the first pet seen for each DBData.ID. Example: two copies of ID 101 at levels 20
        // and 35 leave only the level 35 copy in allPet.
        Dictionary<int, ulong> tempIntIDList = new Dictionary<int, ulong>();
        foreach (var item in tempPet)
        {
            if (!tempIntIDList.ContainsKey(item.DBData.ID))
            {
                tempIntIDList.Add(item.DBData.ID,item.m_NetObjectID);
                allPet.Add( CardData.Instance().GetCardByUniqueID(item.m_NetObjectID));
            }
        
        }
        // Rebuilds a slot card for every pet already in BattleInfo, two units nearer in z than its
        // slot, adds its stats to the totals and restores the captain mark.
        foreach (var item in TeamWndPanel.BattleInfo)
        {
          Pet tempPetVal=CardData.Instance().GetCardDic()[item.Value];
          GameObject tempGo = NGUITools.AddChild(ZuDuiParent, prefabRole);
          tempGo.GetComponent<CardTemplateControl>().CardInit(false, true, 0.95f, tempPetVal, false);
          tempGo.transform.localPosition = BeiZhanPosition[item.Key].localPosition + new Vector3(0.0f, 0.0f, -2.0f);
          tempGo.name = tempGo.name + item.Key.ToString();
          tempGo.AddComponent<DragDropItem>();
          PopotySum(true, tempPetVal);
          UIEventListener.Get(tempGo).onClick += PreviewObj;
          if (tempPetVal.m_NetObjectID == TeamWndPanel.CapPetID)
          {
              tempCp = tempGo.GetComponent<CardTemplateControl>();
              tempCp.setState(3);
          }
        }
    }

    /// <summary>
    /// Destroys the current list cards, queues the new pets and restarts the staged build from
    /// zero. The preview model is destroyed too, so the next build step in Update hooks up
    /// centering again through UIcentInit.
    /// </summary>
    public void SelectRole(List<Pet>  tempInt)
    {
        foreach (var item in allListCard)
        {
            DestroyImmediate(item.gameObject);
        }
        allListCard.Clear();
        allPetlist.Clear();
        InitPet.Clear();
        InitPet.AddRange(tempInt);
        InitAllRoleSw=true;
        indexPlus = 0;
        TimeTipCount = 0;
        AddCol = 0;
        if (ShowSingle != null)
        {
            DestroyImmediate(ShowSingle);
            ShowSingle = null;
        }
        
    }
    /// <summary>
    /// 单体点击事件之右侧模型加载
    /// </summary>
    private void SetPet(ulong PetID)
    {
        // The preview model is created the first time a pet is shown, at a fixed spot; after that
        // the same object is loaded with the new pet.
        if (ShowSingle == null)
        {
            ShowSingle = NGUITools.AddChild(this.gameObject, ShowSinglePrefab);
            ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID,0);
            ShowSingle.transform.localPosition = new Vector3(-200f, -286, 0);
            ShowSingle.GetComponent<ZuDuiGetPet>().OnClickPreview += Preview;
        }
        else
        {
            ShowSingle.GetComponent<ZuDuiGetPet>().getPet(PetID, 0);
            ShowSingle.GetComponent<ZuDuiGetPet>().OnClickPreview += Preview;
          
        }
    }

    /// <summary>
    /// Called when UIcenterPosition reports a centered card: remembers its column and shows that
    /// pet in the preview model.
    /// </summary>
    private void OpenPreview(int Col, GameObject go)
    {
        RememberCol = Col;
        SetPet(go.GetComponent<CardTemplateControl>().CardId);
    }
    /// <summary>
    /// Opens PreviewWnd for the given pet only if it is not open already, naming this window as the
    /// caller.
    /// </summary>
    void Preview(ulong ID)
    {
        if (!GameApp.GetUIManager().GetWnd("PreviewWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
            PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "SelectZuDuiWnd");
            PreviewWnd.mInstance.PreviewWndInit(ID);
        }

    }
    /// <summary>
    /// Click handler for slot cards. It does nothing while the guide blocks team clicks. For pets
    /// that are in the lineup it also calls TeamWndPanel.SendPreviewPetFaBao.
    /// </summary>
    private void PreviewObj(GameObject go)
    {
        GuideWnd guideWnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
        if (guideWnd.IsForBitTeamClick())
        {
            return;
        }
        GameApp.GetAudioManager().PlayUIAudio("4", 0);
        
        if (!GameApp.GetUIManager().GetWnd("PreviewWnd").IsOpen())
        {
            GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
            PreviewWnd.mInstance.InitWndStr(string.Empty, string.Empty, "SelectZuDuiWnd");
            PreviewWnd.mInstance.PreviewWndInit(go.GetComponent<CardTemplateControl>().CardId);
        }
        if (TeamWndPanel.BattleInfo.ContainsValue(go.GetComponent<CardTemplateControl>().CardId))
        {
            TeamWndPanel.SendPreviewPetFaBao(go.GetComponent<CardTemplateControl>().CardId);
        }
        

    }
    #region 拖动使用预览阵容
    /// <summary>
    /// Adds or subtracts one pet's Cost, HP and ATK from the running totals and refreshes the
    /// labels. Each pet entering BattleInfo needs a true call and each pet leaving needs a false
    /// call, or the totals drift. Example: CostMax 50, allCost 48, adding a cost-5 pet gives 53,
    /// shown in red, and CloseThisWnd will then refuse to close.
    /// </summary>
    private void PopotySum(bool isPlus,Pet index)//战斗阵容属性
    {
        if (isPlus)
        {
            allCost += index.DBData.Cost;//cost allHp allAtk
            allHp += index.PropertyValue.HP;
            allAtk += index.PropertyValue.ATK;
        }
        else
        {
            allCost -= index.DBData.Cost;
            allHp -= index.PropertyValue.HP;
            allAtk -= index.PropertyValue.ATK;
        }
        int tempMax = (int)GameApp.GetMainRole().CostMax;
        if (allCost <= tempMax)
        {
            label_currentCost.text = FontMgr.FontColor_Blue + allCost.ToString();
            label_MaxCost.text = FontMgr.FontColor_Blue +"/"+ tempMax.ToString();
        }
        else
        {
            label_currentCost.text = FontMgr.FontColor_Red + allCost.ToString();
            label_MaxCost.text = FontMgr.FontColor_Blue + "/" + tempMax.ToString();
        }
        label_hpsum.text = FontMgr.FontColor_Green + allHp.ToString();
        label_atksum.text = FontMgr.FontColor_Red + allAtk.ToString();
        // The rank is read from BattleInfo as it stands, so callers update the map before calling
        // this.
        label_sumInfo.text = getCurrentRank();
        
    }
    /// <summary>
    /// 位置索引
    /// </summary>
    /// <param name="Valuem"></param>
    /// <returns></returns>
    private int getPositon(ulong Valuem)
    {
        // Linear search for the slot key holding the given pet; returns 0 when the pet is not in
        // the lineup.
        foreach (var item in TeamWndPanel.BattleInfo)
        {
            if (item.Value==Valuem)
            {
                return item.Key;
            }
            
        }return 0;
    }
    private void makeFormatParent(GameObject go)
    {
        // Moves the card under ZuDuiParent, and MarkParentAsChanged makes NGUI widgets look up
        // their panel again after the reparent.
        go.transform.parent = ZuDuiParent.transform;
        NGUITools.MarkParentAsChanged(go);
    }
    private void SelectSingle(GameObject go)
    {
        // Click handler for list cards. A pet that is already placed is only centered. Otherwise
        // it takes the lowest free slot from 1 to DBCardNum. Example: with DBCardNum 4 and slots 1
        // and 2 filled, the pet goes to slot 3.
        GuideWnd guideWnd = GameApp.GetUIManager().GetWnd("GuideWnd") as GuideWnd;
        if (guideWnd.IsForBitTeamClick())
        {
            return;
        }
        if (TeamWndPanel.BattleInfo.ContainsValue(go.GetComponent<CardTemplateControl>().myPet.m_NetObjectID))
        {
            ListParent.GetComponent<UIcenterPosition>().MoveToThis(go.GetComponent<UIDragPanelContents>(),false);
            return;
        }
        for (int i = 1; i <=DBCardNum; i++)
        {
            if (! TeamWndPanel.BattleInfo.ContainsKey(i))
            {

                ListParent.GetComponent<UIcenterPosition>().MoveToThis(go.GetComponent<UIDragPanelContents>(),true);


                #region 对象数据转移
                Pet tempPet = go.GetComponent<CardTemplateControl>().myPet;
                // Needs the list card Update registered for this pet; the list card is hidden
                // while the pet sits in a slot.
                NGUITools.SetActive( allPetlist[tempPet.m_NetObjectID], false);

                GameObject tempGo = NGUITools.AddChild(ZuDuiParent, prefabRole);
                tempGo.GetComponent<CardTemplateControl>().CardInit(false, true, 0.95f, tempPet, false);
                tempGo.transform.localPosition = BeiZhanPosition[i].localPosition + new Vector3(0.0f, 0.0f, -2.0f);
                tempGo.AddComponent<DragDropItem>();

                TeamWndPanel.BattleInfo.Add(i,tempPet.m_NetObjectID);
                ListParent.GetComponent<UIGrid>().Reposition();
                PopotySum(true, tempPet);
                UIEventListener.Get(tempGo).onClick = PreviewObj;
                #endregion

                ListParent.GetComponent<UIcenterPosition>().contentsObjInit();
                // If no captain exists, this pet becomes captain. Otherwise the pet is among the
                // slot cards, so changeCap leaves the captain as it was.
                changeCap(tempPet.m_NetObjectID,0);
                GameApp.GetAudioManager().PlayUIAudio("42", 0);
                   return;
               
            }
        }
        // Reached only when every usable slot is taken.
        ListParent.GetComponent<UIcenterPosition>().MoveToThis(go.GetComponent<UIDragPanelContents>(), false);

    }
    /// <summary> 阵容拖动相关
    /// 
    /// </summary>
    /// <param name="colliderGo"></param>
    /// <param name="NetID"></param>
    /// <param name="go"></param>
    public void DelectCard(GameObject colliderGo, ulong NetID, CardTemplateControl go, bool IsGetOut = false)
    {
        // Handles dropping a card that is already in a slot. IsGetOut removes it outright. Dropped
        // on a slot transform, it moves there if the slot is usable and free, and snaps back
        // otherwise. Dropped on a card that is not in the lineup, it is removed. Dropped on
        // another slot card, the two swap slots. Dropped anywhere else, it is removed.
        if (IsGetOut)
        {
            // Removal order: leave the map, destroy the slot card, subtract stats, show the list
            // card again, then pick a new captain if this pet was captain.
            TeamWndPanel.BattleInfo.Remove(getPositon(NetID));
            DestroyImmediate(go.gameObject);
            PopotySum(false, go.myPet);
            if (allPetlist.ContainsKey(NetID))
            {
                NGUITools.SetActive(allPetlist[NetID], true);
            }
           
            ListParent.GetComponent<UIGrid>().Reposition();
            // The slot card was destroyed with DestroyImmediate, so changeCap no longer finds it
            // and moves the captain to the lowest occupied slot, or clears it if no slot cards are
            // left.
            if (NetID == TeamWndPanel.CapPetID)
            {
                changeCap(NetID, 0);
            }
            ListParent.GetComponent<UIcenterPosition>().UIcentInit(ListParent.GetComponent<UIcenterPosition>().tempCol);
            GameApp.GetAudioManager().PlayUIAudio("43", 0);
            go = null;
            return;
        }
        if (!TeamWndPanel.BattleInfo.ContainsValue(NetID))//将拖拽卡牌加入到池中
        {
            return;//break number one
        }
        if (BeiZhanPosition.Contains(colliderGo.transform))//判断方格
        {
            
            //点中方格
            if (BeiZhanPosition.IndexOf(colliderGo.transform) > DBCardNum || TeamWndPanel.BattleInfo.ContainsKey(BeiZhanPosition.IndexOf(colliderGo.transform)))//超出地图限制，应该把拖拽的宠物回到原位置
            {
                makeFormatParent(go.gameObject);
                go.transform.localPosition = BeiZhanPosition[getPositon(NetID)].localPosition + new Vector3(0.0f, 0.0f, -2.0f);
                return;
            }
            makeFormatParent(go.gameObject);
            go.transform.localPosition = colliderGo.transform.localPosition + new Vector3(0.0f, 0.0f, -2.0f);
            // Re-keys the pet: the old slot key is removed before the new one is added, so the pet
            // appears in the map only once.
            TeamWndPanel.BattleInfo.Remove(getPositon(NetID));
            TeamWndPanel.BattleInfo.Add(BeiZhanPosition.IndexOf(colliderGo.transform), NetID);
            GameApp.GetAudioManager().PlayUIAudio("42", 0);
            return;
               
        }
       //检测碰撞体 
        if (colliderGo.GetComponent<CardTemplateControl>() != null)
        {//碰撞体存在，属性，并未区分职业、阵营、星级。
            if (!TeamWndPanel.BattleInfo.ContainsValue(colliderGo.GetComponent<CardTemplateControl>().myPet.m_NetObjectID))//top
            {
                TeamWndPanel.BattleInfo.Remove(getPositon(NetID));
                DestroyImmediate(go.gameObject);
                PopotySum(false, go.myPet);
                if (allPetlist.ContainsKey(NetID))
                {
                    NGUITools.SetActive(allPetlist[NetID], true);
                }
                
                ListParent.GetComponent<UIGrid>().Reposition();
                if (NetID == TeamWndPanel.CapPetID)
                {
                    changeCap(NetID, 0);
                }
                ListParent.GetComponent<UIcenterPosition>().UIcentInit(ListParent.GetComponent<UIcenterPosition>().tempCol);
                GameApp.GetAudioManager().PlayUIAudio("43", 0);
                return;
            }
            Debuger.Log(colliderGo.GetComponent<CardTemplateControl>().gameObject.name + "colliderGo.GetComponent<CardTemplateControl>()");
            // NetiD is the target card's slot index, taken before the map changes. Example: A in
            // slot 2 dropped on B in slot 5 gives NetiD 5; B moves to slot 2 and map[2]=B, then A
            // moves to slot 5 and map[5]=A. The captain does not change in a swap.
            int NetiD=getPositon(colliderGo.GetComponent<CardTemplateControl>().myPet.m_NetObjectID);
            makeFormatParent(colliderGo);
            // Both getPositon(NetID) calls run before map[2] is overwritten, so they still find
            // the dragged pet's slot.
            colliderGo.transform.localPosition = BeiZhanPosition[getPositon(NetID)].localPosition + new Vector3(0.0f, 0.0f, -2.0f);
            TeamWndPanel.BattleInfo[getPositon(NetID)] = colliderGo.GetComponent<CardTemplateControl>().CardId;

            makeFormatParent(go.gameObject);
            go.transform.localPosition = BeiZhanPosition[NetiD].localPosition + new Vector3(0.0f, 0.0f, -2.0f);
            TeamWndPanel.BattleInfo[NetiD] = NetID;
            GameApp.GetAudioManager().PlayUIAudio("42", 0);
            go = null;
            return;
        }
         //all
        TeamWndPanel.BattleInfo.Remove(getPositon(NetID));
        DestroyImmediate(go.gameObject);
        PopotySum(false, go.myPet);
        if (allPetlist.ContainsKey(NetID))
        {
            NGUITools.SetActive(allPetlist[NetID], true);
        }
           
        ListParent.GetComponent<UIGrid>().Reposition();
        if (NetID == TeamWndPanel.CapPetID)
        {
            changeCap(NetID, 0);
        }
        ListParent.GetComponent<UIcenterPosition>().UIcentInit(ListParent.GetComponent<UIcenterPosition>().tempCol);
        GameApp.GetAudioManager().PlayUIAudio("43", 0);
    }
    /// <summary>
    /// Handles dropping a list card. A pet already in the lineup is ignored. Dropped on a usable
    /// free slot, the list card is hidden and a slot card is created. Dropped on a placed card,
    /// that pet is replaced in its slot. Every other drop returns the card to gobackpos.
    /// </summary>
    public void NewAddCard(GameObject colliderGo, ulong NetID, CardTemplateControl go, Transform parentTrns, Vector3 gobackpos)
    {  //colliderGo碰撞对象,NetID拖动对象ID,go拖动对象
        if (TeamWndPanel.BattleInfo.ContainsValue(NetID))
        {
            return;
        }
        if (BeiZhanPosition.Contains(colliderGo.transform))//判断方格
        {
            // The same slot limits as DelectCard: an index above DBCardNum or a slot that is
            // already taken sends the card back.
            if (BeiZhanPosition.IndexOf(colliderGo.transform) >DBCardNum || TeamWndPanel.BattleInfo.ContainsKey(BeiZhanPosition.IndexOf(colliderGo.transform)))//超出地图限制，应该把拖拽的宠物回到原位置
            {
                go.transform.localPosition = gobackpos;
                GameApp.GetAudioManager().PlayUIAudio("43", 0);
                return;
            }
            go.transform.localPosition = gobackpos;
            go.gameObject.SetActive(false);
            NGUITools.MarkParentAsChanged(go.gameObject);
            #region 类拖动卡牌模板初始化复制生成队长替换掉队长，旧队长显示
            GameObject tempGo = NGUITools.AddChild(ZuDuiParent, prefabRole);
            tempGo.GetComponent<CardTemplateControl>().CardInit(false, true, 0.95f, go.myPet, false);
            tempGo.transform.localPosition = colliderGo.transform.localPosition + new Vector3(0.0f, 0.0f, -2.0f);
            tempGo.name = tempGo.name + BeiZhanPosition.IndexOf(colliderGo.transform).ToString();
            tempGo.AddComponent<DragDropItem>();

            TeamWndPanel.BattleInfo.Add(BeiZhanPosition.IndexOf(colliderGo.transform), go.myPet.m_NetObjectID);
            PopotySum(true, go.myPet);
            UIEventListener.Get(tempGo).onClick = PreviewObj;
            ListParent.GetComponent<UIGrid>().Reposition();
            ListParent.GetComponent<UIcenterPosition>().contentsObjInit();
            // Makes the pet captain only when there is no captain yet.
            changeCap(NetID, 0);
            GameApp.GetAudioManager().PlayUIAudio("42", 0);
            #endregion
            return;
        }
        //检测碰撞体
        if (colliderGo.GetComponent<CardTemplateControl>() != null && colliderGo.gameObject != go.gameObject)
        {//碰撞体存在，属性，并未区分职业、阵营、星级。
            // The target is a list card rather than a slot card, so nothing is swapped.
            if (!TeamWndPanel.BattleInfo.ContainsValue(colliderGo.GetComponent<CardTemplateControl>().myPet.m_NetObjectID))//top
            {
                go.transform.localPosition = gobackpos;
                GameApp.GetAudioManager().PlayUIAudio("43", 0);
                return;
            }
            int NetiD = getPositon(colliderGo.GetComponent<CardTemplateControl>().myPet.m_NetObjectID);

            ulong oldID = colliderGo.GetComponent<CardTemplateControl>().myPet.m_NetObjectID;
            // The replaced pet's stats are subtracted and its list card is shown before its slot
            // card is destroyed.
            PopotySum(false, colliderGo.GetComponent<CardTemplateControl>().myPet);
            if (allPetlist.ContainsKey(colliderGo.GetComponent<CardTemplateControl>().myPet.m_NetObjectID))
            {
                NGUITools.SetActive(allPetlist[colliderGo.GetComponent<CardTemplateControl>().myPet.m_NetObjectID], true);
            }
             // Destroyed at once so that changeCap, which reads ZuDuiParent's children, no longer
             // sees the replaced card.
             DestroyImmediate(colliderGo);

             go.transform.localPosition = gobackpos;
             go.gameObject.SetActive(false);
             #region 类拖动卡牌模板初始化复制生成替换掉换下的卡牌显示，被替换go丢入池中
             GameObject tempGo = NGUITools.AddChild(ZuDuiParent, prefabRole);
             tempGo.GetComponent<CardTemplateControl>().CardInit(false, true, 0.95f, go.myPet, false);
             tempGo.transform.localPosition = BeiZhanPosition[NetiD].localPosition + new Vector3(0.0f, 0.0f, -2.0f);
             tempGo.name = tempGo.name + NetiD.ToString();
             tempGo.AddComponent<DragDropItem>();
             TeamWndPanel.BattleInfo[NetiD] = go.GetComponent<CardTemplateControl>().CardId;

             PopotySum(true, go.myPet);
             UIEventListener.Get(tempGo).onClick = PreviewObj;
             ListParent.GetComponent<UIGrid>().Reposition();
             ListParent.GetComponent<UIcenterPosition>().contentsObjInit();
             // If the replaced pet was captain, changeCap(oldID, NetID) finds oldID gone and a
             // replacement given, so the new pet takes over as captain.
             if (oldID == TeamWndPanel.CapPetID)
             {
                 changeCap(oldID, NetID);
             }
             GameApp.GetAudioManager().PlayUIAudio("42", 0);
            #endregion
            return;
        }
        go.transform.localPosition = gobackpos;
        GameApp.GetAudioManager().PlayUIAudio("43", 0);
    }
    #endregion
    #region 排序显示

   public void SortInit()
    {
        // Puts the panel back at DragStartY; the clip center y then works out to 0 (-DragStartY +
        // DragStartY), with the original clip size.
        Ipanel.gameObject.transform.localPosition = new Vector3(Ipanel.transform.localPosition.x, DragStartY, 0);
        Ipanel.clipRange = new Vector4(0, -Ipanel.transform.localPosition.y + DragStartY, clip.z, clip.w);
        // The sort button labels are read from sortText's current race, star and other indices.
        sortRace.GetComponentInChildren<UILabel>().text = sortText.GetRaceStr()[sortText.CurrentRace];
        sortStar.GetComponentInChildren<UILabel>().text = sortText.GetStarStr()[sortText.CurrentRank];
        sortOther.GetComponentInChildren<UILabel>().text = sortText.GetOtherStr()[sortText.CurrentOther];
        if (allPet.Count > 0)
        {
            // When all three indices are 0 the list uses ZuDuiSort; otherwise it uses totleSort.
            if (sortText.CurrentRace == 0 && sortText.CurrentRank == 0 && sortText.CurrentOther == 0)
            {
                SelectRole(sortText.ZuDuiSort(allPet));
            }
            else
            {
                SelectRole(sortText.totleSort(allPet));
            }
        }       
    }
   
   /// <summary>
   /// 零时排序，保证画图顺序
   /// </summary>
    public void tempSort()
    {
        // Compares only the race and other labels with the current selection. If both match, the
        // list is rebuilt in allPet's current order; otherwise those two labels are updated and
        // the list is rebuilt through totleSort.
        if (sortRace.GetComponentInChildren<UILabel>().text ==sortText.GetRaceStr()[sortText.CurrentRace]
           && sortOther.GetComponentInChildren<UILabel>().text ==sortText.GetOtherStr()[sortText.CurrentOther])
        {
            SelectRole(allPet);
           
        }
        else
        {
            sortRace.GetComponentInChildren<UILabel>().text = sortText.GetRaceStr()[sortText.CurrentRace];
            sortOther.GetComponentInChildren<UILabel>().text = sortText.GetOtherStr()[sortText.CurrentOther];
            if (allPet.Count > 0)
            {
                SelectRole(sortText.totleSort(allPet));
            }
        }
    }
    #endregion
    private string getCurrentRank()
    {
        // The rank text comes from the rank table and is looked up from the whole current lineup.
        return DBManager.GetDBRank().GetRankStringByTempList(TeamWndPanel.BattleInfo).ToString();
    }
    #region 队长切换.
    /// <summary>
    /// Keeps a captain after changes. With no slot cards, the captain is cleared. With no captain,
    /// NetID becomes captain, so it must have a slot card. If NetID has no card and no replacement
    /// is given, the pet in the lowest occupied slot from 1 to 12 becomes captain. If a replacement
    /// is given, it becomes captain. If NetID still has a card, nothing changes.
    /// </summary>
    private void changeCap(ulong NetID, ulong NewCaptainID = 0)//主要防止队长死亡，或者队长更换
	  {
		//重新显示，有任何条件比如卡牌删除等，都应该重新显示队长
		CardTemplateControl[] Go = ZuDuiParent.GetComponentsInChildren<CardTemplateControl>();
        Dictionary<ulong, CardTemplateControl> tempCardDIC = new Dictionary<ulong, CardTemplateControl>();

        if (Go.Length == 0)
        {
            TeamWndPanel.CapPetID = 0;
            return;
        }
		foreach (var item in Go)
        {
            // Dictionary.Add throws if two slot cards share a CardId, so every placed pet may
            // appear only once.
            tempCardDIC.Add(item.CardId, item);
        }
        
	  	if(TeamWndPanel.CapPetID ==0)
	  	{
            TeamWndPanel.CapPetID=NetID;
            tempCp = tempCardDIC[TeamWndPanel.CapPetID];
            tempCp.setState(3);
            return;
	  	}
        if (!tempCardDIC.ContainsKey(NetID) && NewCaptainID == 0)
        {
            #region 设定队长position 从低到高
            for (int i = 1; i <= 12; i++)
            {
                if (TeamWndPanel.BattleInfo.ContainsKey(i))
                {
                    TeamWndPanel.CapPetID = TeamWndPanel.BattleInfo[i];
                    tempCp = tempCardDIC[TeamWndPanel.CapPetID];
                    tempCp.setState(3);
                    return;
                }
            }
            #endregion
        }
        if (!tempCardDIC.ContainsKey(NetID) && NewCaptainID!=0)
        {
            TeamWndPanel.CapPetID = NewCaptainID;
            tempCp = tempCardDIC[TeamWndPanel.CapPetID];
            tempCp.setState(3);
        }
    }
    #endregion

    /// <summary>
    /// Row counter for visible list cards; each visible card is pushed down 162 units per row.
    /// Example: the third visible card, at AddCol 2, moves down 324.
    /// </summary>
    private int AddCol = 0;
    private void Update()
    {
        // Staged build: each time the elapsed time passes indexPlus*0.01 seconds, up to three more
        // list cards are created. Example: when indexPlus is 6, the next batch waits until more
        // than 0.06 seconds have passed.
        if (InitAllRoleSw)
        {
            TimeTipCount += Time.deltaTime;
            if (TimeTipCount>(indexPlus*0.01f))
            {
                for (int i = 0; i < 3; i++)
                {
                    if ((indexPlus + i) < InitPet.Count)
                    {
                        GameObject tempGo = NGUITools.AddChild(ListParent, PrefabRoleBottom);
                        tempGo.GetComponent<CardTemplateControl>().CardInit(true, true, 0.99f, InitPet[indexPlus + i], true);
                        tempGo.GetComponent<CardTemplateControl>().SetDisAppearObj(DisAppObj, 3.5f, true, 0.5f);
                        tempGo.AddComponent<DragDropItem>();
                        UIEventListener.Get(tempGo).onClick = SelectSingle;
                        allListCard.Add(tempGo.GetComponent<CardTemplateControl>());
                        // A pet already in the lineup still gets a card, registered in allPetlist
                        // so it can be shown later, but the card is hidden and takes no row.
                        if (TeamWndPanel.BattleInfo.ContainsValue(InitPet[indexPlus + i].m_NetObjectID))
                        {
                            NGUITools.SetActive(tempGo, false);
                        }
                        else
                        {
                            tempGo.transform.localPosition += new Vector3(0, AddCol*-162, 0);
                            tempGo.name = "CardBottomTemplate" + AddCol.ToString();
                            AddCol++;
                        }
                        
                        allPetlist.Add(InitPet[indexPlus + i].m_NetObjectID, tempGo);
                    }
                       
                }
                
                indexPlus = indexPlus + 3;
                // Until the preview model exists, each batch hooks OpenPreview and centers on
                // RememberCol; after that, only the list contents are refreshed.
                if (ShowSingle == null)
                {
                    ListParent.GetComponent<UIcenterPosition>().GetCurrentChoseEvent += OpenPreview;
                    ListParent.GetComponent<UIcenterPosition>().UIcentInit(RememberCol);
                }
                else
                {
                    ListParent.GetComponent<UIcenterPosition>().contentsObjInit();
                }
                
                // Once every queued pet has been processed, the counters are reset for the next
                // SelectRole call.
                if (indexPlus>=InitPet.Count)
                {
                    // If pets were given but no card was built, the loading state stays on, and
                    // the counters are not reset.
                    if (allPetlist.Count==0 && InitPet.Count>0)
	                {
                        return;
	                }
                    InitAllRoleSw=false;
                    indexPlus=0;
                    TimeTipCount=0;
                    AddCol = 0;
                 }
            }
            

        }
    }

}
