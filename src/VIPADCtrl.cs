/*
 * Fills a VIP reward advert panel from a VIPRewardItemData: name, title and skill sprites, attack
 * and blood numbers, the VIP level, an optional card and the Icon object. Init caches the child
 * controls and hides the card template, and it must run before SetData. Each SetData call first
 * destroys the card made by the previous call, so ADPos holds at most one card, cloned from the
 * template only for card rewards.
 */
using UnityEngine;
using System;

public class VIPADCtrl : MonoBehaviour
{
    UISprite _skillSprite;
    UISprite _titleSprite;
    UISprite _nameSprite;

    GameObject _cardRoot;
    GameObject _template;

    VIPADNumCtrl _attAckCtrl;
    VIPADNumCtrl _bloodAckCtrl;
    VIPADLevelCtrl _levelCtrl;
    GameObject _ayObj;
    
    Vector3 _cardSize = new Vector3(96f ,162.0f  ,-1.0f);

    /// <summary>
    /// The card clone currently shown, or null; _Destroy clears it.
    /// </summary>
    GameObject _target;//商品

    public VIPADCtrl()
    {

    }
    public void Init()
    {
        _attAckCtrl = transform.Find("Content/Attr/Atack").GetComponent<VIPADNumCtrl>();
        _attAckCtrl.Init();
        _bloodAckCtrl = transform.Find("Content/Attr/Blood").GetComponent<VIPADNumCtrl>();
        _bloodAckCtrl.Init();

        _levelCtrl = transform.Find("Content/VIP").GetComponent<VIPADLevelCtrl>();
        _levelCtrl.Init();

        _skillSprite = transform.Find("Content/Attr/Skill/SkillSprite").GetComponent<UISprite>();

        _titleSprite = transform.Find("Content/Name/TitleSprite").GetComponent<UISprite>();
        _nameSprite = transform.Find("Content/Name/NameSprite").GetComponent<UISprite>();


        _ayObj = transform.Find("Content/Icon").gameObject;
        _template = transform.Find("CardTemplate").gameObject;
        NGUITools.SetActive(_template.gameObject, false);
        _cardRoot = transform.Find("ADPos").gameObject;
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="data"></param>
    public void SetData(VIPRewardItemData data)
    {
        // Runs first, so a reward that is not a card does not leave the previous item's card on
        // screen.
        _Destroy();
        _SetSprite(_nameSprite, data.NameSprite);
        _SetSprite(_titleSprite, data.TitleSprite);
        _SetSprite(_skillSprite, data.SkillSprite);
        int att = Convert.ToInt32(data.Attack);
        int blood = Convert.ToInt32(data.Blood);
        _attAckCtrl.SetData(att);
        _bloodAckCtrl.SetData(blood);

        _levelCtrl.SetData(data.vipLevel);

        if (data.RewardType == (int)RewardType.AT_CARD)
        {
            _AddCard((int)data.CardID);
        }

        NGUITools.SetActive(_ayObj, data.IsAY);
    }
    
    void _SetSprite(UISprite spriet, string name)
    {
        // A null or empty name hides the sprite; the name is still assigned and the sprite
        // resized.
        bool isActive = !string.IsNullOrEmpty(name);
        NGUITools.SetActive(spriet.gameObject, isActive);
        spriet.spriteName = name;
        spriet.MakePixelPerfect();
    }

    void _Destroy()
    {
        if (_target != null)
        {
            NGUITools.Destroy(_target);
            _target = null;
        }
    }
    void _AddCard(int cardID)
    {
        // Clones the hidden template under ADPos and activates only the copy, so the template
        // stays inactive for the next clone. The card ID is stored as the listener parameter, and
        // a Pet built from it with 0 as its second argument feeds the card display.
        GameObject card = NGUITools.AddChild(_cardRoot.gameObject, _template.gameObject);
        card.transform.localScale = _cardSize;
        NGUITools.SetActive(card.gameObject, true);
        UIEventListener.Get(card).parameter = cardID;
        Pet pet = new Pet(cardID, 0);
        card.GetComponent<CardTemplateControl>().CardInit(false, false, 1, pet, false);
        card.transform.localPosition = new Vector3(0, 0, -1);
        _target = card;
    }
}
