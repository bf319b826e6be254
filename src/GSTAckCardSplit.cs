/*
 * Packed card-split struct whose fields total 26 payload bytes; for example, uScrollNum starts at
 * offset 13, directly after the byte nScrollType.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckCardSplit
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public ulong unCardUUID;
		public byte nScrollType;
		public ushort uScrollNum;
		public ushort nChipsNum;
		public uint unRewardCardID;
		public byte nRewardCardNo;
        public uint unCardSoul;
	}
