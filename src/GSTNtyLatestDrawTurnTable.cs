/*
 * Carries actID and mMsgNum, two uints totalling eight payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTNtyLatestDrawTurnTable
	{
		public TMsgNote msgNote; 
		public uint actID;
		public uint mMsgNum;
	}
