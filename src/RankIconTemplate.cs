using UnityEngine;

/// <summary>
/// Place icon of a ranking row: places 1 to 3 show a medal, any other place or a range of places
/// shows its number on a plain backing.
/// </summary>
public class RankIconTemplate : MonoBehaviour
{
    private UISprite _mingCiDiBan;
    private UILabel _mingCiLabel;

    public void Init()
    {
        _mingCiDiBan = transform.Find("MingCiDiBan").GetComponent<UISprite>();
        _mingCiLabel = transform.Find("LblMingCi").GetComponent<UILabel>();
    }

    /// <summary>
    /// The same place twice shows a single place; two different places show the range "top-bottom".
    /// </summary>
    public void SetInfo(uint top, uint bottom)
    {
        if (top == bottom && top == 1)
        {
            _mingCiLabel.enabled = false;
            _mingCiDiBan.spriteName = "DiYiMing";
        }
        else if (top == bottom && top == 2)
        {
            _mingCiLabel.enabled = false;
            _mingCiDiBan.spriteName = "DiErMing";
        }
        else if (top == bottom && top == 3)
        {
            _mingCiLabel.enabled = false;
            _mingCiDiBan.spriteName = "DiSanMing";
        }
        else
        {
            _mingCiLabel.enabled = true;
            _mingCiLabel.text = top == bottom ? top.ToString() : top + "-" + bottom;
            _mingCiDiBan.spriteName = "QiTaMingCi";
        }
        _mingCiDiBan.MakePixelPerfect();
    }
}
