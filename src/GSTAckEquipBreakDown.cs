/*
 * Internal struct: an equipment UUID as a ulong, then two uint counts, 16 payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckEquipBreakDown
	{
		public TMsgNote msgNote; 
		public ulong m_equipUUID;
		public uint m_equipChips;
		public uint m_equipJingHua;
	}
