/*
 * Null is 2, after FadeIn 0 and FadeOut 1, so the zero default is FadeIn, not Null.
 */
using UnityEngine;

public enum SceneFadeOp
{
    FadeIn = 0,
    FadeOut,
    Null,
};
