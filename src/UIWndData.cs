/*
 * Carries one window's name, prefab path and flags into BaseWnd.Init.
 */
using UnityEngine;

public class UIWndData
{
    public string WndName;
    public string PrefabPath;
    public bool Modal;
    public bool ForceCenter;
    public bool NeedAudio = true;
    public bool NeedBack = true;
}
