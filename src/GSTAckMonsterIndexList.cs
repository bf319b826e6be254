/*
 * Carries a user ID and a uint total, eight payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckMonsterIndexList
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public uint unTotalNum;
	}
