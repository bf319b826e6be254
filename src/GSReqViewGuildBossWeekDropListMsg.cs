/*
 * Requests data for one guild by ID; with Pack=1 the uint follows TMsgNote with no padding bytes.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 查看公会BOSS当周掉落记录
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSReqViewGuildBossWeekDropListMsg
	{
		public TMsgNote msgNote; 
        /// <summary>
        ///公会ID
        /// </summary>
		public uint m_guildID;
	}
