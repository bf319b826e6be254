using System;
using System.Runtime.InteropServices;

public class CLIENT_PROTOCOL_DEFINE
{
    public const int MAX_MSG_SIZE = 1024;

    public const int MAX_USER_NAME = 64;

    public const int MAX_USER_NICK = 32;

    public const int MAX_USER_PWD = 48;

    public const int MAX_INVITE_NUM = 16;

    public const int MAX_EMAIL_LENGTH = 64;

    public const int MAX_URL_LENGTH = 1024;

    public const int MAX_USER_MAC = 32;

    public const int MAX_USER_APPKEY = 64;

    public const int MAX_HOST_NAME = 32;

    public const int MAX_DATE_TIME = 32;

    public const int MAX_MEMEBER_NAME = 64;

    public const int MAX_MEMEBER_DESC = 256;

    public const int MAX_EATED_CARD_NUM = 1024;

    //各种通知
    public const int COMM_NOTIFY_AP = 1;//ap更新

    public const int COMM_NOTIFY_EXP = 2;//经验更新

    public const int COMM_NOTIFY_LEVEL = 3;//等级升级

    public const int COMM_NOTIFY_STAR = 4;//体力增加

    //队伍卡牌列表
    public const int MAX_TEAM_CARD_NUM = 12;

    //pve关卡获得卡牌上限
    public const int PVE_GET_CARD_MAX = 32;

    public const int MAX_USER_LIST = 50;

    public const int LEVEL_NUM_LIST = 150;

    public const int ACTION_PRIZE_TITLE_MAX = 64;

    public const int ACTION_PRIZE_DESCRIPTION_MAX = 256;

    /////聊天///////

    //留言的最大长度

    public const int MAX_GREETING_WORDS = 121;



    public const int MAX_CHAT_CONTENT_SIZE = 181;



    public const int MAX_SYSTEM_CHAT_CONTENT_SIZE = 181;



    //邮件///////

    public const int MAX_MAIL_TITLE_LENGTH = 61;



    public const int MAX_MAIL_CONTENT_LENGTH = 1501;



    public const int MAX_AWARD_CONTENT_LENGTH = 128;



    public const int MAX_GIFT_CODE = 15;//扫码送卡的码的长度



    public const int MAX_GiftBox_Name_SIZE = 60;//礼包名字	



    public const int MAX_ACTIVITY_NAME_LEN = 64;



    //工会系统///////

    public const int GUILD_NAME_LEN = 25;



    public const int GUILD_NOTICE_LEN = 211;

    // 活动时间类型 (TActTime.m_nTimeType); the numbers of ActivitiesWnd.ETiemType, which reads the
    // same field: SPECIFY is its ABSOLUTE, DAY its DAILY, CREATEROLE its ROLECREATE_DAILY.
    public enum ActTimeType
    {
        ACT_TIME_SPECIFY = 0,
        ACT_TIME_DAY = 1,
        ACT_TIME_OPENSERVER = 2,
        ACT_TIME_CREATEROLE = 4,
        ACT_TIME_FOREVER = 5,
    }

    // 活动类型 (ActInfo.actType), read by ActivitiesWnd as ActivitiesWndStatus: same numbers.
    public enum ActType
    {
        GAME_ACTIVE_PROPSTORE_GIFTTSHARE = 18,
        GAME_ACTIVE_WEEKCARD = 20,
        GAME_ACTIVE_SEVENDAY_CONTINUE = 25,
        GAME_ACTIVE_DIRECTBUYCARD = 252,
        GAME_ACTIVE_MOONLIGHT_TREASURE = 253,
        GAME_ACTIVE_VIP_GIFTTSHARE = 254,
        GAME_ACTIVE_WECHAT_SHARE = 255,
    }

    // actID of the activities the client adds itself; like the VIP gift and moonlight ones, each
    // takes the number of its ActType.
    public enum GAME_FUNCTION_TYPE
    {
        GAME_ACTIVITY_TYPE_SEVEN_DAYS = 25,
        GAME_ACTIVITY_TYPE_FOR_WECHAT_SHARE = 255,
        GAME_ACTIVITY_TYPE_FOR_WEEK_CARD = 20,
    }

    // 体力 (TReqMsgAddAp/TAckMsgAddAp.uType): 1 level-up, 2 potion (packageItemComponent), 3 diamonds (APRegainWnd).
    public enum ActAPType
    {
        ACT_AP_UP = 1,
        ACT_AP_BUY = 2,
        ACT_AP_BACK = 3,
    }

    // 好友状态 (TUserFriendRecord.uFriendState)
    public enum UserFriendState
    {
        USER_FRIEND_STATE_NONE = 0,
        USER_FRIEND_STATE_FRIND = 1,
        USER_FRIEND_STATE_APPLING_TO_YOU = 2,
    }



    // 打包协议

    public static byte[] StructToBytes(object structObj)
    {
        // The byte length is the marshalled unmanaged size, which follows the struct's layout
        // attributes rather than its managed size.
        int size = Marshal.SizeOf(structObj);
        byte[] bytes = new byte[size];
        IntPtr structPtr = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(structObj, structPtr, false);
        Marshal.Copy(structPtr, bytes, 0, size);
        Marshal.FreeHGlobal(structPtr);
        return bytes;
    }

    // 解包协议

    public static object BytesToStruct(byte[] bytes, Type type)
    {
        int size = Marshal.SizeOf(type);
        // Returns null when the buffer is shorter than the struct. Extra trailing bytes are
        // ignored.
        if (size > bytes.Length)
            return null;

        IntPtr structPtr = Marshal.AllocHGlobal(size);
        Marshal.Copy(bytes, 0, structPtr, size);
        object _obj = Marshal.PtrToStructure(structPtr, type);
        Marshal.FreeHGlobal(structPtr);
        return _obj;
    }

    // 字节转16进制字符串

    public static string ByteToHexString(byte[] bytes)
    {
        string hexstr = string.Empty;
        if (bytes != null)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte is written as two hex digits, so 0x0A becomes "0A". The output can be
                // split back into bytes, and a null input gives an empty string.
                hexstr += bytes[i].ToString("X2");
            }
        }
        return hexstr;
    }
}
