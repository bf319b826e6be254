using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 客户端注册ID
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSReqRegistPushID
	{
		/// <summary>
		/// Header first, then a fixed 80-byte string slot, then channelID at a fixed offset.
		/// </summary>
		public TMsgNote msgNote; 
		/// <summary>
		///推送ID
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string pushID;
		/// <summary>
		///渠道ID
		/// </summary>
		public int channelID;
	}
