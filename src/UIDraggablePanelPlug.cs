using UnityEngine;

/// <summary>
/// Draggable panel of the world map. SingleDrag is cleared by the map editors (MapRecord,
/// pathWayRecord) while the pointer is over their fields, so typing does not drag the map.
/// </summary>
public class UIDraggablePanelPlug : UIDraggablePanel
{
    public static bool SingleDrag = true;
}
