/*
 * Six stages numbered 0 to 5, from eFlyingIn through eOver.
 */
using UnityEngine;

public enum StoryStage
{
    eFlyingIn = 0,  //卡飞进屏幕
    eDisplaying,
    eDisplayed,
    eFlyingOut, //卡飞离屏幕
    eCallback,
    eOver,
};
