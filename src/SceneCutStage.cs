/*
 * Numbered from eNull = 0, then eFadeIn 1, eStay 2 and eFadeOut 3.
 */
using UnityEngine;

public enum SceneCutStage
{
    eNull = 0,
    eFadeIn,
    eStay,
    eFadeOut,
};
