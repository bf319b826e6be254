/*
 * Mystical shop item: slot ID, goods ID and purchase state byte, 9 bytes.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct PlayerMysticalShopItem
{
    public int iSlotID; 	//角色神秘商店ID
    public int iGoodID; 	//商品ID
    public byte uiBuyState; 	//物品购买状态--0：未购买 1：已购买
}
