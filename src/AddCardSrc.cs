/// <summary>
/// Where a card of a card-change notice came from (TCommNtyCardInfo.uMsgType, passed to
/// CardData.AddCard). The callers give three codes: ShowCardEvent reads the monster list as 3 and
/// the box list as 5, BattleWnd reads the battle list as 7. The tower code is not given; it keeps
/// clear of those, of 0, the login card list (eCardCampArrType.CARD_CAMP_ARRAY_TYPE_NORMAL), and of
/// 2, which the handler reads as sold.
/// </summary>
public enum AddCardSrc
{
    AC_FROM_MONSTER = 3,
    AC_FROM_BOX = 5,
    AC_FROM_BATTLE = 7,
    AC_FROM_TOWER = 6,
}
