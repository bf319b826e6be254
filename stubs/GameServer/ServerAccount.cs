// Plain stand-in for the game's servers: one account of the stand-in's data file (profile.xml).
// Accounts live in memory while the stand-in runs; the file is never written.
public class ServerAccount
{
    public string Account;
    public string Password;
    public uint UserId;
    public string Name;
    public bool HasCharacter;
    /// <summary>The tutorial step the login names (-1: none).</summary>
    public string GuideStep = "-1";
}
