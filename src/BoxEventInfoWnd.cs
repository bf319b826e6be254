/*
 * Declares BoxMonInfoTab with three tabs numbered 0 to 2 and BoxMonInfoWndFrom with ePushMap (0)
 * and eExplore (1).
 */
using UnityEngine;
public enum BoxMonInfoTab
{
    eBox,
    eMonster,
    eFeat
}
public enum BoxMonInfoWndFrom
{
    ePushMap,
    eExplore
}
