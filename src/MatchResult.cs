/// <summary>
/// Match results start at 1 with RESULT_INVALID; the default value 0 has no member.
/// </summary>
public enum MatchResult
{
    RESULT_INVALID = 1,
    Self_Win = 2,
    Self_Fail = 3,
    Both_Fail = 4,
}
