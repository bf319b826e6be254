/// <summary>
/// Card group slots (MainRole.NowChoseTeam, TeamWndPanel.FakeChose). The login reply fills groups 0
/// to 6 (ClientProtocolMgr.SynthesisAndItemBoxes.cs): 0 to 5 are the player's six teams (TeamWndPanel) and 6 the arena
/// defence group. 9, FakeChose's start value, marks that no team is saved.
/// </summary>
public enum TeamType
{
    ePvp = 6,
    eTaskAni = 9,
}
