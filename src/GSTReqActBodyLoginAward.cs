/*
 * Internal struct with a single uint user ID as its payload.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTReqActBodyLoginAward
	{
		public TMsgNote msgNote; 
		public uint uUserId;
	}
