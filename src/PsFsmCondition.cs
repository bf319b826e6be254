/*
 * Holds named condition functions for FSM transitions in a lazily created singleton, whose Init
 * registers each function under its string name. AllConditionPass looks up every condition named
 * by a link and returns false at the first one that fails. Names with no registered function are
 * logged and skipped, so they do not block the link, and a link with no conditions always passes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PsFsmCondition
{
    Dictionary<string, FsmCondition> DicFsmCondition = new Dictionary<string, FsmCondition>();

    // 函数定义
    delegate bool FsmCondition(MLEvent ml2event, List<string> param);

    // 单例
    static PsFsmCondition instance = null;
    public static PsFsmCondition Instance()
    {
        if (instance == null)
        {
            instance = new PsFsmCondition();
            instance.Init();
        }
        return instance;
    }

    // 逻辑函数
    public void Init()
    {
        DicFsmCondition["TestFunc1"] = TestFunc1;
    }

    public bool AllConditionPass(FsmLinkState linkState, MLEvent mlevent)
    {
        foreach (KeyValuePair<string, List<string>> kvp in linkState.DicConditions)
        {
            string conditionName = kvp.Key;
            List<string> paramList = kvp.Value;
            if (DicFsmCondition.ContainsKey(conditionName) == false)
            {
                Debug.LogWarning("<FSM Error> ConditionName not fount!, name = " + conditionName);
                continue;
            }

            bool pass = DicFsmCondition[conditionName](mlevent, paramList);
            if (!pass)
            {
                return false;
            }
        }

        return true;
    }

    bool TestFunc1(MLEvent mlEvent, List<string> param)
    {
        return true;
    }
}
