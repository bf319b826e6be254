// Small replacement of NGUI 2.x's UIPopupList, written from the game's calls; not NGUI's code. The game
// only holds a reference to one.
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
}
