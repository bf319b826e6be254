/*
 * Sends one fixed-width name after the TMsgNote field; the marshaler cuts m_name to 24 characters
 * plus a terminator to fit its 25-slot buffer.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 搜索公会
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GSReqSearchGuildMsg
    {
        public TMsgNote msgNote;
        /// <summary>
        ///公会英文名
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
        public string m_name;
    }
