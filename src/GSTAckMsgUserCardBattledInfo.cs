/*
 * Defines a struct holding one captain location byte and a companion struct of inline card UUIDs.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

	[StructLayout(LayoutKind.Sequential, Pack=1)] 
	public struct GSTAckMsgUserCardBattledInfo
	{
		public TMsgNote msgNote; 
		public byte nCaptainLocation;
	}

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GSTAckMsgUserCardBattledInfo_Array
    {
        /// <summary>
        /// Fixed at 12 ulongs, so it always marshals as 96 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public ulong[] unBattledCardUUID;    
    };
