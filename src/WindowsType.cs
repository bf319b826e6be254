/// <summary>
/// Windows by kind; a value's name is the window's name in the window table.
/// </summary>
public enum WindowsType
{
    WaitingWnd,
}
