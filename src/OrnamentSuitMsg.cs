/*
 * Ornament suit config: an ID, six ornament IDs and six open levels numbered 1 to 6, thirteen
 * uints making 52 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct OrnamentSuitMsg
{
    public uint ID;
    public uint OrnID1;
    public uint OrnID2;
    public uint OrnID3;
    public uint OrnID4;
    public uint OrnID5;
    public uint OrnID6;
    public uint OpenLevel1;//开启卡牌等级
    public uint OpenLevel2;
    public uint OpenLevel3;
    public uint OpenLevel4;
    public uint OpenLevel5;
    public uint OpenLevel6;
};
