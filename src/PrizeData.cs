/*
 * Keeps prize entries in one shared instance. An entry is either a placeholder known only by ID
 * and creation time (isComplete false) or a complete entry with icon, text and reward type.
 * ReservePrize and AddPrize add entries without duplicating IDs, CompletePrizeData fills in or
 * creates complete entries, and the remove methods drop them. TryPreLoad sorts newest first and
 * asks the server for the incomplete entries around one prize. It then sets isPreLoading, which
 * blocks further requests until FinishPreLoad clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PrizeData
{
    // 奖品数据
    public class SinglePrizeData
    {
        public UInt64 prizeId;
        public UInt32 prizeIconId;
        public UInt32 prizeIconNum;
        /// <summary>
        /// Together with lastHours, this gives the expiry time that TryRemoveOutOfDatePrize checks:
        /// creationTime plus lastHours.
        /// </summary>
        public System.DateTime creationTime;
        public UInt32 lastHours;
        public string title;
        public string description;
        public bool isComplete;
        public UInt32 RewardType;
    }

    private static PrizeData instance = null;
    public static PrizeData Instance
    {
        get
        {
            if (instance == null)
            {
                // The constructor stores itself in instance, so the new object is what gets
                // returned.
                new PrizeData();
            }
            return instance;
        }
    }

    private bool isPreLoading = false;

    private List<SinglePrizeData> prizeList = new List<SinglePrizeData>();
    public List<SinglePrizeData> PrizeList
    {
        get
        {
            return prizeList;
        }
    }

    public int PrizeCount
    {
        get
        {
            return prizeList.Count;
        }
    }
    
    public bool IsPreLoading
    {
        get
        {
            return isPreLoading;
        }
    }

    /// <summary>
    /// Assigns instance only the first time, so later constructions leave the shared object
    /// unchanged.
    /// </summary>
    private PrizeData()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public SinglePrizeData ReservePrize(UInt64 prizeId, uint creationTimeInSecond)
    {
        // Creates a placeholder with zero icon data, empty texts and isComplete false, converting
        // the server seconds with SocialData.SecondsToLocalTime.
        return AddPrize(prizeId, 0, 0, SocialData.SecondsToLocalTime(creationTimeInSecond), 720, string.Empty, string.Empty, false, 0);
    }

    public SinglePrizeData AddPrize(UInt64 prizeId, uint iconId, uint iconNum, System.DateTime creationTime, uint lastHours, string title, string description, bool isComplete, uint rewardType)
    {
        // An existing entry is returned unchanged and the new arguments are ignored;
        // CompletePrizeData is the way to update one.
        if (prizeList.Exists(prize => prize.prizeId == prizeId))
        {
            return GetPrizeDataById(prizeId);
        }
        SinglePrizeData data = new SinglePrizeData();
        data.prizeId = prizeId;
        data.prizeIconId = iconId;
        data.prizeIconNum = iconNum;
        data.creationTime = creationTime;
        data.lastHours = lastHours;
        data.title = title;
        data.description = description;
        data.isComplete = isComplete;
        data.RewardType = rewardType;

        prizeList.Add(data);

        return data;
    }

    public void RemovePrize(UInt64 prizeId)
    {
        prizeList.RemoveAll(item => item.prizeId == prizeId);
    }

    public void RemovePrize(List<UInt64> prizeIdList)
    {
        prizeList.RemoveAll(item => prizeIdList.Contains(item.prizeId));
    }

    public void TryRemoveOutOfDatePrize()
    {
        // Nothing is removed until server time is synchronized. Only complete entries can expire.
        // Example: an entry created at 10:00 with lastHours 2 goes once server time passes 12:00.
        if (GlobalSetting.IsServerTimeSynchronized)
        {
            int removeCount = prizeList.RemoveAll(delegate(SinglePrizeData item)
            {
                return item.isComplete
                    && (GlobalSetting.ServerTime > item.creationTime.AddHours(item.lastHours));
            });
        }
    }

    /// <summary>
    /// Example: with 10 entries, the center at index 5 and range 4, the start is 3 and the end is
    /// min(9, 7) = 7. The +1 makes it 8, so indices 3 to 7 are checked and the incomplete ones are
    /// requested.
    /// </summary>
    public void TryPreLoad(UInt64 prizeId, int range)
    {
        if (isPreLoading)
        {
            return;
        }
        // Default sort is newest first, so the window covers the prize's neighbours in that order.
        Sort();
        int centerIndex = prizeList.FindIndex(item => item.prizeId == prizeId);

        if (centerIndex == -1)
        {
            return;
        }
        int startIndex = Mathf.Max(0, centerIndex - range / 2);
        // After the clamp, the +1 below can reach at most Count, so the loop stays within the
        // list.
        int endIndex = Mathf.Min(prizeList.Count - 1, centerIndex + range / 2);

        //  +1 for an extra next one
        endIndex += 1;

        List<UInt64> idList = new List<ulong>();

        for (int i = startIndex; i < endIndex; ++i)
        {
            if (prizeList[i].isComplete)
            {
                continue;
            }
            idList.Add(prizeList[i].prizeId);
        }

        // If every entry in the window is complete, nothing is sent and isPreLoading stays false.
        if (idList.Count == 0)
        {
            return;
        }
        GameApp.GetNetManager().SendReqActionPrizeInfo(idList.ToArray());
        // Set only after a request is sent; TryPreLoad then returns at once until FinishPreLoad
        // runs.
        isPreLoading = true;
    }

    public void FinishPreLoad()
    {
        if (isPreLoading)
        {
            isPreLoading = false;
        }
    }


    /// <summary>
    /// A missing ID is added as a complete entry. An existing one is updated in place and marked
    /// complete.
    /// </summary>
    public void CompletePrizeData(UInt64 prizeId, uint iconId, uint iconNum, System.DateTime creationTime, uint lastHours, string title, string description, uint rewardType)
    {
        SinglePrizeData data = GetPrizeDataById(prizeId);
        if (data == null)
        {
            data = AddPrize(prizeId, iconId, iconNum, creationTime, lastHours, title, description, true, rewardType);

        }
        else
        {
            data.prizeIconId = iconId;
            data.prizeIconNum = iconNum;
            data.creationTime = creationTime;
            data.lastHours = lastHours;
            data.title = title;
            data.description = description;
            data.RewardType = rewardType;
            data.isComplete = true;
        }
        
    }

    public SinglePrizeData GetPrizeDataById(UInt64 prizeId)
    {
        // Returns null when no entry has the ID.
        return prizeList.Find(target => target.prizeId == prizeId);
    }

    /// <summary>
    /// The default is descending by creation time (newest first); isAsc true gives oldest first.
    /// </summary>
    public void Sort(bool isAsc = false)
    {
        if (isAsc)
        {
            prizeList.Sort(delegate(SinglePrizeData a,SinglePrizeData b)
            {
                return a.creationTime.CompareTo(b.creationTime);
            });
        }
        else
        {
            prizeList.Sort(delegate(SinglePrizeData a, SinglePrizeData b)
            {
                return b.creationTime.CompareTo(a.creationTime);
            });
        }
    }
}
