/*
 * Fills one difficulty slot (easy, normal or hard) of a level panel from a LevelDBData record and
 * the player's LevelData progress record. Init returns 0 if the slot is not the one to play next,
 * 1 if it is and its card condition is met, or 2 if it is but the condition fails. Init fills the
 * labels, rebuilds the card preview through SetCard, greys or restores the slot through SetEnable
 * and fills the reward icons. isNeedTipsAnim is shared state: Init, FinishAnimation and OnFlipDown
 * switch it on, and Update then cycles FinishStateLbl through the tip texts. The animations chain
 * through tween callbacks: FinishAnimation ends in OnFinishAnimationEnd, and OpenLevelAnimation
 * ends in OnFlipDown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
/// <summary>
/// 内容：包含单个体力任务（简单、普通、困难）的UI信息（关卡状态，经验，金币等等各种参数）。并提供相关操作方法（完成一个任务动画，相关设置等等）。
/// </summary>
public class LevelTemplateComponent : MonoBehaviour {
    #region Prefab配置参数
    //控件参数
    public UILabel FinishStateLbl;                  //完成状态标签
    public UILabel ConditionLbl;                    //任务条件标签
    public UILabel ExpLbl;                          //经验标签
    public UISprite ExpSprt;                        //经验图片
    public UILabel GoldLbl;                         //金币标签
    public UISprite GoldSprt;                       //金币图片
    
    public UILabel TaskTypeLbl;                     //任务类型标签
    public UILabel TaskConditionTagLbl;             //任务开启条件标签
    
    public UISprite DifficultyIconSprt;             //关卡难度图标
    public UISprite spriteFinish;                   //完成按键
    public UISprite spriteLevelStateBg;             //关卡状态的背景
    public UISprite spriteLevelBg;                  //关卡的背景
    public UISprite spriteShade;                    //遮罩
    
    public GameObject goCardRoot;                   //卡牌根节点
    public Shader cardColoredShader;                //卡牌有色状态
    public Shader cardGrayShader;                   //卡牌灰色状态

    //难度图标
    private string[] difficultyIconSprtName = new string[] { "JianDanNanDu", "PuTongNanDu", "KunNanNanDU", "JianDanNanDu", "PuTongNanDu", "KunNanNanDU" };
    

    //奖励图标
    public BlueRewardItemControl[] rewardCtrlList;

    //关卡背景
    private string selectedBgSprite = "LiTiDiBanXuanZhongTai";
    /// <summary>
    /// unselectedBgSprite is set by SetEnable(true) and after the finish animation;
    /// selectedBgSprite marks the slot that is next to play.
    /// </summary>
    private string unselectedBgSprite = "LiTiDiBan";
    /// <summary>
    /// Used by SetEnable(false) and SetSelectThisDifficulty(false); it currently holds the same
    /// sprite name as unselectedBgSprite.
    /// </summary>
    private string diabledBgSprite = "LiTiDiBan";

    #endregion

    /// <summary>
    /// 当前关卡的数据
    /// </summary>
    private LevelDBData levelDBData;
    /// <summary>
    /// 当前卡牌（主要用个参数的还原）
    /// </summary>
    private CardTemplateControl cardControl;

    //关卡说明标签动画
    private string[] currentLevelTips = new string[] { "10130", "10131", "10132", "10133" };
    /// <summary>
    /// Index into currentLevelTips; Update wraps it with a modulo, so it stays in 0..3.
    /// </summary>
    private int currentTipsIndex;
    /// <summary>
    /// Seconds since the last tip change, reset to zero at each change.
    /// </summary>
    private float timer;
    /// <summary>
    /// With four tips and 0.2 s per step, one full cycle of the text takes about 0.8 s.
    /// </summary>
    private float tipsAnimTime = 0.2f;
    /// <summary>
    /// Only while this is true does Update rewrite FinishStateLbl.
    /// </summary>
    private bool isNeedTipsAnim;


    /// <summary>
    /// 完成动画结束的回调
    /// </summary>
    public VoidDelegate OnFinishAnimEnd;

    //声明一个委托
    public delegate void VoidDelegate();

    /// <summary>
    /// Runs every frame while the tip animation is on and steps to the next tip text once per
    /// tipsAnimTime.
    /// </summary>
    void Update()
    {
        if (isNeedTipsAnim)
        {
            timer += Time.deltaTime;
            // The timer is reset to zero rather than reduced by tipsAnimTime, so any time past the
            // threshold is dropped and each step takes slightly longer than 0.2 s.
            if (timer > tipsAnimTime)
            {
                timer = 0.0f;
                // Pre-increment, then modulo. For example, index 3 becomes 4 % 4 = 0 and the cycle
                // starts over.
                currentTipsIndex = ++currentTipsIndex % currentLevelTips.Length;
            }
            // Rewritten every frame, even when the index has not changed. When the flag is
            // cleared, the last tip stays on screen until another method sets the text.
            FinishStateLbl.text = GameApp.GetLocalization().GetText("UILocal", currentLevelTips[currentTipsIndex]);
        }
    }

    /// <summary>
    /// 设置当前关卡的具体信息
    /// </summary>
    /// <param name="data">当前关卡数据</param>
    /// <param name="taskType">任务类型（简单、普通、困难）</param>
    /// <param name="isRefresh">是否是单纯刷新</param>
    /// <returns>0不是当前可挑战的任务 1是当前可挑战的任务且条件满足 2是当前可挑战的任务但条件不满足</returns>
    public int Init(LevelDBData data, LevelWnd.eLevelTaskType taskType, bool isRefresh = false)
    {
        // Stays 0 unless a branch below finds that this difficulty is the one to play next.
        int currentLevelTaskState = 0;

        // Refresh path: it only recomputes the return value. SetConditionLbl gets isRefresh as
        // isFakeSet, so no label is rewritten, and no sprite, card or animation changes.
        if (isRefresh)
        {
            levelDBData = data;
            // A null record is treated as a level with no progress, so only Easy can be next to
            // play.
            PerLevelData levelData = LevelData.Instance().GetDataByID(data.ID);
            bool isConditionOk = true;
            switch (taskType)
            { 
                case LevelWnd.eLevelTaskType.Easy:

                    isConditionOk = SetConditionLbl(levelDBData.EasyCondition, levelDBData.Easy_A, levelDBData.Easy_B, isRefresh);

                    // Easy counts as next to play only when no progress record exists. With a
                    // record, the result stays 0.
                    if (levelData == null)
                        currentLevelTaskState = isConditionOk ? 1 : 2;
                    break;

                case LevelWnd.eLevelTaskType.Normal:

                    isConditionOk = SetConditionLbl(levelDBData.NormalCondition, levelDBData.Normal_A, levelDBData.Normal_B, isRefresh);

                    if (levelData == null)
                        break;

                    // Normal is next to play only if Normal is not yet done and Easy is done. For
                    // example, Easy done and Normal not done gives 1, or 2 if the condition fails.
                    if (levelData.bNormalConditionFinished)
                        break;
                    
                    if (levelData.bEasyConditionFinished)
                        currentLevelTaskState = isConditionOk ? 1 : 2;

                    break;

                case LevelWnd.eLevelTaskType.Hard:

                    isConditionOk = SetConditionLbl(levelDBData.HardCondition, levelDBData.Hard_A, levelDBData.Hard_B, isRefresh);

                    if (levelData == null)
                        break;

                    // Same rule one step up: Hard is next to play when Hard is not done and Normal
                    // is done.
                    if (levelData.bHardConditionFinished)
                        break;

                    if (levelData.bNormalConditionFinished)
                        currentLevelTaskState = isConditionOk ? 1 : 2;

                    break;
            }
            
        }
        else
        {
            // Full setup: it resets the state that a previous Init or animation may have left
            // behind before the difficulty branches apply their own look.
            levelDBData = data;
            spriteFinish.enabled = false;
            isNeedTipsAnim = false;
            spriteLevelStateBg.spriteName = "lanbiao(9)";
            TaskConditionTagLbl.text = GameApp.GetLocalization().GetText("UILocal", "10189");
            // Cleared before SetEnable(true), so that call does not switch the shader of a card
            // that SetCard is about to destroy.
            cardControl = null;
            // Undoes any greyed look from an earlier use. It runs on the old label texts, and the
            // labels are then set again below.
            SetEnable(true);
            PerLevelData levelData = LevelData.Instance().GetDataByID(data.ID);
            bool isConditionOk = true;
            switch (taskType)
            {
                case LevelWnd.eLevelTaskType.Easy:

                    TaskTypeLbl.text = GameApp.GetLocalization().GetText("UILocal", "10011");
                    // The reward shown is the difficulty bonus plus the level's base value. For
                    // example, EasyExp 20 plus Exp 100 shows "X120".
                    SetExpLbl(levelDBData.EasyExp + levelDBData.Exp);
                    SetGoldLbl(levelDBData.EasyGold + levelDBData.Gold);
                    isConditionOk = SetConditionLbl(levelDBData.EasyCondition, levelDBData.Easy_A, levelDBData.Easy_B);
                    SetCard(levelDBData.EasyCardID);
                    // Entries 0–2 of difficultyIconSprtName are the active icons for easy, normal
                    // and hard. Entries 4 and 5 are the variants that the locked branches and
                    // SetEnable use for normal and hard.
                    DifficultyIconSprt.spriteName = difficultyIconSprtName[0];
                    // Resizes the sprite to its atlas size after the name change.
                    DifficultyIconSprt.MakePixelPerfect(); 
                    
                    // No progress at all: Easy is both highlighted and reported as next to play.
                    if (levelData == null)
                    {
                        isNeedTipsAnim = true;
                        spriteLevelBg.spriteName = selectedBgSprite;
                        currentLevelTaskState = isConditionOk ? 1 : 2;
                        break;
                    }

                    // Easy is done, so the finish mark shows. Otherwise the slot is highlighted
                    // with running tips, but the return value stays 0.
                    if(levelData.bEasyConditionFinished)
                    {
                        spriteFinish.enabled = true;
                        FinishStateLbl.text = GameApp.GetLocalization().GetText("UILocal", "10127");
                    }
                    else
                    {
                        isNeedTipsAnim = true;
                        spriteLevelBg.spriteName = selectedBgSprite;
                    }

                    break;

                case LevelWnd.eLevelTaskType.Normal:

                    TaskTypeLbl.text = GameApp.GetLocalization().GetText("UILocal", "10012");
                    SetExpLbl(levelDBData.NormalExp + levelDBData.Exp);
                    SetGoldLbl(levelDBData.NormalGold + levelDBData.Gold);
                    isConditionOk = SetConditionLbl(levelDBData.NormalCondition, levelDBData.Normal_A, levelDBData.Normal_B);
                    SetCard(levelDBData.NormalCardID);

                    DifficultyIconSprt.spriteName = difficultyIconSprtName[1];
                    DifficultyIconSprt.MakePixelPerfect(); 

                    // No progress, so Normal is locked. SetEnable(false) has to run after
                    // SetConditionLbl and SetCard: it swaps colour codes inside the label texts
                    // just set and gives the new card the grey shader.
                    if (levelData == null)
                    {
                        SetEnable(false);
                        FinishStateLbl.text = GameApp.GetLocalization().GetText("UILocal", "10129");
                        spriteLevelStateBg.spriteName = "lanbiaohuise(9)";
                        DifficultyIconSprt.spriteName = difficultyIconSprtName[4];
                        break;
                    }

                    // Three outcomes: Normal done shows the finish mark; Easy done makes Normal
                    // next to play; otherwise Normal is locked.
                    if(levelData.bNormalConditionFinished)
                    {
                        spriteFinish.enabled = true;
                        FinishStateLbl.text = GameApp.GetLocalization().GetText("UILocal", "10127");
                    }
                    else if (levelData.bEasyConditionFinished)
                    {
                        isNeedTipsAnim = true;
                        spriteLevelBg.spriteName = selectedBgSprite;
                        currentLevelTaskState = isConditionOk ? 1 : 2;
                        break;
                    }
                    else
                    {
                        SetEnable(false);
                        FinishStateLbl.text = GameApp.GetLocalization().GetText("UILocal", "10129");
                        spriteLevelStateBg.spriteName = "lanbiaohuise(9)";
                        DifficultyIconSprt.spriteName = difficultyIconSprtName[4];
                    }

                    break;

                case LevelWnd.eLevelTaskType.Hard:

                    TaskTypeLbl.text = GameApp.GetLocalization().GetText("UILocal", "10013");
                    // As for Easy, the bonus is added to the level's base exp and gold.
                    SetExpLbl(levelDBData.HardExp + levelDBData.Exp);
                    SetGoldLbl(levelDBData.HardGold + levelDBData.Gold);
                    isConditionOk = SetConditionLbl(levelDBData.HardCondition, levelDBData.Hard_A, levelDBData.Hard_B);
                    SetCard(levelDBData.HardCardID);
                    DifficultyIconSprt.spriteName = difficultyIconSprtName[2];
                    DifficultyIconSprt.MakePixelPerfect(); 

                    // Same locking as Normal, using the greyed icon at entry 5.
                    if (levelData == null)
                    {
                        SetEnable(false);
                        FinishStateLbl.text = GameApp.GetLocalization().GetText("UILocal", "10129");
                        spriteLevelStateBg.spriteName = "lanbiaohuise(9)";
                        DifficultyIconSprt.spriteName = difficultyIconSprtName[5];
                        break;
                    }

                    // Hard done shows the finish mark; Normal done makes Hard next to play;
                    // otherwise Hard is locked.
                    if (levelData.bHardConditionFinished)
                    {
                        spriteFinish.enabled = true;
                        FinishStateLbl.text = GameApp.GetLocalization().GetText("UILocal", "10127");
                    }
                    else if (levelData.bNormalConditionFinished)
                    {
                        isNeedTipsAnim = true;
                        spriteLevelBg.spriteName = selectedBgSprite;
                        currentLevelTaskState = isConditionOk ? 1 : 2;
                        break;
                    }
                    else
                    {
                        SetEnable(false);
                        FinishStateLbl.text = GameApp.GetLocalization().GetText("UILocal", "10129");
                        spriteLevelStateBg.spriteName = "lanbiaohuise(9)";
                        DifficultyIconSprt.spriteName = difficultyIconSprtName[5];
                    }

                    break;
            }

        }

        //初始化第一个掉落的奖励列表
        LevelRewardPoolInfo rewardPool = DBManager.GetDBLevel().GetLevelRewardList(data.ID, (int)taskType);

        // Both paths refill the rewards. Control i is shown only if the pool has an entry at index
        // i. For example, four controls and two rewards show controls 0 and 1 and hide 2 and 3. A
        // null pool hides every control.
        for (int i = 0; i < rewardCtrlList.Length; ++i )
        {
            if (rewardPool != null && i < rewardPool.rewardList.Count)
            {
 				rewardCtrlList[i].gameObject.SetActive(true);
                rewardCtrlList[i].Init();
                rewardCtrlList[i].SetData(rewardPool.rewardList[i]);
                // Assigned rather than added, so running Init again replaces the handler instead
                // of stacking handlers.
                rewardCtrlList[i].OnClick = (id) =>
                {
                    // LevelWnd is closed before the preview opens on the top layer. The window is
                    // fetched by name before OpenWnd, and the last call tells the preview to
                    // return to LevelWnd.
                    GameApp.GetUIManager().CloseWnd("LevelWnd");
                    PreviewWnd previewWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
                    GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
                    previewWnd.PreviewDBInit((int)id, false);
                    previewWnd.InitWndStr("LevelWnd", "LevelWnd", string.Empty);
            };
                // Logs each reward shown, by type and amount.
                Debuger.Log("Type : " + rewardPool.rewardList[i].type + " Num : " + rewardPool.rewardList[i].GetNum());
            }
            else
            {
                rewardCtrlList[i].gameObject.SetActive(false);
            }
        }
        // 0, 1 or 2, as described in the summary. The caller can pick the next slot to play from
        // this value.
        return currentLevelTaskState;
    }

    private static CommIconControl.deleIconOnClick hi;

    /// <summary>
    /// 设置是否可用
    /// </summary>
    private void SetEnable(bool isEnable)
    {
        // The shade covers the slot only while it is disabled.
        spriteShade.enabled = !isEnable;

        if (isEnable)
        {
            // Swaps the difficulty icon between its active and greyed entries by comparing the
            // current sprite name with the array entries. Names that match neither entry are left
            // as they are.
            if (difficultyIconSprtName[4] == DifficultyIconSprt.spriteName)
            {
                DifficultyIconSprt.spriteName = difficultyIconSprtName[1];
            }
            else if (difficultyIconSprtName[5] == DifficultyIconSprt.spriteName)
            {
                DifficultyIconSprt.spriteName = difficultyIconSprtName[2];
            }

            // Rewrites colour-code substrings embedded in the label texts. A text without the
            // exact code is left unchanged, so this only affects texts that carry these codes.
            TaskTypeLbl.text = TaskTypeLbl.text.Replace("7f7f7f", "efa702");
            TaskConditionTagLbl.text = TaskConditionTagLbl.text.Replace("7f7f7f", "00ff00");
            ConditionLbl.text = ConditionLbl.text.Replace("7f7f7f", "f9af03");
            ConditionLbl.color = Color.white;
            spriteLevelStateBg.spriteName = "lanbiao(9)";
            spriteLevelBg.spriteName = unselectedBgSprite;
            // The shader is only switched if a card exists and a shader is assigned in the prefab.
            // Otherwise the card keeps its current look.
            if(null != cardControl && null != cardColoredShader)
            {
                cardControl.SetShader(cardColoredShader);
            }
            ExpSprt.spriteName = "icon_exp";
            GoldSprt.spriteName = "gold";

        }
        else
        {
            // Reverse of the enable branch: active icon entries 1 and 2 become greyed entries 4
            // and 5.
            if (difficultyIconSprtName[1] == DifficultyIconSprt.spriteName)
            {
                DifficultyIconSprt.spriteName = difficultyIconSprtName[4];
            }
            else if (difficultyIconSprtName[2] == DifficultyIconSprt.spriteName)
            {
                DifficultyIconSprt.spriteName = difficultyIconSprtName[5];
            }

            // The colour codes swapped here are the reverse of those in the enable branch, so
            // calling disable and then enable restores the text colours.
            TaskTypeLbl.text = TaskTypeLbl.text.Replace("efa702", "7f7f7f");
            TaskConditionTagLbl.text = TaskConditionTagLbl.text.Replace("00ff00", "7f7f7f");
            ConditionLbl.text = ConditionLbl.text.Replace("f9af03", "7f7f7f");
            // Greys the label colour to match the greyed markup.
            ConditionLbl.color = new Color(0.5f, 0.5f, 0.5f);
            spriteLevelStateBg.spriteName = "lanbiaohuise(9)";
            spriteLevelBg.spriteName = diabledBgSprite;
            if (null != cardControl && null!= cardGrayShader)
            {
                cardControl.SetShader(cardGrayShader);
            }
            ExpSprt.spriteName = "exphuise";
            GoldSprt.spriteName = "jinbiquse";
        }
    }

    /// <summary>
    /// Shows the finish mark with a pop-in: it starts invisible at double scale, then after a 0.5 s
    /// delay shrinks back to its original scale and fades in over 0.1 s. The end of the scale tween
    /// drives OnFinishAnimationEnd.
    /// </summary>
    public void FinishAnimation()
    {
        spriteFinish.enabled = true;
        spriteFinish.alpha = 0.0f;
        // The original position and scale are captured before they change, so the scale tween can
        // return to them.
        Vector3 orginalPos = spriteFinish.transform.localPosition;
        Vector3 orgianlScale = spriteFinish.transform.localScale;

        spriteFinish.transform.localScale = new Vector3(2 * orgianlScale.x, 2 * orgianlScale.y, 2 * orgianlScale.z);
        // Only z is changed, moving the mark to depth -1.5 while x and y stay the same.
        spriteFinish.transform.localPosition = new Vector3(orginalPos.x, orginalPos.y, -1.5f);
        // Tips cycle during the delay, and OnFinishAnimationEnd switches them off again.
        isNeedTipsAnim = true;
        spriteLevelBg.spriteName = selectedBgSprite;
        spriteLevelStateBg.spriteName = "biaoqian-(9)";
        TweenScale ts = TweenScale.Begin(spriteFinish.gameObject, 0.1f, orgianlScale);
        ts.delay = 0.5f;
        // Only the scale tween raises the end callback. The alpha tween has the same delay and
        // duration, so both finish together.
        ts.onFinished += new UITweener.OnFinished(OnFinishAnimationEnd);

        TweenAlpha ta = TweenAlpha.Begin(spriteFinish.gameObject, 0.1f, 1.0f);
        ta.delay = 0.5f;
    }

    /// <summary>
    /// 刷新关卡动画
    /// </summary>
    public void PrepareOpenLevelAnimation()
    {
        // Puts the slot into its greyed, tip-free state before OpenLevelAnimation flips it open.
        SetEnable(false);
        isNeedTipsAnim = false;
        spriteLevelStateBg.spriteName = "lanbiaohuise(9)";
        FinishStateLbl.text = GameApp.GetLocalization().GetText("UILocal", "10037");
    }

    /// <summary>
    /// First half of a flip: after 0.5 s the slot's y scale shrinks to 0 over 0.2 s. OnFlipDown
    /// then grows it back to full size.
    /// </summary>
    public void OpenLevelAnimation()
    {
        Vector3 v = Vector3.one;
        v.y = 0.0f;
        TweenScale ts = TweenScale.Begin(this.gameObject, 0.2f, v);
        ts.delay = 0.5f;
        ts.onFinished += new UITweener.OnFinished(OnFlipDown);
        
    }

    /// <summary>
    /// Shows the value with an "X" prefix, for example 120 becomes "X120".
    /// </summary>
    private void SetExpLbl(int exp)
    {
        ExpLbl.text = "X" + exp;  
    }

    private void SetGoldLbl(int gold)
    {
        GoldLbl.text = "X" + gold;
    }

    /// <summary>
    /// 设置任务开启条件
    /// </summary>
    /// <param name="condition">条件类型</param>
    /// <param name="extendA">数据A</param>
    /// <param name="extendB">数据B</param>
    private bool SetConditionLbl(int condition, int extendA, int extendB, bool isFakeSet = false)
    {
        // Builds the condition text from a localized template by replacing "num1" and "num2", and
        // checks the condition against the cards whose m_iBattledLocation is above 0. When
        // isFakeSet is true, only the result is computed and the label is left alone.
        string content = string.Empty;
        // Conditions 0 and 1 and any unknown code keep this true. Unknown codes also leave the
        // label unchanged.
        bool isConditionOk = true;

        switch (condition)    
        {
            case 0:
                if (!isFakeSet)
                {
                    ConditionLbl.text = content + GameApp.GetLocalization().GetText("LevelConditionLocal", 0);
                }
                break;

            case 1:
                if (!isFakeSet)
                {
                    ConditionLbl.text = content + GameApp.GetLocalization().GetText("LevelConditionLocal", 1).Replace("num1", extendA.ToString());
                }
                break;
            //Rank性格
            case 2:
                {
                    string cont = content + GameApp.GetLocalization().GetText("LevelConditionLocal", 2);
                    cont = cont.Replace("num1", extendA.ToString());
                    cont = cont.Replace("num2", extendB.ToString());

                    if (!isFakeSet)
                    {
                        ConditionLbl.text = cont;
                    }

                    // Counts deployed cards whose Rank equals extendA. The condition holds when at
                    // least extendB are found. For example, rank 3 with two required and two such
                    // cards deployed gives true.
                    Dictionary<ulong, Pet> cardDic = CardData.Instance().GetCardDic();                                        //卡牌链表
                    int numOfReachedConditionCard = 0;
                    foreach (KeyValuePair<ulong, Pet> kvp in cardDic)
                    {
                        if (kvp.Value.m_iBattledLocation > 0 && kvp.Value.DBData.Rank == extendA)
                            ++numOfReachedConditionCard;
                    }
                    isConditionOk = (numOfReachedConditionCard >= extendB);
                    break;
                }
                
            //阵营
            case 3:
                {
                    string cont = content + GameApp.GetLocalization().GetText("LevelConditionLocal", 3);
                    cont = cont.Replace("num1", GetRaceText(extendA));
                    cont = cont.Replace("num2", extendB.ToString());

                    if (!isFakeSet)
                    {
                        ConditionLbl.text = cont;
                    }

                    Dictionary<ulong, Pet> cardDic = CardData.Instance().GetCardDic();                                        //卡牌链表

                    int numOfReachedConditionCard = 0;
                    foreach (KeyValuePair<ulong, Pet> kvp in cardDic)
                    {
                        // Race is shifted down by one to match extendA and GetRaceText, which
                        // number races from 0. For example, a card with Race 1 matches extendA 0.
                        if (kvp.Value.m_iBattledLocation > 0 && (kvp.Value.DBData.Race - 1) == extendA)
                            ++numOfReachedConditionCard;
                    }

                    isConditionOk = (numOfReachedConditionCard >= extendB);
                    break;
                }
                
            case 4:
                {
                    string cont = content + GameApp.GetLocalization().GetText("LevelConditionLocal", 4);
                    cont = cont.Replace("num1", GetRaceText(extendA));

                    if (!isFakeSet)
                    {
                        ConditionLbl.text = cont;
                    }

                    Dictionary<ulong, Pet> cardDic = CardData.Instance().GetCardDic();                                        //卡牌链表
                    
                    // Fails as soon as any deployed card has race extendA, so here the condition
                    // means that race must not be used.
                    foreach (KeyValuePair<ulong, Pet> kvp in cardDic)
                    {
                        if (kvp.Value.m_iBattledLocation > 0 && (kvp.Value.DBData.Race - 1) == extendA)
                        {
                            isConditionOk = false;
                            break;
                        }
                    }
                    break;
                }
                
            case 5:
                {
                    string cont = content + GameApp.GetLocalization().GetText("LevelConditionLocal", 5);
                    cont = cont.Replace("num1", extendA.ToString());

                    if (!isFakeSet)
                    {
                        ConditionLbl.text = cont;
                    }

                    Dictionary<ulong, Pet> cardDic = CardData.Instance().GetCardDic();                                        //卡牌链表

                    int numOfUsingCard = 0;
                    foreach (KeyValuePair<ulong, Pet> kvp in cardDic)
                    {
                        if (kvp.Value.m_iBattledLocation > 0)
                            ++numOfUsingCard;
                    }
                    // Limits the number of deployed cards. For example, extendA 3 with four cards
                    // deployed gives false.
                    isConditionOk = (numOfUsingCard <= extendA);
                    break;
                }
                
            case 6:
                {
                    string cont = content + GameApp.GetLocalization().GetText("LevelConditionLocal", 6);
                    cont = cont.Replace("num1", extendA.ToString());

                    if (!isFakeSet)
                    {
                        ConditionLbl.text = cont;
                    }

                    Dictionary<ulong, Pet> cardDic = CardData.Instance().GetCardDic();                                        //卡牌链表

                    int numOfCost = 0;
                    foreach (KeyValuePair<ulong, Pet> kvp in cardDic)
                    {
                        if (kvp.Value.m_iBattledLocation > 0)
                            numOfCost += kvp.Value.DBData.Cost;
                    }
                    // Limits the total Cost of deployed cards. For example, costs 5 and 7 make 12,
                    // which fails a limit of 10.
                    isConditionOk = (numOfCost <= extendA);
                    break;
                }
                
        }

        return isConditionOk;
    }

    /// <summary>
    /// 得到阵营文字描述
    /// </summary>
    private string GetRaceText(int race)
    {
        // Maps race 0–3 to localization entries 1001–1004. Any other value returns an empty
        // string, so "num1" is then replaced with nothing.
        string raceText = string.Empty;

        if (race == 0)
            raceText = GameApp.GetLocalization().GetText("UILocal", 1001);
        else if (race == 1)
            raceText = GameApp.GetLocalization().GetText("UILocal", 1002);
        else if (race == 2)
            raceText = GameApp.GetLocalization().GetText("UILocal", 1003);
        else if (race == 3)
            raceText = GameApp.GetLocalization().GetText("UILocal", 1004);
        
        return raceText;
    }


    /// <summary>
    /// 设置卡牌
    /// </summary>
    /// <param name="dbID">卡牌数据库ID</param>
    private void SetCard(int dbID)
    {
        //清空旧卡牌
        for (int i = 0; i < goCardRoot.transform.childCount; ++i)
        {
            // Removes the previous card objects before a new one is built.
            NGUITools.Destroy(goCardRoot.transform.GetChild(i).gameObject);
        }
        // Cleared before the early return, so with dbID 0 the slot shows no card and SetEnable has
        // no card to switch the shader on.
        cardControl = null;
        if (dbID == 0)
            return;

        //加载预设
        GameObject cardTemplateObj = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/CardTemplate") as GameObject;
        GameObject cardObj = NGUITools.AddChild(goCardRoot, cardTemplateObj);
        // The object name stores the database ID, and ClickPreviewCard reads it back.
        cardObj.name = dbID.ToString();
        // Placed at the root's origin, with z set to -1.
        cardObj.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        cardControl = cardObj.GetComponent<CardTemplateControl>();

        //调用preview card 数据结构 显示相关的信息
        cardControl.CardInit(DBManager.GetDBPet().GetPetData(dbID).Card, false, false, 0.5f);//传入card结构体

        // Assigned, not added, so each rebuilt card has exactly this handler.
        UIEventListener.Get(cardObj).onClick = ClickPreviewCard;
    }

    //发送消息到预览界面
    void ClickPreviewCard(GameObject go)
    {
        // Same flow as a reward click: LevelWnd closes, the preview opens on the top layer, and
        // the preview is told to return to LevelWnd.
        GameApp.GetUIManager().CloseWnd("LevelWnd");
        PreviewWnd previewWnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        // Relies on SetCard having named the object with a numeric ID; Convert.ToInt32 throws on a
        // non-numeric name.
        previewWnd.PreviewDBInit(Convert.ToInt32(go.name), false);
        previewWnd.InitWndStr("LevelWnd", "LevelWnd", string.Empty);
    }

    /// <summary>
    /// 设置当前任务状态（简单、普通、困难）
    /// </summary>
    /// <param name="taskType">简单、普通、困难难度类别</param>
    private void SetTaskInfo(LevelWnd.eLevelTaskType taskType)
    {
        // Sets the labels and card for one difficulty from levelDBData. Unlike Init, it shows only
        // the difficulty's own exp and gold, without adding the base values, and does not change
        // the enabled state. levelDBData must already be set by Init.
        switch (taskType)
        { 
            case LevelWnd.eLevelTaskType.Easy:
                TaskTypeLbl.text = GameApp.GetLocalization().GetText("UILocal", 10038);
                SetExpLbl(levelDBData.EasyExp);
                SetGoldLbl(levelDBData.EasyGold);
                SetConditionLbl(levelDBData.EasyCondition, levelDBData.Easy_A, levelDBData.Easy_B);
                SetCard(levelDBData.EasyCardID);
                break;

            case LevelWnd.eLevelTaskType.Normal:
                TaskTypeLbl.text = GameApp.GetLocalization().GetText("UILocal", 10039);
                SetExpLbl(levelDBData.NormalExp);
                SetGoldLbl(levelDBData.NormalGold);
                SetConditionLbl(levelDBData.NormalCondition, levelDBData.Normal_A, levelDBData.Normal_B);
                SetCard(levelDBData.NormalCardID);
                break;

            case LevelWnd.eLevelTaskType.Hard:
                TaskTypeLbl.text = GameApp.GetLocalization().GetText("UILocal", 10040);
                SetExpLbl(levelDBData.HardExp);
                SetGoldLbl(levelDBData.HardGold);
                SetConditionLbl(levelDBData.HardCondition, levelDBData.Hard_A, levelDBData.Hard_B);
                SetCard(levelDBData.HardCardID);
                break;
        }
    }

    /// <summary>
    /// 翻牌结束的操作
    /// </summary>
    private void OnFinishAnimationEnd(UITweener tween)
    {
        // The finish mark's scale tween has ended. Tips stop, the slot returns to its unselected
        // look, the subscriber is notified if one is set, and UI sound "13" plays.
        isNeedTipsAnim = false;
        spriteLevelBg.spriteName = unselectedBgSprite;
        spriteLevelStateBg.spriteName = "lanbiao(9)";
        FinishStateLbl.text = GameApp.GetLocalization().GetText("UILocal", "10041");

        if (null != OnFinishAnimEnd)
            OnFinishAnimEnd();

        GameApp.GetAudioManager().PlayUIAudio("13", 0f);
    }
    
    /// <summary>
    /// 翻牌到最小时的回调
    /// </summary>
    private void OnFlipDown(UITweener tween)
    {
        // The slot is flat at this point. It grows back to full size over 0.2 s with no delay.
        TweenScale ts = TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
        ts.delay = 0.0f;
        
        // Restores the active colours and icon that PrepareOpenLevelAnimation greyed out.
        // Highlighting and tips are then set on top, since SetEnable(true) resets the background
        // to unselected.
        SetEnable(true);

        isNeedTipsAnim = true;
        spriteLevelBg.spriteName = selectedBgSprite;
        spriteLevelStateBg.spriteName = "biaoqian-(9)";
        GameApp.GetAudioManager().PlayUIAudio("14", 0f);
    }

    /// <summary>
    /// 第一次进入预览状态时的操作
    /// </summary>
    public void SetSelectThisDifficulty(bool isSet)
    {
        // Only the background sprite changes. Labels, icons and the return state from Init are
        // left as they are.
        if (isSet)
        {
            spriteLevelBg.spriteName = selectedBgSprite;
        }
        else
        {
            spriteLevelBg.spriteName = diabledBgSprite;
        }
    }
}
