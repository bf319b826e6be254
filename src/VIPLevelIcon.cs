/*
 * Renders VIP tier information with NGUI sprites. VIPADLevelCtrl swaps a heading sprite, shows the
 * tier as one or two digit sprites and shifts two neighbouring sprites to fit. VIPADNumCtrl draws
 * a non-negative integer as a row of digit sprites cloned from a hidden template. Each class needs
 * Init called first, because Init caches the child objects that SetData uses. VIPADNumCtrl keeps
 * its clones in a list, so each SetData call replaces the previous row.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPADLevelCtrl : MonoBehaviour 
{
    private UISprite _levelSprite;
    private UISprite _levelRSprite;
    private UISprite _vipSprite;
    private UISprite _libao;
    public void Init()
    {
        // The children are looked up by fixed names, so the prefab must contain all four. If one
        // is missing, Find returns null and the chained GetComponent call throws.
        _levelSprite = transform.Find("LevelLSprite").GetComponent<UISprite>();
        _vipSprite = transform.Find("VIPSprite").GetComponent<UISprite>();
        _libao = transform.Find("LiBaoSprite").GetComponent<UISprite>();
        _levelRSprite = transform.Find("LevelRSprite").GetComponent<UISprite>();
    }

    /// <summary>
    /// Tiers of 100 or more would give a left sprite name with two digits, since vipLevel / 10 is then
    /// 10 or more.
    /// </summary>
    public void SetData(int vipLevel)
    {
        // Tier 0 hides both digits and uses the "ShouChong" heading. Tiers 1 to 9 show only the
        // left digit, as a two-character name: 7 gives "07". Tier 12 gives left "01" and right
        // "02". Positions are set last so they match the branch taken here.
        if (vipLevel == 0)
        {
            _vipSprite.spriteName = "ShouChong";

            NGUITools.SetActive(_levelSprite.gameObject, false);
            NGUITools.SetActive(_levelRSprite.gameObject, false);
        }
        else if(vipLevel < 10)
        {
            NGUITools.SetActive(_levelSprite.gameObject, true);
            NGUITools.SetActive(_levelRSprite.gameObject, false);
            _levelSprite.spriteName = vipLevel.ToString("D2");
            _vipSprite.spriteName = "VIP";
        }
        else
        {
            NGUITools.SetActive(_levelSprite.gameObject, true);
            NGUITools.SetActive(_levelRSprite.gameObject, true);
            _levelSprite.spriteName = (vipLevel / 10).ToString("D2");
            _levelRSprite.spriteName = (vipLevel % 10).ToString("D2");
            _vipSprite.spriteName = "VIP";
        }
        _SetPos(vipLevel);
    }

    /// <summary>
    /// Only x changes, while y and z are kept. The gift sprite moves from 0 to 10 to 30 as zero,
    /// one and two digits are shown, so it clears the wider number. The heading sits at -10
    /// whenever any digit is visible.
    /// </summary>
    void _SetPos(int vipLevel)
    {
        if(vipLevel == 0)
        {
            _libao.transform.localPosition = new Vector3(0, _libao.transform.localPosition.y, _libao.transform.localPosition.z);
            _vipSprite.transform.localPosition = new Vector3(0, _vipSprite.transform.localPosition.y, _vipSprite.transform.localPosition.z);
        }
        else if(vipLevel < 10)
        {
            _libao.transform.localPosition = new Vector3(10, _libao.transform.localPosition.y, _libao.transform.localPosition.z);
            _vipSprite.transform.localPosition = new Vector3(-10, _vipSprite.transform.localPosition.y, _vipSprite.transform.localPosition.z);
        }
        else
        {
            _libao.transform.localPosition = new Vector3(30, _libao.transform.localPosition.y, _libao.transform.localPosition.z);
            _vipSprite.transform.localPosition = new Vector3(-10, _vipSprite.transform.localPosition.y, _vipSprite.transform.localPosition.z);
        }
    }
}


public class VIPADNumCtrl : MonoBehaviour
{
    private GameObject _root;
    private UISprite _temp;
    private List<UISprite> _list = new List<UISprite>();
    public void Init()
    {
        _root = transform.Find("NumRoot").gameObject;
        _temp = transform.Find("NumSpriteTemp").GetComponent<UISprite>();
        // The template is hidden so only its clones appear; _AddItemObj activates each clone.
        NGUITools.SetActive(_temp.gameObject, false);
    }
    /// <summary>
    /// 传进个数
    /// </summary>
    /// <param name="data"></param>
    public void SetData(int data)
    {
        // The old digit sprites are destroyed before new ones are added, so repeated calls never
        // stack rows.
        _Destroy();
        _AddItem(data);
    }

    void _AddItemObj(int digit , int index)
    {
        // Each digit is a clone of the template under the root, 20 units apart horizontally per
        // index. Each clone is tracked in _list so _Destroy can remove it later.
        UISprite sprite = NGUITools.AddChild(_root, _temp.gameObject).GetComponent<UISprite>();
        NGUITools.SetActive(sprite.gameObject, true);
        sprite.name = digit.ToString();
        sprite.spriteName = digit.ToString();
        sprite.transform.localPosition = _root.transform.localPosition + new Vector3(20 * index, 0, 0);
        sprite.transform.localScale = new Vector3(20, 20, 20);
        _list.Add(sprite);
    }

    /// <summary>
    /// 拆分成个十百千万
    /// </summary>
    /// <param name="num"></param>
    /// <param name="offset"></param>
    void _AddItem(int num, int offset)
    {
        // Digits are taken least significant first but placed at index length - i - 1, so the
        // leftmost sprite holds the highest digit. For 305, length is 3: 5 goes to index 2, 0 to
        // index 1 and 3 to index 0, at x offsets 40, 20 and 0. Zero yields a single "0" sprite.
        // offset shifts every index by the same amount.
        int remaining = num;
        int length = num.ToString().Length;
        for(int i = 0;i < length;i ++)
        {
            int digit = remaining % 10;
            remaining /= 10;
            _AddItemObj(digit, length - i - 1 + offset);
            
        }
    }

    void _AddItem(int num)
    {
        _AddItem(num, 0);
    }

    /// <summary>
    /// 销毁条目
    /// </summary>
    void _Destroy()
    {
        // Clones are destroyed from the end of the list, then the list is cleared so the next
        // SetData starts with no tracked sprites.
        for (int i = _list.Count -1; i >= 0; i --)
        {
            NGUITools.Destroy(_list[i].gameObject);
        }
        _list.Clear();
    }
}
