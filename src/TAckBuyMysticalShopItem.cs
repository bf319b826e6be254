/*
 * A TMsgNote header plus a signed 32-bit item ID, packed.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
internal struct TAckBuyMysticalShopItem
{
    public TMsgNote msgNote;
    public int ID;
}
