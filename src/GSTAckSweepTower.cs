/*
 * Sweep result: user ID, signed gold, experience, scroll and chip counts, then three equipment and
 * four crystal type/count pairs, 76 payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckSweepTower
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public int nGold;
		public uint nExp;
		public uint unScroll;
		public uint unEquipChip;
		public uint unEquipFirstType;
		public uint unEquipFirstTypeNum;
		public uint unEquipSecondType;
		public uint unEquipSecondTypeNum;
		public uint unEquipThirdType;
		public uint unEquipThirdTypeNum;
		/// <summary>
		/// The crystal pairs run First through Four, one pair more than the equipment pairs.
		/// </summary>
		public uint unCrystalFirstType;
		public uint unCrystalFirstTypeNum;
		public uint unCrystalSecondType;
		public uint unCrystalSecondTypeNum;
		public uint unCrystalThirdType;
		public uint unCrystalThirdTypeNum;
		public uint unCrystalFourType;
		public uint unCrystalFourTypeNum;
	}
