/// <summary>
/// Where a path takes its rotation from: NODE uses the rotation stored on each node.
/// </summary>
public enum eOrientationMode
{
    NODE
}
