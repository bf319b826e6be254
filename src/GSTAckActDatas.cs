/*
 * Embeds two nested structs by value after the user ID, so their sizes determine the total size.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckActDatas
	{
		public TMsgNote msgNote; 
		public uint uUserId;
		public TDiamondRandData m_oDiamondRandData;
		public TWorshipData m_oWorshipData;
	}
