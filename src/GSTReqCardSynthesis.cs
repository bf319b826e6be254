/*
 * Carries one uint LianHuaType after the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTReqCardSynthesis
	{
		public TMsgNote msgNote; 
		public uint LianHuaType;
	};
