/// <summary>
/// Request carrying the finished newhand guide ID as a 16-bit value after the header.
/// </summary>
public struct GSTReqSaveNewhandGuideID
{
    public TMsgNote msgNote;
    public short FinishedGuideID;
}
