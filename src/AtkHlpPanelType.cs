/*
 * Lists two panel kinds, eBoxHelper (0) and eMonAttacker (1), numbered by declaration order.
 */
using UnityEngine;
public enum AtkHlpPanelType
{
    eBoxHelper,
    eMonAttacker
}
