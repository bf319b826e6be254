/// <summary>
/// Codes 1 to 9 in three runs of everyday, now and someday; zero has no member.
/// </summary>
public enum RoleMonthCardActiveEnum
{
    everydayStatus1 = 1,
    nowStatus1 = 2,
    somedayStatus1 = 3,
    everydayStatus2 = 4,
    nowStatus2 = 5,
    somedayStatus2 = 6,
    everydayStatus3 = 7,
    nowStatus3 = 8,
    somedayStatus3 = 9,
}
