/*
 * Shows one reward as an icon with name, count and multiplier labels, plus an optional "got" tag.
 * Init caches the child widgets by path and has to run before SetData. SetData fills the labels
 * from the reward data and then calls _SetPos to shift the text block.
 */
using UnityEngine;
public class LevelRewardIconControl : CommIconControl
{
    UILabel _mulLabel;
    UILabel _NumLabel;
    UILabel _NameLabel;
    UISprite _tagSprite;
    GameObject _textRoot;
    public override void Init()
    {
        base.Init();
        _NumLabel = transform.Find("Text/NumLabel").GetComponent<UILabel>();
        _NameLabel = transform.Find("Text/NameLabel").GetComponent<UILabel>();
        _mulLabel = transform.Find("Text/MulLabel").GetComponent<UILabel>();
        _tagSprite = transform.Find("TagSprite").GetComponent<UISprite>();
        _textRoot = transform.Find("Text").gameObject;
    }
    public override void SetData(DBRewardRuleItemData data)
    {
        base.SetData(data);
        _NameLabel.text = ItemName;
        _NumLabel.text = data.GetNum().ToString();
        _SetPos();
    }

    public void SetData(DBRewardRuleItemData data,bool isGot)
    {
        SetData(data);
        NGUITools.SetActive(_tagSprite.gameObject, isGot);
    }
    void _SetPos()
    {
        var namewidth = _NameLabel.relativeSize.x * _NameLabel.transform.localScale.x;
        var numWith = _NumLabel.relativeSize.x * _NumLabel.transform.localScale.x;
        // x is half of the name's scaled width minus the number's: a name 80 wide and a number 40
        // wide give x = 20. All three labels move by x from their current positions, not from
        // fixed ones.
        var x = (namewidth - numWith) / 2;
        _NameLabel.transform.localPosition = new Vector3(x + _NameLabel.transform.localPosition.x, _NameLabel.transform.localPosition.y, _NameLabel.transform.localPosition.z);
        _NumLabel.transform.localPosition = new Vector3(x + _NumLabel.transform.localPosition.x, _NumLabel.transform.localPosition.y, _NumLabel.transform.localPosition.z);
        _mulLabel.transform.localPosition = new Vector3(x + _mulLabel.transform.localPosition.x, _mulLabel.transform.localPosition.y, _mulLabel.transform.localPosition.z);
    }
}
