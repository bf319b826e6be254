/*
 * Sends a single uint mType right after the TMsgNote field.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GSReqUserShare
    {
        public TMsgNote msgNote; 
        public uint mType;
    }
