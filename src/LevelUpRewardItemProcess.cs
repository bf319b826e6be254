/*
 * Draws the progress bar for one reward: one segment for each level from the previous reward's
 * level up to this reward's level, filled once the player reaches that level. SetData stores the
 * range and rebuilds the segments and level labels, after Init has found the template and root.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpRewardItemProcess : MonoBehaviour
{
    GameObject _root;
    /// <summary>
    /// Total width split evenly among the segments.
    /// </summary>
    public int WIDTH = 200;
    Vector3 _startPos = new Vector3(-46, 0, 0);
    UISprite _itemSprteTemp;
    List<UISprite> _list = new List<UISprite>();
    DBLevelRewardData _data;
    UILabel _levelLabel;
    UILabel _levelCaption;
    ushort _prevLevel = 0;
    UISprite _backGround;

    public void Init()
    {
        _root = this.transform.Find("ItemRoot").gameObject;
        _itemSprteTemp = this.transform.Find("PItem").GetComponent<UISprite>();
        _levelLabel = this.transform.Find("Level/Label").GetComponent<UILabel>();
        _levelCaption = this.transform.Find("Level/LabelCaption").GetComponent<UILabel>();
        _backGround = this.transform.Find("Level/Background").GetComponent<UISprite>();

        NGUITools.SetActive(_itemSprteTemp.gameObject, false);
    }

    public void SetData(ushort prevLevel, DBLevelRewardData data)
    {
        _prevLevel = prevLevel;
        _data = data;
        _BindItem();
    }

    /// <summary>
    /// Example: prevLevel 10 and level 15 give 5 segments. WIDTH 200 / 5 = 40, so segments sit at x
    /// 0 to 160 plus _startPos, each 38 wide so they leave a 2-unit gap.
    /// </summary>
    void _BindItem()
    {
        _Destroy();
        int nChildren = _GetLevelCount();
        int perMultiX = WIDTH / nChildren;
        for (int i = 0; i < nChildren; ++i)
        {
            UISprite addSprite = NGUITools.AddChild(_root, _itemSprteTemp.gameObject).GetComponent<UISprite>();
            addSprite.gameObject.SetActive(true);
            addSprite.transform.localPosition = new Vector3(i * perMultiX, 0, 0) + _startPos;
            addSprite.transform.localScale = new Vector3(perMultiX - 2, 14, 1);
            addSprite.name = i.ToString("D2");
            // Segment i stands for level prevLevel + i + 1. With 5 segments, i = 0 passes idx 4,
            // so it tests level 15 - 4 = 11.
            if (_IsArrived(nChildren - i - 1))
            {
                addSprite.spriteName = "JinDuTiao2";
            }
            else
            {
                addSprite.spriteName = "JinDuTiao3";
            }

             _list.Add(addSprite);
        }
        _SetLevel();
    }

    bool _IsArrived(int idx)
    {
        int level = _data.Level - idx;
        if (level <= GameApp.GetMainRole().Level)
        {
            return true;
        }
        return false;
    }

    void _SetLevel()
    {
        string captionText = GameApp.GetLocalization().GetText("UILocal", "50470");
        captionText = string.Format(captionText, _data.Level);
        _levelLabel.text = _data.Level.ToString();
        _levelCaption.text = captionText;

        // Level 100 gets a fixed background width of 100; every other level resizes the background
        // to its sprite's natural size.
        if (_data.Level == 100)
        {
            _backGround.transform.localScale = new Vector3(100, _backGround.transform.localScale.y, _backGround.transform.localScale.z);
        }
        else
        {
            _backGround.MakePixelPerfect();
        }
        _SetPos();
    }

    void _SetPos()
    {
        _levelCaption.transform.localPosition = new Vector3(-7, _levelCaption.transform.localPosition.y, _levelCaption.transform.localPosition.z);
        _levelLabel.transform.localPosition = new Vector3(-7, _levelLabel.transform.localPosition.y, _levelLabel.transform.localPosition.z);
        
    }

    /// <summary>
    /// The number of levels this bar covers, which _BindItem uses as the segment count and divisor.
    /// </summary>
    int _GetLevelCount()
    {
        return _data.Level - _prevLevel;
    }

    void _Destroy()
    {
        for (int i = _list.Count - 1; i >= 0; --i)
        {
            NGUITools.Destroy(_list[i].gameObject);
        }
        _list.Clear();
    }
}
