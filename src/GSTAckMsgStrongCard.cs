/*
 * Carries a user ID, card UUID, experience and level, then a signed int gold value.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckMsgStrongCard
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public ulong unCardUUID;
		public uint unCardCurrentExp;
		public uint unCardLevel;
		public int nGold;
	}
