/*
 * Dreamland revive request; its body is just the message header, nothing more.
 */
using System.Runtime.InteropServices;

//!请求复活
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqDreamlandReviveMsg
{
    public TMsgNote msgNote;		//消息信息
};
