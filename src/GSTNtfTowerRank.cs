/*
 * Carries two uints, unRank then unReward, eight payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTNtfTowerRank
	{
		public TMsgNote msgNote; 
		public uint unRank;
		public uint unReward;
	}
