/// <summary>
/// HTTP address platforms: Formal is 1, Test is 2; no member has value 0.
/// </summary>
public enum HttpAddressPlatFormEnum
{
    Formal = 1,
    Test =  2,
}
