/*
 * Holds one uint nShilianID, the same layout as GSTReqBuyShilian.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckBuyShilian
	{
		public TMsgNote msgNote; 
		public uint nShilianID;
	}
