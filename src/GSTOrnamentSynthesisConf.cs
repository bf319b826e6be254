/*
 * Like GSTAckCardSynthesisConfig without LianHuaSwitch: a uint count, then a 500-slot introText.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTOrnamentSynthesisConf
	{
		public TMsgNote msgNote;
		public uint cnt; 
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 500)]
		public string introText;
	}
