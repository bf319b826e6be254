/*
 * Generic explore-object manager whose constructor, Update, BeginExplore and EndExplore only
 * forward to BaseExploreObjMgr and add no behaviour of their own.
 */
using UnityEngine;

// 一般活动小物体的管理类，分发事件
// 如蛋，卡牌之类
public class ExploreObjsMgr : BaseExploreObjMgr
{
    public ExploreObjsMgr(ExploreSceneMgr exploreSceneMgr, GameObject spawns, float speed = 1.0f)
        : base(exploreSceneMgr, spawns, speed)
    {
        
    }

    public override void Update()
    {
        base.Update();
    }

    public override void BeginExplore()
    {
        base.BeginExplore();
    }

    public override void EndExplore()
    {
        base.EndExplore();
    }
}
