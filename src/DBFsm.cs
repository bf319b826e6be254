/// <summary>
/// The state machine table. FirstInit creates it and calls Init; nothing in the game reads from it
/// and no table file is named for it, so Init has nothing to load.
/// </summary>
public class DBFsm
{
    public void Init()
    {
    }
}
