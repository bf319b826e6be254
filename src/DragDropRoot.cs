using UnityEngine;

/// <summary>
/// Initial setup of the drag and drop system -- creates appropriate anchors on the specified container.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Root")]
public class DragDropRoot : MonoBehaviour
{
    static public Transform root;

    /// <summary>
    /// The last DragDropRoot to wake becomes the shared parent for items being dragged.
    /// </summary>
    void Awake() { root = transform; }
}
