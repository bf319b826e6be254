/*
 * Config struct ending in a fixed 500-slot introText; at most 499 characters of it survive
 * marshaling.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckCardSynthesisConfig
	{
		public TMsgNote msgNote;
		public uint LianHuaSwitch;
		public uint cnt; 
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 500)]
		public string introText;
	}
