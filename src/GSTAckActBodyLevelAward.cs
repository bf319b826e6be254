/*
 * Internal struct; under Pack=1 the user ID sits at payload offset 0 and uActNum at offset 4.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 升级奖励领取反馈
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTAckActBodyLevelAward
	{
		public TMsgNote msgNote; 
		public uint uUserId;
		public byte uActNum;
	}
