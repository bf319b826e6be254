/// <summary>
/// Card rank tiers (DBPetData.Rank, shown as stars 1 to 5). No code names their numbers; the
/// tiers follow the five-colour order the ornaments use (AutoEvent: green, blue, purple, yellow,
/// gold): gold, also called orange, is 4 and red 5, which matches the draw screen enlarging rank 5
/// always and rank 4 for low VIP levels (ChouJiangWndPanel).
/// </summary>
public enum PetRank
{
    PR_Gold = 4,
    PR_Red = 5,
}
