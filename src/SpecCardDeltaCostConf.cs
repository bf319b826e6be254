/*
 * Cost and point values, followed by two fixed 256-byte ANSI text fields.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
public struct SpecCardDeltaCostConf
{
	public uint costNum;
	public uint earnPoint;
	/// <summary>
	/// Each text field keeps at most 255 characters plus a null when marshaled.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	public string text;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	public string nexttext;
}
