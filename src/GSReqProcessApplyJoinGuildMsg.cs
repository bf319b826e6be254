using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 申请人审批
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSReqProcessApplyJoinGuildMsg
	{
		/// <summary>
		/// The header comes first, so every field after it is read at an offset fixed by the header
		/// size.
		/// </summary>
		public TMsgNote msgNote; 
		/// <summary>
		///申请人ID
		/// </summary>
		public uint m_applyUserID;
		/// <summary>
		///接受or拒绝
		/// </summary>
		public byte m_type;
        /// <summary>
        ///公会ID
        /// </summary>
        public uint m_guildID;
	}
