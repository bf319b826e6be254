/// <summary>
/// Ids of the version update messages in UILocal_Loading.
/// </summary>
public enum TipeMsg
{
    UpdateResourceFailt = 9,
    UpdatePackageFail = 11,
}
