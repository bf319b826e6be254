/*
 * Three uints: user ID, relive count and bought relive count.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckRelive
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public uint unReliveCount;
		public uint unBuyReliveCount;
	}
