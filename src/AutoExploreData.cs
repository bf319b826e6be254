/*
 * Holds the lazily created, process-wide state of auto exploring: running and cancel flags, a
 * count of fight reports, and one buffered explore message. Clear resets only the count and the
 * buffer flag. The running and cancel flags keep their values.
 */
using System.Security.Cryptography;
using UnityEngine;

public class AutoExploreData
{
    private static AutoExploreData m_Instance = null;

    private bool isAutoExploring = false;

    private bool isAskedCancel = false;

    private int unhandledFightReportCount = 0;

    private bool hasMonsterMsgBuffered = false;

    private TAckMsgExplore bufferedMonsterMsg;

    private AutoExploreData()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }

    public static AutoExploreData Instance()
    {
        if (m_Instance == null) new AutoExploreData();
        return m_Instance;
    }

    public bool IsAutoExploring
    {
        get { return isAutoExploring; }
        set { isAutoExploring = value; }
    }

    public bool IsAskedCancel
    {
        get { return isAskedCancel; }
        set { isAskedCancel = value; }
    }

    public int UnhandledFightReportCount
    {
        get { return unhandledFightReportCount; }
        set { unhandledFightReportCount = value; }
    }

    public bool HasMonsterMsgBuffered
    {
        get { return hasMonsterMsgBuffered; }
    }

    /// <summary>
    /// Works as a one-slot mailbox. Setting stores the message and raises HasMonsterMsgBuffered.
    /// Reading returns it and lowers the flag, so a later read returns the same object while the
    /// flag says nothing is buffered.
    /// </summary>
    public TAckMsgExplore BufferedMonsterMsg
    {
        get
        {
            hasMonsterMsgBuffered = false;
            return bufferedMonsterMsg;
        }
        set
        {
            hasMonsterMsgBuffered = true;
            bufferedMonsterMsg = value;
        }
    }

    //百战千锋，只要实现了自动探索户外，就永远锁开启。
    public bool IsAutoExploreEnabled()
    {
        return true;
    }

    public bool IsCanAutoExplore()
    {
		// The main role must exist, because GetMainRole returns null until the world manager is
		// created. VIP level 5 and above passes.
		return GameApp.GetMainRole().VIPLevel > 4;
    }

    public void Clear()
    {
        unhandledFightReportCount = 0;
        hasMonsterMsgBuffered = false;
    }

}
