/// <summary>
/// Failure codes of the seven-day login reward reply (RoleSevenDayLogin.ExecError passes the
/// reply's errno to SevenDayLoginComponent). The values count from 1 in the order the component
/// lists them, 0 being success.
/// </summary>
public enum gsp_sevendaylogin_result_code_enum
{
    sevendaylogin_error_notreceived = 1,
    sevendaylogin_error_recharged = 2,
    sevendaylogin_error_id = 3,
    sevendaylogin_error_closed = 4,
    sevendaylogin_error_deplete = 5,
    sevendaylogin_error_full = 6,
}
