// Small replacement of NGUI 2.x's UIButtonScale, written from the game's calls; not NGUI's code. The game only
// switches it on and off (no visual feedback is drawn).
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
