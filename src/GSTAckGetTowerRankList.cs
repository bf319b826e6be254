/*
 * User ID, a one-byte uMsgType, then a uint total at payload offset 5.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckGetTowerRankList
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public byte uMsgType;
		public uint unTotalNum;
	}
