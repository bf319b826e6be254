/*
 * Put-on-equip request carrying a one-byte team selection after the header.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqPutOnEquip
{
    public TMsgNote msgNote; //消息头
    public byte NowChoseTeam;
}
