// Small replacement of NGUI 2.x's UIRoot, written from the game's calls; not NGUI's code. It keeps the
// height the UI is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}
