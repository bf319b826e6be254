/*
 * Dreamland info notification wrapping an AckDreamlandInfo after the message header.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NtyDreamlandInfoMsg
{
    public TMsgNote msgNote;
    public AckDreamlandInfo info;
}
