// Small replacement of NGUI 2.x's UIAnchor, written from the game's calls; not NGUI's code. It keeps its
// camera (the screen is not drawn, so nothing is moved to a screen side).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    [HideInInspector] public Camera uiCamera;
}
