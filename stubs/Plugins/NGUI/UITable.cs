// Small replacement of NGUI 2.x's UITable, written from the game's calls; not NGUI's code. Reposition
// stacks the active children, columns to a row (0: one row), each child as large as its widgets.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places active children left to right, wrapping every columns children, each advanced by its
/// largest scaled widget size; unlike NGUI's UITable, columns are not aligned across rows.
/// </summary>
public class UITable : MonoBehaviour
{
    public int columns = 0;
    public Vector2 padding = Vector2.zero;
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;

    void Start()
    {
        Reposition();
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || NGUITools.GetActive(t.gameObject)) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        float x = 0f, y = 0f, rowHeight = 0f;
        int column = 0;
        foreach (Transform t in list)
        {
            Vector2 size = Vector2.zero;
            foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
            {
                Vector2 s = w.relativeSize;
                Vector3 scale = w.transform.localScale;
                size.x = Mathf.Max(size.x, s.x * scale.x);
                size.y = Mathf.Max(size.y, s.y * scale.y);
            }
            t.localPosition = new Vector3(x + padding.x, -y - padding.y, t.localPosition.z);
            x += size.x + padding.x * 2f;
            rowHeight = Mathf.Max(rowHeight, size.y + padding.y * 2f);
            if (columns > 0 && ++column >= columns)
            {
                column = 0;
                x = 0f;
                y += rowHeight;
                rowHeight = 0f;
            }
        }
    }
}
