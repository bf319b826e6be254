/*
 * Internal packed struct mixing byte, ulong, uint and ushort fields; unMajorCardUUID lands at
 * payload offset 5 and the payload totals 32 bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckMajorBreak
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public byte unEvolution;
		public ulong unMajorCardUUID;
		public uint unGold;
		public uint unDiamond;
		public uint unSkillChip;
		public uint unCardChip;
		public ushort unCardChipNum;
		public byte uReverseBreakNum;
	}
