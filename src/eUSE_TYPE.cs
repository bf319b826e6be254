/// <summary>
/// Kinds of the version pop-up; a kind's value is also the id of its second button's text in
/// UILocal_Loading (2: cancel).
/// </summary>
public enum eUSE_TYPE
{
    UST_OK_CANCEL = 2,
}
