/*
 * Carries only the TMsgNote header, with no fields of its own.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckMsgAccountChangePwd
{
    public TMsgNote msgNote;
}
