using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 查看掉落奖励队列
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSReqViewGuildDropQueueMsg
	{
		/// <summary>
		/// Header first, then the guild ID and the item ID, in that order.
		/// </summary>
		public TMsgNote msgNote; 
        /// <summary>
        ///公会ID
        /// </summary>
		public uint m_guildID;
        /// <summary>
        ///装备ID
        /// </summary>
        public uint m_itemID;
	}
