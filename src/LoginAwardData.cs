using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct LoginAwardData
{
    /// <summary>
    /// A byte flag: 0 means open and 1 means closed.
    /// </summary>
    public byte  IsClose;     //功能是否关闭 0开 1关
    public uint  LoginTime;   //累计登录天数
    public uint    Count;       //连续登录天数
};
