/*
 * Defines a struct with a card total and a companion struct that holds a fixed 1024-entry
 * TCardInfo array.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckMsgCardBagInfo
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public uint unTotalCardNum;
	}

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GSTAckMsgCardBagInfo_Array
    {
        /// <summary>
        /// Always marshals exactly 1024 entries inline, whatever value unTotalCardNum holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public TCardInfo[] BagCardInfo;    
    };
