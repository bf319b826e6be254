/*
 * Mixes uints, a byte and two fixed-width strings; with the default one-byte ANSI characters,
 * unAreaNO sits at payload offset 69 because unDitchUserID fills 64 slots.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTNtyServerRecordChannelInfo
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public byte unDitchID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string unDitchUserID;
		public uint unAreaNO;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string deviceInfo;
	}
