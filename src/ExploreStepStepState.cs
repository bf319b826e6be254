/// <summary>
/// Step state of an explore (ExploreStepStateData.state, from TAckReqGetExploreStepState):
/// 1 means not finished, FINISH means the step reward can be taken, RECEIVED that it was taken.
/// </summary>
public enum ExploreStepStepState
{
    FINISH = 2,
    RECEIVED = 3
}
