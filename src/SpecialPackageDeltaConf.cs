/*
 * Embeds a TMsgNote and an ActiBodyAttrConf by value between its scalar fields, packed tightly.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct SpecialPackageDeltaConf
{
    public TMsgNote msgNote;
    public int actID;
    public ActiBodyAttrConf Conf;
    public uint costType;
    public uint Count;
}
