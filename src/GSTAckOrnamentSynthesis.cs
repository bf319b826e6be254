/*
 * Holds one uint TAwardNum after the TMsgNote field, packed unpadded.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 返回宝物合成
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckOrnamentSynthesis
	{
		public TMsgNote msgNote; 
		public uint TAwardNum;
	}
