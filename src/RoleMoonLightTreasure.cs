/*
 * Keeps per-type moonlight treasure purchase records in a shared map and keeps the main role's
 * gold and silver box counts in step with them. IncValue adds to a type's buyNum, raises the
 * matching box count, and fires OnEnableChanged then OnSuccess. DecValue makes sure a record
 * exists and lowers the box count by one. ExecSuccess with a reward list notifies OnEnableChanged
 * for each moonlight treasure entry before passing the whole list to OnSuccessMSG.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RoleMoonLightTreasureData
{
    public uint type;
    public uint buyNum;
}


public class RoleMoonLightTreasure
{
    public delegate void UITypeDelegate(uint type,uint status);
    public delegate void UINTDelegate(uint num);
    public delegate void ArrayDelegate(List<DBRewardRuleItemData> list);

    private static RoleMoonLightTreasure m_Instance;
    private RoleMoonLightTreasure()
    {
        if (m_Instance != null) return;
        m_Instance = this;
    }
    private RoleMoonLightTreasure _data = null;

    private Dictionary<uint, RoleMoonLightTreasureData> _dic = new Dictionary<uint,RoleMoonLightTreasureData>();
    
    public static RoleMoonLightTreasure Instance()
    {
        if (m_Instance == null) new RoleMoonLightTreasure();
        return m_Instance;
    }

    public void Clear()
    {
        _data = null;
        _dic = new Dictionary<uint, RoleMoonLightTreasureData>();
    }

    public RoleMoonLightTreasure.ArrayDelegate OnSuccessMSG;

    public void ExecSuccess(List<DBRewardRuleItemData> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].type == (int)RewardType.AT_MoonLightTreasure)
            {
                // For these entries the first parameter holds the treasure type; an entry with an
                // empty paramList throws here.
                uint type = (uint)list[i].paramList[0];
                if (this.OnEnableChanged != null) this.OnEnableChanged(type);
            }
        }

        if (OnSuccessMSG != null) OnSuccessMSG(list);
    }

    public RoleMoonLightTreasure.UINTDelegate OnSuccess;
    public void ExecSuccess(uint type)
    {
        if (OnSuccess != null) OnSuccess(type);
    }

    public RoleMoonLightTreasure.UITypeDelegate OnError;
    public void ExecError(uint type,uint status)
    {
        if (OnError != null) OnError(type,status);
    }

  

    public RoleMoonLightTreasure.UINTDelegate OnEnableChanged;




    public void SetData(RoleMoonLightTreasureData data)
    {
        // Both branches store the record by reference under its type, replacing any earlier one,
        // and then OnEnableChanged fires with the type.
        if (!_dic.ContainsKey(data.type))
        {
            _dic[data.type] = data;
        }
        else
        {
            _dic[data.type] = data;
        }
        if (this.OnEnableChanged != null) OnEnableChanged(data.type);
    }

    /// <summary>
    /// 更新影响盒子的数量
    /// </summary>
    private void _IncNum(uint type, uint amount)
    {
        if (type == (uint)MoonLightTreasureTypeEnum.Gold)
        {
            // The amount is added to the role's current count in long arithmetic and cast back to
            // uint, so 3 gold boxes plus 2 stores 5; types other than gold or silver change
            // nothing.
            uint boxCount = (uint)(GameApp.GetMainRole().GoldBox + (long)amount);
            GameApp.GetMainRole().UpdateGoldBox(boxCount);
        }
        else if (type == (uint)MoonLightTreasureTypeEnum.Silver)
        {
            uint boxCount = (uint)(GameApp.GetMainRole().SilverBox + (long)amount);
            GameApp.GetMainRole().UpdateSilverBox(boxCount);
        }
    }

    private void _DecNum(uint type)
    {
        if (type == (uint)MoonLightTreasureTypeEnum.Gold)
        {
            // The decrement stops at zero: 1 box becomes 0, and 0 stays 0 instead of wrapping.
            uint boxCount = (uint)(GameApp.GetMainRole().GoldBox >0 ? GameApp.GetMainRole().GoldBox -1 : 0);
            GameApp.GetMainRole().UpdateGoldBox(boxCount);
        }
        else if (type == (uint)MoonLightTreasureTypeEnum.Silver)
        {
            uint boxCount = (uint)(GameApp.GetMainRole().SilverBox > 0 ? GameApp.GetMainRole().SilverBox - 1 : 0);
            GameApp.GetMainRole().UpdateSilverBox(boxCount);
        }
    }
    public void DecValue(uint type)
    {
        RoleMoonLightTreasureData data = new RoleMoonLightTreasureData();
        // This makes sure a record exists for the type, creating one with buyNum 0, before the box
        // count drops; the buyNum of an existing record is left unchanged.
        if (_dic.ContainsKey(type))
        {
            data = _dic[type];
            _dic[type] = data;
        }
        else
        {
            data.type = type;
            data.buyNum = 0;
            _dic[type] = data;
        }
        Debug.Log("DecValue:"+type+","+data.buyNum); 
        _DecNum(type);
        if (this.OnEnableChanged != null) OnEnableChanged(type);
	}


    public void IncValue(uint type, uint num)
    {
        RoleMoonLightTreasureData data = new RoleMoonLightTreasureData();
        if (_dic.ContainsKey(type))
        {
            data = _dic[type];
            // An existing record is changed in place, so a reference taken earlier from TryGetData
            // sees the new buyNum; 2 bought plus num 3 gives 5.
            data.buyNum += num;
            _dic[type] = data;
        }
        else
        {
            data.type = type;
            data.buyNum = num;
            _dic[type] = data;
        }
        _IncNum(type,num);
        if (this.OnEnableChanged != null) OnEnableChanged(type);
        // OnEnableChanged fires before OnSuccess, and each receives the type.
        if (OnSuccess != null) OnSuccess(type);
    }


    public bool TryGetData(uint type, ref RoleMoonLightTreasureData data)
    {
        if (_dic.ContainsKey(type))
        {
            data = _dic[type];
            return true;
        }
        return false;
    }
}
