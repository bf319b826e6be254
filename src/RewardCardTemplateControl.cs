/*
 * A setter view for a reward card prefab: each method writes one label, the card texture or the op
 * button's click handler. Texture loads are skipped when the card name has not changed. Awake
 * strips any UIPanel from the row.
 */
using UnityEngine;

public class RewardCardTemplateControl : MonoBehaviour
{
  public UITexture Tex_Monster;
  public UILabel Label_ATK;
  public UILabel Label_Cost;
  public UILabel Label_HP;
  public UILabel Label_Name;
  public UILabel Label_Op;
  public UILabel Label_Super;
  public UILabel Label_Lvl;
  public UISprite Sprt_Chip;
  public GameObject OpBtn;
  /// <summary>
  /// Name of the last card texture applied; lets SetTex skip reloading the same card.
  /// </summary>
  private string mStrTex = string.Empty;

  void Awake()
  {
    UIPanel uiPanel = gameObject.GetComponent<UIPanel>();

    if (uiPanel != null)
      Destroy(uiPanel);
  }

  public void SetTex(string cardName, bool isSpecial)
  {
    // A call with the same name is skipped even if isSpecial differs. The name is recorded even
    // when the default card was loaded instead.
    if (Tex_Monster != null && cardName.Length > 0 && cardName != mStrTex)
    {
      Texture2D cardTex = null;
      cardTex = GameApp.GetResourceManager().GetResource((isSpecial ? "LogicPrefab/UI/Common/SpecialCard/" : "LogicPrefab/UI/Common/Card/") + cardName) as Texture2D;
      if (cardTex == null)
      {
        // The fallback always comes from the regular Card folder, including for special cards.
        cardTex = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/JinGuangJieDi") as Texture2D;
      }
      Tex_Monster.mainTexture = cardTex;
      mStrTex = cardName;
    }
  }

  public void SetItemName(string name)
  {
    Label_Name.text = name;
  }

  public void SetAtk(string atk)
  {
    Label_ATK.text = atk;
  }

  public void SetCost(string cost)
  {
    Label_Cost.text = cost;
  }

  public void SetHp(string hp)
  {
    Label_HP.text = hp;
  }

  public void SetOp(string strOp)
  {
    Label_Op.text = strOp;
  }

  public void SetSuper(string super)
  {
    Label_Super.text = super;
  }

  public void SetLevel(string level, bool isSpecialCard)
  {
    // Special cards hide the level label, but its text is still updated.
    Label_Lvl.enabled = !isSpecialCard;
    Label_Lvl.text = level;
  }

  public void SetOpCallback(UIEventListener.VoidDelegate opCallback)
  {
    if (OpBtn != null)
      UIEventListener.Get(OpBtn).onClick = opCallback;
  }
}
