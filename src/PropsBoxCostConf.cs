/*
 * Props box cost row pairing a use count with its uint cost.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct PropsBoxCostConf
{
    public uint num;						// 次数
    public uint cost;					// 花费
};
