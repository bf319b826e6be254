/*
 * Scene is 0, character 1 and UI 2; the zero default is Scene.
 */
using UnityEngine;

public enum ShowLayer
{
    Scene = 0,
    character = 1,
    UI = 2
};
