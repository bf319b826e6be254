/*
 * Props box config: box ID, 64-character name, nested ActiBodyAttrConf block and uint cost type.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PropsBoxConf
{
    public uint						boxID;                      //道具ID
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string					name;						// 名称

    public ActiBodyAttrConf         Conf;
    public uint costType;
};
