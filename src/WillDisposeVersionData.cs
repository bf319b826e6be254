/// <summary>
/// A file of the local list compared with the server's: what the update must do with it.
/// </summary>
public class WillDisposeVersionData
{
    public enum DisposeState
    {
        DELLECT,
        UPDATE,
        NEWADD,
        TOTAL,
    }

    public DisposeState State;
    public VersionManagerData VersionData;
}
