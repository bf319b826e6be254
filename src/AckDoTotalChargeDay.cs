using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AckDoTotalChargeDay
{
    /// <summary>
    /// Reply to ReqDoTotalChargeDay; only the header (errno 0 = received).
    /// </summary>
    public TMsgNote msgNote;
};
