/*
 * Carries a user ID and a config version, in the same layout as GSTReqActConfigs.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckActConfigs
	{
		public TMsgNote msgNote; 
		public uint uUserId;
		public uint uConfigVersion;
	}
