/*
 * Internal struct: a flag byte, then a uint count at payload offset 1.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckFirstChargeConf
	{
		public TMsgNote msgNote; 
		public byte firstChargeFlag;
		public uint count;
	}
