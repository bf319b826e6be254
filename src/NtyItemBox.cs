/*
 * Item box notification: message header and a uint row count field.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NtyItemBox
{
    public TMsgNote msgNote;
    public uint rowCount;
};
