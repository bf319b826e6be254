/*
 * Holds one shared integer state value that starts at zero.
 */
using UnityEngine;

public class ChouJiangText
{
    public static int NiuDanState = 0;
}
