/*
 * Holds one signed int rowCount after the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckGoodsExchangeConf
	{
		public TMsgNote msgNote; 
		public int rowCount;
	}
