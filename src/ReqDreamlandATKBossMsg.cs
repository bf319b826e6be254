/*
 * Dreamland boss attack request carrying a uint boss group type field.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct ReqDreamlandATKBossMsg
{
    public TMsgNote msgNote;					//消息信息
    public uint bossGroupType;
};
