/*
 * Internal struct: a uint user ID followed by a ushort total, six payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckMajorMissionSate
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public ushort unTotalNum;
	}
