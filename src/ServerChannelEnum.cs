/// <summary>
/// Chat channel as carried in the chat messages (GSTReqChat/TAckChat.channel), which ChatWnd turns
/// to and from ChatChannel. SYSTEMFLOW is a system notice that also scrolls in FlowNoticeWnd. No
/// code names their codes; they follow ChatChannel's order and keep 0, which ChatWnd posts its
/// own error lines under, apart.
/// </summary>
public enum ServerChannelEnum
{
    WORLD = 1,
    GUILD = 2,
    SECRET = 3,
    SYSTEM = 4,
    SYSTEMFLOW = 5,
}
