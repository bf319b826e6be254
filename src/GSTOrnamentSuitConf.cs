/*
 * Same layout as GSTOrnamentConf: TMsgNote followed by one uint size.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTOrnamentSuitConf
	{
		public TMsgNote msgNote; 
		public uint size;
	}
