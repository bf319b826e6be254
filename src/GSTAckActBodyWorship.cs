/*
 * Embeds a CActWorship value inline after the user ID, so that struct's layout becomes part of
 * this one.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckActBodyWorship
	{
		public TMsgNote msgNote; 
		public uint uUserId;
		public CActWorship worshipData;
	}
