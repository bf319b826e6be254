/*
 * Carries one uint count directly after the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTNtyCumulativeConsume
	{
		public TMsgNote msgNote; 
		public uint count;
	}
