/*
 * Identical field layout to GSReqViewGuildBossWeekDropListMsg: TMsgNote followed by one uint guild
 * ID.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 查看公会掉落队列
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GSReqViewGuildDropListMsg
    {
        public TMsgNote msgNote;
        /// <summary>
        ///公会ID
        /// </summary>
        public uint m_guildID;
    }
