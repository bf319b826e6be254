/*
 * Fills one daily guild-shop row from a shop item: the reward name, the guild level requirement
 * put into localized text, the coin price, and the reward icon; the item stays readable through
 * ItemInfoData.
 */
using UnityEngine;

public class GuildDailyShopItem : MonoBehaviour
{
    public UILabel lblItemTitle;
    public UILabel lblItemCondition;
    public UILabel lblItemPrice;
    public BlueRewardItemControl itemIcon;

    GuildShopItemData itemInfoData;
    public GuildShopItemData ItemInfoData
    {
        get
        {
            return itemInfoData;
        }
    }

    public void Init(GuildShopItemData item)
    {
        itemInfoData = item;
        lblItemTitle.text = DBRewardRuleManager.GetName(item.itemData);
        lblItemCondition.text = string.Format(GameApp.GetLocalization().GetText("UILocal", "10355"), item.GuildLevel);
        // The price is prefixed with x, e.g. 50 shows as x50.
        lblItemPrice.text = "x" + item.GuildCoin;

        itemIcon.Init();
        itemIcon.SetData(item.itemData);
    }

}
