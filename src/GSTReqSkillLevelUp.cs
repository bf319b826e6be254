/*
 * Skill level-up request: user ID, skill ID, then the card's 64-bit UUID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSTReqSkillLevelUp
{
    public TMsgNote msgNote;
    public uint unUserID;
    public uint unSkillID; 
    public ulong unCardUUID;  
}
