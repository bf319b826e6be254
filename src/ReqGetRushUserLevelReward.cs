/*
 * Rush user level reward request carrying the uint reward row ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct ReqGetRushUserLevelReward
{
    public TMsgNote msgNote;
    public uint rowID;//1充1领

}
