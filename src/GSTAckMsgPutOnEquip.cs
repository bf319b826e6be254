/*
 * Header-only struct with nothing after the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckMsgPutOnEquip
	{
		public TMsgNote msgNote; 
	}
