/*
 * A TMsgNote header, then a user ID and an achievement count, packed tightly.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct TAckAllAchievements
{
    public TMsgNote msgNote;
    public uint uUserId;
    public uint uAchievementNum;
}
