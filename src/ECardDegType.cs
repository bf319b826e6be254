/// <summary>
/// Kind of a card mastery step (CardDegreeLevelData.DegTypeN, GetDeg(i)[1]): 1 adds HP, 2 adds
/// attack, 3 gives a skill, 4 activates the skill slot given by the step's value, as
/// CardDegreeData reads them when it adds up a card's mastery.
/// </summary>
public enum ECardDegType
{
    HP = 1,
    ATK = 2,
    jiNeng = 3,
    jiNengBoLang = 4,
}
