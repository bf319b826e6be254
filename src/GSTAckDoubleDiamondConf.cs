/*
 * Five leading bytes, then three uints; under Pack=1 day starts at payload offset 5 and the
 * payload totals 17 bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckDoubleDiamondConf
	{
		public TMsgNote msgNote; 
		public byte vip;
		public byte weekvip;
		public byte monthvip;
		public byte playerlevel;
		public byte show;
		public uint day;
		public uint diamond;
		public uint buyID;
	}
