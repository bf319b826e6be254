/*
 * Carries two signed ints, rowID then type, after the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckDoGoodsExchange
	{
		public TMsgNote msgNote; 
		public int rowID;
		public int type;
	}
