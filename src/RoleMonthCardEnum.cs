/// <summary>
/// Counts up from None = 0, so Wait is 1 and Done is 2.
/// </summary>
public enum RoleMonthCardEnum
{
    None = 0,
    Wait,
    Done
}
