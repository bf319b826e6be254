/*
 * Carries only the leading TMsgNote field, so its marshaled size equals that field's size.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    /// <summary>
    /// 累计充值
    /// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSReqRepeatedlyRecharge
	{
		public TMsgNote msgNote; 
	}
