/*
 * Top, Bottom, Left and Right are 0 to 3, so Nums equals 4, the number of sides.
 */
using UnityEngine;

public enum SceneCutIndex
{
    Top = 0,
    Bottom,
    Left,
    Right,
    Nums,
}
