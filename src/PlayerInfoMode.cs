/// <summary>
/// Player info display modes, counting from eFull at 0 up to eNull at 6.
/// </summary>
public enum PlayerInfoMode
{
	eFull,
	eNoMenu,
	eOnlyGroup,
    eClimbTower,
    eNoExtraBtn,
	eForExplore,
	eNull
}
