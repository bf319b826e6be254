/*
 * Holds a single uint seqID after the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckTurnTableAward
	{
		public TMsgNote msgNote; 
		public uint seqID;
	}
