/*
 * Nine four-byte fields give 36 payload bytes; nGold is the only signed field and the rest are
 * unsigned.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTNtyTowerReward
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public int nGold;
		public uint nExp;
		public uint unScroll;
		public uint unEquipChip;
		public uint unEquip;
		public uint unEquipNum;
		public uint unCrystal;
		public uint unCrystalNum;
	}
