/// <summary>
/// Picture fade modes: eNull is 0, eFadeIn 1, eFadeOut 2.
/// </summary>
public enum PICFadeMode
{
	eNull,
	eFadeIn,
	eFadeOut
}
