using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 试炼扫荡
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSReqShilianMopup
	{
		/// <summary>
		/// Header first, then the trial ID to sweep.
		/// </summary>
		public TMsgNote msgNote;
		/// <summary>
		///试炼ID
		/// </summary>
		public uint nShilianID;
	}
