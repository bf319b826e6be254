/*
 * Friend operation result entry: signed error code then user ID, 8 bytes.
 */
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct OperMultiFriendContent
{	
    public  int     ErrorCode;
    public uint     UserID;
};
