/*
 * Sends a phone string in a fixed 32-slot buffer; at most 31 characters survive marshaling.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSReqUserPhone
	{
		public TMsgNote msgNote;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string mPhoneNum;
	}
