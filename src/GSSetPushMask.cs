/*
 * Sends a 32-bit pushMask value immediately after the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSSetPushMask
	{
		public TMsgNote msgNote; 
		public uint pushMask;
	}
