/// <summary>
/// Ids of the update size texts in UILocal_Loading; each holds {0} for the number.
/// </summary>
public enum DataStrInfoType
{
    UpdateFilesCount = 5,
    UpdateFileSizeB = 6,
    UpdateFileSizeK = 7,
    UpdataFileSizeM = 8,
}
