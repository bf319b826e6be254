/*
 * Shows the level-up window. It reads the player data rows for the previous and current level,
 * fills the base labels, and passes old and new values to the LevelUpComponent under UpPanel,
 * which animates them. The component is found and started only on first lookup. Each lookup sets
 * OnAnimEnd to AddClickEvent, so clicking the window closes it only after the animation reports
 * its end.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 
/// 
/// 势力升级界面
/// 
/// 
/// 
/// </summary>
public class LevelUpWnd : BaseWnd
{
    // 移动时间
    const float fDeltaTime = 10.0f;
    const float fMoveTime = 0.3f;
    const float fMoveDeltaTime = 0.3f;
    LevelUpComponent resultComp;


    public LevelUpWnd()
    {

    }

    #region Win Life
    protected override void OnOpen()
    {
        this.LevelUpWndInit();
        _InitPosition();
    }

    private void _InitPosition()
    {
        if (null == this.resultComp)
        {
            // Found and started only once. Later calls only reassign the callback.
            this.resultComp = this.WndRootGameobject.transform.Find("UpPanel").GetComponent<LevelUpComponent>();
            this.resultComp.StartPosition();
        }

        // Reassigned on every call, so repeated opens keep the click-to-close hook.
        this.resultComp.OnAnimEnd = AddClickEvent;
    }

  



    protected override void OnClose()
    {
        base.OnClose();
    }
    #endregion

    private void _StartPosition(GameObject go)
    {
        // Adds a new TweenPosition on each call, starting 640 units up with a bounce-in. No end
        // position is set here.
        TweenPosition tween = go.AddComponent<TweenPosition>();
        tween.animationCurve = AnimationCurve.Linear(0, 3, 3, 3);
        tween.from = new Vector3(0f, 640.0f, 0f);
        tween.style = UITweener.Style.Once;
        tween.method = UITweener.Method.BounceIn;
    }

    /// <summary>
    /// 等级界面初始化
    /// </summary>
    public void LevelUpWndInit()
    {
        this.SetLevelUpInfo();
    }
    /// <summary>
    /// 当等级发生改变时调用
    /// </summary>
    public void SetLevelUpInfo()
    {
        // The row for level - 1 supplies the starting values and the current level's row supplies
        // the targets. If either row is missing, no labels are filled and the component gets no
        // values.
        DB_PlayerBasicData pData = DBManager.GetDBPlayerBasic().GetDBDataByLevel(GameApp.GetMainRole().Level - 1);
        DB_PlayerBasicData aData = DBManager.GetDBPlayerBasic().GetDBDataByLevel(GameApp.GetMainRole().Level);

        if (pData == null || aData == null)
        {
            return;
        }

        this.WndRootGameobject.transform.Find("UpPanel/Level/Base").gameObject.GetComponent<UILabel>().text = string.Empty + pData.level;
        this.WndRootGameobject.transform.Find("UpPanel/MaxCost/Base").gameObject.GetComponent<UILabel>().text = string.Empty + pData.MaxCardLevel;
        // The stamina base label shows current AP minus this level's AP restore amount.
        this.WndRootGameobject.transform.Find("UpPanel/TiLi/Base").gameObject.GetComponent<UILabel>().text = string.Empty + (int)((long)GameApp.GetMainRole().AP - aData.APRestore);
        this.WndRootGameobject.transform.Find("UpPanel/JoinBattleCount/Base").gameObject.GetComponent<UILabel>().text = string.Empty + (pData.CardNum);
        this._InitPosition();
        // The third slot, named friend count in the component, carries current AP as its target.
        // SetInfo clamps it to at least 1.
        this.resultComp.SetInfo(aData.level, aData.CardNum, (int)GameApp.GetMainRole().AP, aData.MaxCardLevel);
        // Runs after SetInfo so the old values replace the zeros that SetInfo wrote into the
        // labels. The third start value is AP minus the restore amount, matching the stamina label
        // above.
        this.resultComp.SetStartInfo(pData.level, pData.CardNum, (int)((long)GameApp.GetMainRole().AP - aData.APRestore), pData.MaxCardLevel);

    }
    /// <summary>
    /// 移动
    /// </summary>
    public void Move()
    {
        // One hashtable is reused for all four moves. Each move slides 220 units left in local
        // space over 0.3 seconds, and only delay and onstartparams change between calls, so the
        // starts are staggered at 0, 0.3, 0.6 and 0.9 seconds.
        Hashtable hashtable = new Hashtable();
        hashtable.Add("x", -220);
        hashtable.Add("time", 0.3f);
        hashtable.Add("delay", 0);
        hashtable.Add("easetype", iTween.EaseType.linear);
        hashtable.Add("onstart", "BeginFade");
        hashtable.Add("onstartparams", this.WndRootGameobject.transform.Find("Level").gameObject);
        hashtable.Add("onstarttarget", this.WndRootGameobject.transform.Find("Level").gameObject);
        hashtable.Add("islocal", true);
        iTween.MoveTo(this.WndRootGameobject.transform.Find("Level").gameObject, hashtable);

        hashtable["delay"] = 0.3f;
        hashtable["onstartparams"] = this.WndRootGameobject.transform.Find("MaxCost").gameObject;
        iTween.MoveTo(this.WndRootGameobject.transform.Find("MaxCost").gameObject, hashtable);

        hashtable["delay"] = 0.6f;
        hashtable["onstartparams"] = this.WndRootGameobject.transform.Find("FriendCount").gameObject;
        iTween.MoveTo(this.WndRootGameobject.transform.Find("FriendCount").gameObject, hashtable);
        hashtable["delay"] = 0.3f * 3;
        hashtable["onstartparams"] = this.WndRootGameobject.transform.Find("JoinBattleCount").gameObject;
        iTween.MoveTo(this.WndRootGameobject.transform.Find("JoinBattleCount").gameObject, hashtable);
    }

    /// <summary>
    /// 关闭等级升级的窗口
    /// </summary>
    /// <param name="go"></param>
    public void OnClose(GameObject go)
    {
        // Closes this window by its registered name through the UI manager.
        GameApp.GetUIManager().CloseWnd("LevelUpWnd");
    }

    public void OnLevelUp(int level,int cost,int friendnum,int cardnum, int prevLvl, int prevCost, int prevFriendnum, int prevCardNum)
    {
        // Closes a waiting overlay that is still open before the panel refills.
        if (GameApp.GetUIManager().GetWnd("WaitingWnd").IsOpen())
        {
            GameApp.GetUIManager().CloseWnd("WaitingWnd");
        }

        // Refills from the main role's current level data.
        this.LevelUpWndInit();
        this._InitPosition();
    }

    private void AddClickEvent()
    {
        // Uses the root's BoxCollider object as a full-window click target that closes the window.
        UIEventListener.Get(this.WndRootGameobject.transform.GetComponent<BoxCollider>().gameObject).onClick = this.OnClose;
    }
}
