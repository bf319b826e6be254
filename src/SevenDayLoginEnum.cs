/*
 * NOT_OPEN is 0, DONE is 1 and OPEN is 2, so DONE sorts before OPEN.
 */
using UnityEngine;

public enum SevenDayLoginEnum
{
    NOT_OPEN = 0,
    DONE,
    OPEN
};
