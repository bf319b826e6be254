// Small replacement of NGUI 2.x's UIDrawCall, written from the game's calls; not NGUI's code. Only its
// clipping modes are used (nothing is drawn).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}
