/*
 * Payload is a uint user ID and a byte uActNum, five bytes after TMsgNote.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckActBodyGateAward
	{
		public TMsgNote msgNote; 
		public uint uUserId;
		public byte uActNum;
	}
