/*
 * Pairs a ulong equipment UUID with its uint level, 12 payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckEquipLevelUp
	{
		public TMsgNote msgNote; 
		public ulong m_equipUUID;
		public uint m_equipLevel;
	}
