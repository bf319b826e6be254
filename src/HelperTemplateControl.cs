/*
 * Fills one helper or attacker row prefab with a card texture and labels from the values passed to
 * SetAttributes. Each Label_Item slot has a fixed meaning by index, and the damage slot and
 * DamageObject are shown only for monster attackers.
 */
using UnityEngine;

public class HelperTemplateControl : MonoBehaviour
{
  public UITexture Tex_Helper;
  public UILabel Label_Name;
  public UILabel[] Label_Item;
  public UILabel[] Label_Item_S;
  public GameObject DamageObject;		// Only Valid for MonsterHelpers;
  public GameObject OpBtn;
  public UISprite sprtKillerStamp;

  void Awake()
  {
    // Removes any UIPanel on the row so the row has no panel of its own.
    UIPanel uiPanel = gameObject.GetComponent<UIPanel>();

    if (uiPanel != null)
      Destroy(uiPanel);
  }

  void SetIsMonster(bool bIsMonster)
  {
    DamageObject.SetActive(bIsMonster);
  }

  public void SetOpCallback(UIEventListener.VoidDelegate opCallback)
  {
    if (OpBtn != null)
      UIEventListener.Get(OpBtn).onClick = opCallback;
  }

  public void SetAttributes(bool bIsMonster, string card, string name, uint vipLevel, uint userLevel, uint groupRank, uint damage, uint capitanLevel, bool isKiller)
  {
    if (Tex_Helper != null)
    {
      Texture2D cardTex = null;
      cardTex = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + card) as Texture2D;
      // Falls back to a default card texture when the named card cannot be loaded.
      if (cardTex == null)
      {
        cardTex = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/JinGuangJieDi") as Texture2D;
      }
      Tex_Helper.mainTexture = cardTex;
    }

    // A null or empty name is shown as "---".
    Label_Name.text = (name != null && name.Length > 0) ? name : "---";
    Label_Item[0].text = vipLevel.ToString();
    Label_Item[1].text = userLevel.ToString();
    Label_Item[2].text = DBManager.GetDBRank().GetRankString(groupRank);
    // Label_Item needs at least five entries: 0 vip, 1 user level, 2 rank text, 3 damage, 4
    // captain level.
    Label_Item[4].text = capitanLevel.ToString();
    if (bIsMonster)
    {
      Label_Item[3].enabled = true;
      Label_Item[3].text = damage.ToString();
    }
    else
    {
      Label_Item[3].enabled = false;
    }

    sprtKillerStamp.enabled = isKiller;

    SetIsMonster(bIsMonster);
  }
}
