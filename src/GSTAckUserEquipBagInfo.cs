/*
 * Holds one uint equipment count after the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckUserEquipBagInfo
	{
		public TMsgNote msgNote; 
		public uint m_equipCount;
	}
