/*
 * The packed size depends on the underlying type of enGameFightType, which is marshaled inline.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgFightReport
{
    public TMsgNote msgNote;
    public enGameFightType type;
    public uint uUserId;
    public uint check_point_id;
}
