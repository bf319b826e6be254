/*
 * Worship action request whose entire content is the message header.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqDoActWorship
{
   public TMsgNote msgNote;  
};
