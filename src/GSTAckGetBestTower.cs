/*
 * Five uints follow TMsgNote, forming a 20-byte payload; their declared order is their byte order
 * when marshaled.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckGetBestTower
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public uint unTowerBestRecord;
		public uint unReliveCount;
		public uint unCurrentTower;
		public uint unBuyReliveCount;
	}
