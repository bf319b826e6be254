/*
 * Equip-card request: message header followed by the uint card ID.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqEquipCard
{
    public TMsgNote msgNote;
    public uint cardId;
}
