/*
 * Abstract base for UI panels that must implement Refresh, with one request timeout shared by all
 * panels.
 */
using UnityEngine;

public abstract class BaseUIPanel : MonoBehaviour {

    public static float mRequestTimeOut = 12.5f;

    public abstract void Refresh();
}
