// Small replacement of NGUI 2.x's UIViewport, written from the game's calls; not NGUI's code. It keeps the
// camera and corners that bound its view (no viewport is rendered).
using UnityEngine;

public class UIViewport : MonoBehaviour
{
    [HideInInspector] public Camera sourceCamera;
    [HideInInspector] public Transform topLeft;
    [HideInInspector] public Transform bottomRight;
}
