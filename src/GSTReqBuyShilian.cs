/*
 * Holds one uint nShilianID after the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTReqBuyShilian
	{
		public TMsgNote msgNote; 
		public uint nShilianID;
	}
