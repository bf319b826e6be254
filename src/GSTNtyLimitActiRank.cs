/*
 * Internal struct: a signed int actID followed by a uint count.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTNtyLimitActiRank
	{
		public TMsgNote msgNote; 
		public int actID;
		public uint count;
	}
