/*
 * On Start, sets the attached UILabel's font to the DBPlayerBasic.DBFont entry named FontString,
 * if that entry exists.
 */
using UnityEngine;
/// <summary>
/// UIFontSelect.cs
/// 游戏中的字体更换的脚本
/// 更换游戏中的字体
/// </summary>
public class UIFontSelect : MonoBehaviour
{
    public string FontString = "CAI978Font";

    void Start()
    {
        if (DBPlayerBasic.DBFont.ContainsKey(FontString))
        {
            gameObject.GetComponent<UILabel>().font = DBPlayerBasic.DBFont[FontString];
        }
    }

}
