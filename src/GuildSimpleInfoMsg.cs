/*
 * Guild summary record, packed without padding into 113 bytes: ID, name, status and appearance
 * bytes, chairman name, member and applicant counts, exp and creation time.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GuildSimpleInfoMsg
{
    public uint m_ID;						//工会ID
    /// <summary>
    /// ByValTStr keeps one of the 25 bytes for the terminator, leaving 24 characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
    public string m_name;					//工会名称
    public byte m_status;					        //工会状态(0-正常  1-等级达满 2-等级未满)
    public byte m_badge;					        //工会徽章 == 工会等级
    public byte m_pattern;					        //工会图样
    public byte m_level;					        //等级
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string m_chairmanName;			                //会长昵称
    public ushort m_currentMemberCount;                     //当前成员人数
    public ushort m_maxMemberCount;                    //最大人数

    public ushort m_currentApplyUserCount;                     //申请者数量
    public ushort m_maxApplyUserCount;                    //申请者列表最大数量

    public uint m_exp; //exp
    public uint m_createTime;               //工会创建时间
};
