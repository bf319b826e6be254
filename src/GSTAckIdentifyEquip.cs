/*
 * Pairs a ulong equipment UUID with a uint chip count.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckIdentifyEquip
	{
		public TMsgNote msgNote; 
		public ulong m_equipUUID;
		public uint m_equipChipsCount;
	}
