// Small replacement of NGUI 2.x's NGUITools (static helpers), written from the game's calls; not NGUI's code.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Active in the hierarchy (and not destroyed).</summary>
    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// Switches the object on or off. Switching on an object whose children are all off switches
    /// those children on as well, down the tree.
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        for (int i = 0; i < t.childCount; ++i)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; ++i)
            Activate(t.GetChild(i));
    }

    /// <summary>An empty child of parent (a root object when parent is null).</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>A copy of prefab (with its active state) under parent, at the parent's origin.</summary>
    public static GameObject AddChild(this GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null) Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>Takes a GameObject out of its parent at once, then destroys it at the end of the frame.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null) Object.DestroyImmediate(obj);
    }

    /// <summary>
    /// The nearest T on go or above it. When there is none and the objects are placeholders (missing
    /// art), the parent is asked for one, as such a component sits on the container of go.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = Existing<T>(t.gameObject);
            if (comp != null) return comp;
        }
        Transform parent = go.transform.parent;
        return parent != null ? parent.GetComponent<T>() : null;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i)
            SetLayer(t.GetChild(i).gameObject, layer);
    }

    /// <summary>The T already on go, if any (never made up for a placeholder object).</summary>
    internal static T Existing<T>(GameObject go) where T : Component
    {
        T[] comps = go.GetComponents<T>();
        return comps.Length > 0 ? comps[0] : null;
    }

    /// <summary>Nothing is drawn, so there is no widget cache to refresh.</summary>
    public static void MarkParentAsChanged(GameObject go) { }

    /// <summary>The object's BoxCollider (added when missing), sized to its widgets.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        Vector3 size = Vector3.zero;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
        {
            Vector2 s = w.relativeSize;
            Vector3 scale = w.transform.localScale;
            size.x = Mathf.Max(size.x, s.x * scale.x);
            size.y = Mathf.Max(size.y, s.y * scale.y);
        }
        box.center = Vector3.zero;
        box.size = size;
        return box;
    }
}
