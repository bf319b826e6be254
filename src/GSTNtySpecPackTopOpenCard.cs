/*
 * Has the same field-for-field layout as GSTNtySpecPackOpenCardRank; only the type differs.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct GSTNtySpecPackTopOpenCard
    {
        public TMsgNote msgNote; 
        public uint actiType;
        public uint actID;
        public uint count;
	}
