/// <summary>
/// State of a friend-list record (TUserFriendRecord.uFriendState), with the numbers of the same
/// states in CLIENT_PROTOCOL_DEFINE.UserFriendState.
/// </summary>
public enum eFriendState
{
    eFriend = 1,
    ePendingApprove = 2,
    eIrremovableFriend = 3,
}
