/*
 * Internal struct; the ulong card UUID sits at payload offset 8 and uSkillLevel at 20, with no
 * padding.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckSkillLevelUp
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public uint unSkillID;
		public ulong unCardUUID;
		public uint unScrollCount;
		public byte uSkillLevel;
		public uint unNowGold;
	}
