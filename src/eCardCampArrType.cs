/// <summary>
/// List a card of the card-bag reply is filed under (CardData.AddCard srcMode).
/// </summary>
public enum eCardCampArrType
{
    CARD_CAMP_ARRAY_TYPE_NORMAL = 0,
}
