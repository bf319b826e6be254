/*
 * Request with no payload; its marshaled size is just its TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 请求试炼信息
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSReqShilianinfoList
	{
		public TMsgNote msgNote;
	}
