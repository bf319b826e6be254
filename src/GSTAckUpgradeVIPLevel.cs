/*
 * A signed short level, then two uints; Pack=1 keeps the uints at payload offsets 2 and 6.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckUpgradeVIPLevel
	{
		public TMsgNote msgNote; 
		public short NewVIPLevel;
		public uint RemainPaidDiamond;
		public uint NeedDiamondForNextVIPLevel;
	}
