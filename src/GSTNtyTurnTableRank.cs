/*
 * Carries actID and mRankNum as two uints, eight payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTNtyTurnTableRank
	{
		public TMsgNote msgNote; 
		public uint actID;
		public uint mRankNum;
	}
