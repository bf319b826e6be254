/// <summary>
/// Platform enum with a single member, GG_360, equal to 1; zero is unnamed.
/// </summary>
public enum GongGaoPlatFormEnum
{
	GG_360 = 1,
}
