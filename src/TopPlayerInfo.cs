/*
 * Writes diamond and coin counts to their labels, skipping either label when it is not assigned.
 */
using UnityEngine;

public class TopPlayerInfo : MonoBehaviour
{
    public UILabel diamondNum;

    public UILabel coinNum;

    public void SetPlayerDiamond(int num)
    {
        if (diamondNum != null)
        {
            diamondNum.text = num.ToString();
        }
    }

    public void SetPlayerCoin(int num)
    {
        if (coinNum != null)
        {
            coinNum.text = num.ToString();
        }
    }
}
