/*
 * Limited package body config: ID, 60-character name, original and discount cost, nested body
 * attributes, limit count, reset time and size byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct LimitPackageBodyConf
{
    public uint id;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 60)]
    public string Name;

    public uint originalCost;
    public uint discountCost;

    public ActiLimitBodyAttrConf bodyConf;
    public uint limitNum;
    public uint resetTime;

    public byte size;
};
