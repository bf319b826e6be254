/*
 * Marker component: DragDropItem.Drop reparents dropped items under objects carrying it.
 */
using UnityEngine;
[AddComponentMenu("NGUI/Examples/Drag and Drop Container")]
public class DragDropContainer : MonoBehaviour { }
