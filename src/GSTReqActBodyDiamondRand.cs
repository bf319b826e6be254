/*
 * Carries just a uint user ID, four payload bytes after TMsgNote, with no padding.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 钻石期望奖励领取
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTReqActBodyDiamondRand
	{
		public TMsgNote msgNote; 
		public uint uUserId;
	}
