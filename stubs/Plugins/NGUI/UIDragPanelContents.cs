// Small replacement of NGUI 2.x's UIDragPanelContents, written from the game's calls; not NGUI's code. The
// game only looks it up and switches it on and off (no dragging is simulated).
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
}
