/*
 * A view with setters only for a monster row prefab. Each method writes one label or the card
 * texture and stores nothing. Awake strips any UIPanel from the row.
 */
using UnityEngine;

public class MonTemplateControl : MonoBehaviour
{
  public UITexture Tex_Monster;
  public UILabel Label_Name;
  public UILabel Label_Timestamp;
  public UILabel Label_Finder;
  public UILabel Label_HP;
  public UILabel Label_Status;
  public UILabel Label_Op;
  public UILabel Label_CardLv;
  public GameObject OpBtn;

  void Awake()
  {
    UIPanel uiPanel = gameObject.GetComponent<UIPanel>();

    if (uiPanel != null)
      Destroy(uiPanel);
  }

  public void SetTex(string cardName)
  {
    // cardName must not be null. An empty name leaves the current texture, and a missing card
    // falls back to the default card.
    if (Tex_Monster != null && cardName.Length > 0)
    {
      Texture2D cardTex = null;
      cardTex = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + cardName) as Texture2D;
      if (cardTex == null)
      {
        cardTex = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/JinGuangJieDi") as Texture2D;
      }
      Tex_Monster.mainTexture = cardTex;
    }
  }

  public void SetCardLevel(string cardLevel)
  {
    Label_CardLv.text = cardLevel;
  }

  public void SetItemName(string name)
  {
    Label_Name.text = name;
  }

  public void SetFindTime(string time)
  {
    Label_Timestamp.text = time;
  }

  public void SetFinderName(string finder)
  {
    Label_Finder.text = finder;
  }

  public void SetHPValue(uint hp, uint maxHp)
  {
    // A maxHp of 0 shows only the current value: hp 50 with maxHp 0 gives "50", and with maxHp 200
    // gives "50/200".
    if (maxHp == 0)
    {
      Label_HP.text = hp.ToString();
    }
    else
    {
      Label_HP.text = hp.ToString() + "/" + maxHp.ToString();
    }
  }

  public void SetOp(string strOp)
  {
    Label_Op.text = strOp;
  }

  public void SetStatus(string status)
  {
    Label_Status.text = status;
  }
}
