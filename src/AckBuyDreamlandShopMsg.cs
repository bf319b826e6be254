using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AckBuyDreamlandShopMsg
{
    /// <summary>
    /// Reply to ReqBuyDreamlandShopMsg; the bought item follows as one TAward.
    /// </summary>
    public TMsgNote msgNote;
};
