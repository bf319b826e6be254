/*
 * Six consecutive uints follow TMsgNote, giving a 24-byte payload with no padding under Pack=1.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckClimbTower
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public uint unMsgType;
		public uint unID;
		public uint unResult;
		public uint unRelive;
		public uint unBestRecord;
	}
