/*
 * Layout is TMsgNote, a uint user ID, then a single byte Count: five payload bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 体力恢复奖励领取反馈
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckActBodyApRecover
	{
		public TMsgNote msgNote; 
		public uint uUserId;
		public byte Count;
	}
