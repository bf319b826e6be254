/// <summary>
/// What MainRole.GetMonthCardVIP returns for a card the player holds (it returns 1 or 0).
/// </summary>
public enum EmMonthCard
{
    Hava = 1,
}
