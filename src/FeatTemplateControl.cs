/*
 * Drives one feat-reward list entry. Init must run first: it caches child widgets by fixed
 * hierarchy paths and forwards icon clicks to OnClick. SetData then builds a reward rule for the
 * icon, copies the icon's item name and fills the labels through _BindItem, which Reflesh repeats
 * when the player's feat total or claims change. Claim state is read from RoleFeatRewardData and
 * the main role's level. StartRotation plays a half-second iTween spin around the X axis and then
 * raises OnAnimiFinished.
 */
using UnityEngine;
using System;

public class FeatTemplateControl : MonoBehaviour
{
  public delegate void VoidDelegate();
  public VoidDelegate OnAnimiFinished;
  public UIDelegate.UintDelegate OnClick;
  private String _itemName = string.Empty;
  private UILabel _processLabel;
  private UILabel _rewardLabel;
  private UILabel _conditionLabel;
  private UILabel _tagLabel;
  private GameObject _tagObj;
  private UISprite _gotTag;
  private DBFeatRewardData _data;
  private IconTemplate _iconItem;
  private UISprite _bagSprite;

  public void Reflesh()
  {
    _BindItem();
  }

  public void SetData(DBFeatRewardData data)
  {
    _data = data;

    // Param1 is added only when positive, so the list is [Param1, Num] or just [Num]; for example
    // Param1 = 0 and Num = 5 gives [5].
    DBRewardRuleItemData rule = new DBRewardRuleItemData();
    rule.type = (byte)(data.RewardType);
    if (data.Param1 > 0)
    {
      rule.paramList.Add((int)(data.Param1));
    }
    rule.paramList.Add((int)(data.Num));
    _iconItem.SetData(rule, string.Empty);
    // Runs after _iconItem.SetData so the name is read once the icon holds this rule; _BindItem
    // then puts that name into the reward text.
    _SetName();
    _BindItem();
  }

  private void _BindItem()
  {
    String conditionText = GameApp.GetLocalization().GetText("UILocal", "50087");
    conditionText = String.Format(conditionText, _data.FeatNeed);
    String process = GameApp.GetLocalization().GetText("UILocal", "50088");
    // Progress is capped at the requirement: with need 100, a feat total of 40 shows 40 and 100,
    // while a total of 120 shows 100 and 100.
    if (RoleFeatRewardData.Instance().GetFeatReward() < _data.FeatNeed)
      process = String.Format(process, RoleFeatRewardData.Instance().GetFeatReward(), _data.FeatNeed);
    else
      process = String.Format(process, _data.FeatNeed, _data.FeatNeed);
    NGUITools.SetActive(_gotTag.gameObject, IsGot());
    _tagLabel.text = GameApp.GetLocalization().GetText("UILocal", "50089");
    _processLabel.text = process;
    _conditionLabel.text = conditionText;
    String reward = GameApp.GetLocalization().GetText("UILocal", "50086");
    reward = String.Format(reward, _data.Num, _itemName);
    _rewardLabel.text = reward;
    _SetIcon();
    // The claim tag shows only while IsEnableGet holds: the level is reached, the reward is
    // unclaimed and enough feat has been earned.
    _SetEnableTagVisible(IsEnableGet());
  }

  public bool IsLevelArrived()
  {
    return GameApp.GetMainRole().Level >= _data.PlayerLevel;
  }

  private void _SetEnableTagVisible(bool active)
  {
    if (active)
    {
      NGUITools.SetActive(this._tagObj, true);
    }
    else
      NGUITools.SetActive(_tagObj, false);
  }

  public void SetSelected(bool isSelected)
  {
    if (isSelected)
      SetHightLight();
    else
      SetLowLight();
  }

  /// <summary>
  /// Switches the entry to the claimed look at once, without rereading RoleFeatRewardData.
  /// </summary>
  public void SetGot()
  {
    NGUITools.SetActive(_gotTag.gameObject, true);
    NGUITools.SetActive(_tagObj, false);
  }

  public void SetLowLight()
  {
    _bagSprite.spriteName = "LiTiDiBan";
  }

  public void SetHightLight()
  {
    _bagSprite.spriteName = "LiTiDiBanXuanZhongTai";
  }

  private void AnimStep1()
  {
    // iTween calls _SetRotate and AnimStep3 by their string names, so renaming either method stops
    // the animation. The value runs from 0 to 1 over 0.5 s and is affected by the time scale.
    iTween.ValueTo(this.gameObject, iTween.Hash(
        "from", 0f,
        "to", 1f,
        "time", 0.5f,
        "easetype", iTween.EaseType.linear,
        "onupdatetarget", gameObject,
        "onupdate", "_SetRotate",
        "oncompletetarget", this.gameObject,
        "oncomplete", "AnimStep3", 
        "ignoretimescale", false));
  }

  private void AnimStep3()
  {
    // Snaps to the end value; 1 gives 360 degrees, which leaves the entry upright again.
    _SetRotate(1f);
    if (OnAnimiFinished != null)
      OnAnimiFinished();
  }

  public void StartRotation()
  {
    AnimStep1();
  }

  private void _SetRotate(float xvalue)
  {
    // Maps the tween value to an X-axis angle; for example 0.5 gives 180 degrees.
    transform.localRotation = Quaternion.Euler(new Vector3(360f * xvalue, 0f, 0f));
  }

  public bool IsGot()
  {
    return RoleFeatRewardData.Instance().IsExists(_data.ID);
  }

  public bool IsEnableGet()
  {
    if (GameApp.GetMainRole().Level < _data.PlayerLevel)
      return false;
    if (RoleFeatRewardData.Instance().IsExists(_data.ID))
      return false;
    // Checked in order: level, then not already claimed, then a feat total of at least FeatNeed.
    return _data.FeatNeed <= RoleFeatRewardData.Instance().GetFeatReward();
  }

  public DBFeatRewardData Data
  {
    get
    {
      return _data;
    }
  }

  public String GetRewardName()
  {
    return _itemName;
  }

  private void _SetName()
  {
    _itemName = _iconItem.ItemName;
  }

  private void _SetIcon()
  {
  }

  private void _OnClick(uint id)
  {
    if (OnClick != null)
      OnClick(id);
  }

  /// <summary>
  /// The Find paths must match the prefab; a missing node makes the following GetComponent call
  /// throw.
  /// </summary>
  public void Init()
  {
    _processLabel = transform.Find("remarkInfo/Process/processLabel").GetComponent<UILabel>();
    _rewardLabel = transform.Find("remarkInfo/Rewrd/rewardLabel").GetComponent<UILabel>();
    _conditionLabel = transform.Find("remarkInfo/Condition/conditionLabel").GetComponent<UILabel>();
    _tagLabel = transform.Find("Icon/Tag/Label").GetComponent<UILabel>();
    _gotTag = transform.Find("GotTag").GetComponent<UISprite>();
    _tagObj = transform.Find("Icon/Tag").gameObject;
    _bagSprite = transform.Find("BackGround").GetComponent<UISprite>();
    _iconItem = transform.Find("Icon").GetComponent<IconTemplate>();
    _iconItem.Init();
    _iconItem.OnClick = _OnClick;
    SetSelected(false);
  }
}
