/*
 * Shows a VIP level badge with one of two child layouts: the single VIPBG7 sprite for levels 7 and
 * up, or the VIPC group (level digit, left and right backgrounds, text sprite) for lower levels.
 * Init must run first, because it looks up every child sprite by path and SetData then uses them
 * without checks. SetData makes exactly one layout visible and fills it with sprite names built
 * from the level.
 */
using UnityEngine;

public class LevelVIPIcon : MonoBehaviour
{
    UISprite _vipBG7;
    GameObject _vipLessObj7;//小于7级
    UISprite _vipLevel;
    UISprite _vipBGL;
    UISprite _vipBGR;
    UISprite _vipWenziSprite;

    public LevelVIPIcon()
    {

    }
    /// <summary>
    /// Paths are relative to this object; a missing child throws here, when .gameObject or
    /// GetComponent is called on a null Find result, rather than later in SetData.
    /// </summary>
    public void Init()
    {
        _vipLessObj7 = transform.Find("VIPC").gameObject;
        _vipLevel = transform.Find("VIPC/LevelSprite").GetComponent<UISprite>();
        _vipBGL = transform.Find("VIPC/BGLSprite").GetComponent<UISprite>();
        _vipBGR = transform.Find("VIPC/BGRSprite").GetComponent<UISprite>();
        _vipWenziSprite = transform.Find("VIPC/VIPSprite").GetComponent<UISprite>();

        _vipBG7 = transform.Find("VIPBG7").GetComponent<UISprite>();
    }
    public void SetData(int vipLevel)
    {
        _BindGB(vipLevel);
    }
    /// <summary>
    /// 设置显示模块
    /// </summary>
    /// <param name="vipLevel"></param>
    void _BindGB(int vipLevel)
    {
        // Both SetActive calls split on the same threshold of 7 as the branch below, so for any
        // level one layout is visible and the other hidden.
        NGUITools.SetActive(_vipBG7.gameObject, vipLevel >= 7);
        NGUITools.SetActive(_vipLessObj7.gameObject, vipLevel < 7);
        if (vipLevel < 7)
        {
            _BindVIPLessThen7Data(vipLevel);
        }
        else
        {
            _BindVIPBiggerThen7Data(vipLevel);
        }
    }
    /// <summary>
    /// 绑定大于7级的数据
    /// </summary>
    /// <param name="vipLevel"></param>
    void _BindVIPBiggerThen7Data(int vipLevel)
    {
        // Example: level 9 gives the sprite name vip9tubiao.
        string spName = "vip{0}tubiao";
        spName = string.Format(spName, vipLevel);
        _vipBG7.spriteName = spName;
        _vipBGL.MakePixelPerfect();
        _vipBGR.MakePixelPerfect();
        _vipWenziSprite.MakePixelPerfect();
    }
    void _BindVIPLessThen7Data(int vipLevel)
    {
        if (vipLevel < 7)
        {
            // Example: level 2 gives vip2 for the digit, VIP123diban for both backgrounds and
            // vipwenzi for the text; level 0 uses vipdiban and vipwenziquse instead.
            _vipLevel.spriteName = "vip" + vipLevel.ToString();
            if (vipLevel == 0)
            {
                _vipBGL.spriteName = "vipdiban";
                _vipBGR.spriteName = "vipdiban";
                _vipWenziSprite.spriteName = "vipwenziquse";
            }
            else if (vipLevel <= 3)
            {
                _vipBGL.spriteName = "VIP123diban";
                _vipBGR.spriteName = "VIP123diban";
                _vipWenziSprite.spriteName = "vipwenzi";
            }
            else if (vipLevel == 4)
            {
                _vipBGL.spriteName = "VIP4diban";
                _vipBGR.spriteName = "VIP4diban";
                _vipWenziSprite.spriteName = "vipwenzi";
            }
            else if (vipLevel == 5)
            {
                _vipBGL.spriteName = "VIP5diban";
                _vipBGR.spriteName = "VIP5diban";
                _vipWenziSprite.spriteName = "vipwenzi";
            }
            else if (vipLevel == 6)
            {
                _vipBGL.spriteName = "VIP6diban";
                _vipBGR.spriteName = "VIP6diban";
                _vipWenziSprite.spriteName = "vipwenzi";
            }
            // MakePixelPerfect resizes each sprite to its newly assigned image, so a background of
            // a different size is not stretched to the old one.
            _vipBGL.MakePixelPerfect();
            _vipBGR.MakePixelPerfect();
            _vipWenziSprite.MakePixelPerfect();
            _vipLevel.MakePixelPerfect();
        }
    }
}
