/*
 * Internal struct carrying only a uint user ID, four payload bytes after TMsgNote.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 升级奖励领取
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	internal struct GSTReqActBodyLevelAward
	{
		public TMsgNote msgNote; 
		public uint uUserId;
	}
