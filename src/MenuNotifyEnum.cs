/// <summary>
/// Menu notification kinds: Mail is 0 and Activities is 1.
/// </summary>
public enum MenuNotifyEnum
{
	Mail = 0,
	Activities = 1,
}
