// Small replacement of NGUI 2.x's NGUIDebug, written from the game's calls; not NGUI's code. Its log goes to
// the console through Debug.Log.
using UnityEngine;

public class NGUIDebug : MonoBehaviour
{
    public static void Log(string text)
    {
        Debug.Log(text);
    }
}
