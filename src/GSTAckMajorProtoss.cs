/*
 * Internal struct holding a user ID and one uint unProtoss value.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckMajorProtoss
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public uint unProtoss;
	}
