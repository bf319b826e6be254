/*
 * Sends a version string in a fixed 64-slot buffer, truncated to 63 characters when marshaled.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GSReqVersionNum
    {
        public TMsgNote msgNote;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string strVersionNum;
    }
