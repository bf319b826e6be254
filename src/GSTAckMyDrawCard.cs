/*
 * Four uints, namely myType, remainTimes, cdTime and AwardCount, forming 16 payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckMyDrawCard
	{
		public TMsgNote msgNote; 
		public uint myType;
		public uint remainTimes;
		public uint cdTime;
		public uint AwardCount;
	}
