/*
 * Packed struct holding a card UUID, a scroll count and three type/count pairs; Pack=1 puts the
 * ulong at payload offset 5 rather than the aligned offset 8.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckCardRestore
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public byte uReliveType;
		public ulong unCardUUID;
		public uint unSkillScrollNum;
		public uint unFirstCardType;
		public uint unFirstCardNum;
		public uint unSecondCardType;
		public uint unSecondCardNum;
		public uint unThirdCardType;
		public uint unThirdCardNum;
	}
