/*
 * Internal header-only struct; nothing follows the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckTotalAmountConf
	{
		public TMsgNote msgNote; 
	}
