/*
 * Embeds TMsgNote and ActiBodyAttrConf by value, so its packed size depends on both of those
 * types.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct SpecialPackageSingleConf
{
    public TMsgNote msgNote;
    public int actID;
    public uint buycost;
    public uint earncion;
    public ActiBodyAttrConf Conf;
    public uint count;
}
