/*
 * Chapter ID and buy flag are single bytes, so each ranges from 0 to 255.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct TAckBuyBattleLessionCard
{
    public TMsgNote msgNote;
    public uint unUserID;
    public byte uChapterID;
    public byte uISBuy;
}
