/// <summary>
/// How a SplineInterpolator plays its path: ONCE runs from the first node to the last and stops.
/// </summary>
public enum eWrapMode
{
    ONCE
}
