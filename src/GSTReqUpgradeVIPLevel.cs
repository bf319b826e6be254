/*
 * VIP level upgrade request carrying a signed diamond amount in nDimond.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GSTReqUpgradeVIPLevel
{
    public TMsgNote msgNote;
    public int nDimond;
}
