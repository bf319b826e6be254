/*
 * Plain data tree for a state machine: each state lists destinations, and each destination has a
 * triggering event ID and conditions made of a name and string parameters.
 */
using System.Collections.Generic;

public class PsFsmStateMap
{
    public List<State> LstStates = new List<State>();

    public class Condition
    {
        public string Name = string.Empty;
        public List<string> LstParams = new List<string>();
    }

    public class Dest
    {
        public int EventID;     // 跳转触发的事件ID

        public string Name = string.Empty;
        public List<Condition> LstConditions = new List<Condition>();
    }

    public class State
    {
        public string Name = string.Empty;
        public List<Dest> LstDests = new List<Dest>();
    }
}
