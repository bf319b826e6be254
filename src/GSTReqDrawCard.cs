/*
 * Draw-card request: the message header followed by one uint draw type.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct GSTReqDrawCard
{
    public TMsgNote msgNote;                
    public uint  type;		//参考OPENCARD_TYPE_APFREE

}
