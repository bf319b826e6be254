/*
 * Internal struct of three uints, namely actiType, actID and count, twelve payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTNtySpecPackOpenCardRank
	{
		public TMsgNote msgNote; 
		public uint actiType;
		public uint actID;
		public uint count;
	}
