/// <summary>
/// What a dreamland explore step met (AckDreamlandExploreMsg.eventID); 1 is the boss group, the
/// PVE event of DreamLandEventData.
/// </summary>
public enum ackDreamlandExploreType_eDreamlandExploreType
{
    kDreamlandExploreTypeBossGroup = 1,
    kDreamlandExploreTypeBlank = 2,
    kDreamlandExploreTypeBox = 3,
}
