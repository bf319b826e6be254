/*
 * Two award ID/count pairs and a gold amount: six uints forming 24 payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckGetTowerRankReward
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public uint unFirstAwardID;
		public uint unFirstAwardNum;
		public uint unSecondAwardID;
		public uint unSecondAwardNum;
		public uint unAwardGold;
	}
