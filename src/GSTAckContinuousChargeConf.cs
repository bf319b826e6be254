/*
 * Internal config struct of six uints, 24 payload bytes, laid out in declaration order by
 * sequential layout.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckContinuousChargeConf
	{
		public TMsgNote msgNote; 
		public uint buy;
		public uint day;
		public uint vip;
		public uint weekvip;
		public uint monthvip;
		public uint playerlevel;
	}
