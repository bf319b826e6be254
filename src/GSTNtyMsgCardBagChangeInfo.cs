/*
 * Defines a struct with a card total and a companion struct of 1024 inline ulong card values.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTNtyMsgCardBagChangeInfo
	{
		public TMsgNote msgNote; 
		public uint unUserID;
		public uint unTotalEatedCardNum;
	}

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GSTNtyMsgCardBagChangeInfo_Array
    {
        /// <summary>
        /// Marshals a fixed 8192 bytes: 1024 ulongs of 8 bytes each.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public ulong[] unEatedCard;    
    };
