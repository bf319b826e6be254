/*
 * Internal struct: user ID, then the card UUID, with the ulong at unaligned payload offset 4.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckDelMajorCard
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public ulong unCardUUID;
	}
