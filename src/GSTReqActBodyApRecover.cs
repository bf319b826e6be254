/*
 * Carries just a uint user ID, four payload bytes after TMsgNote, with no padding.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 体力恢复奖励领取
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTReqActBodyApRecover
	{
		public TMsgNote msgNote; 
		public uint uUserId;
	}
