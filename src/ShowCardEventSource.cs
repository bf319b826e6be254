/*
 * Two sources, eMonster 0 and eBox 1, so the zero default is eMonster.
 */
using UnityEngine;

public enum ShowCardEventSource
{
    //怪物/箱子
    eMonster = 0,
    eBox = 1
};
