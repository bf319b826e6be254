/*
 * User ID, a relive type byte, then the ulong card value at payload offset 5.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTReqCardRestore
	{
		public TMsgNote msgNote; 
		public uint unUserId;
		public byte uReliveType;
		public ulong uCard;
	}
