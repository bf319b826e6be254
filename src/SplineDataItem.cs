using UnityEngine;

/// <summary>
/// One node of a camera path: the position (or, for a rotation path, pitch and yaw in x and y)
/// and the rotation of the node.
/// </summary>
public class SplineDataItem
{
    public Vector3 position;
    public Quaternion quaternion;
}
