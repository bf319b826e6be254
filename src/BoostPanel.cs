/*
 * Declares AutoAnchorType with Closest (0) and Top (1), plus AwardType whose only member
 * FirstChargeConf is 0.
 */
using UnityEngine;
public enum AutoAnchorType
{
    Closest,
    Top
}
public enum AwardType
{
    FirstChargeConf
}
