/*
 * Login sign configuration request with no fields beyond the message header.
 */
using System.Runtime.InteropServices;

//!获取登录签到配置
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqLoginSignConfMsg
{
    public TMsgNote msgNote;					//消息信息
};
