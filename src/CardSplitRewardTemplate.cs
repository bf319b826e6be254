/*
 * Shows a titled, scrollable list of reward rows, each with an icon, a name and a count.
 * CardSplitRewardTemplate finds its children and the two atlases once. Its SetData then turns a
 * list of CardToRewardData into rows by cloning a hidden template child, reusing rows kept from
 * earlier calls and destroying any left over. Each row is a CardRewardTemplate, whose SetData
 * writes the text and picks the sprite from the atlas chosen by mAtlas. Both classes call InitView
 * at the start of every public method, so they work even when called before Awake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row in the reward list: icon, name and count.
/// </summary>
public class CardRewardTemplate : MonoBehaviour
{
    private UISprite spriteIcon = null;
    private UILabel labelNum = null;
    private UILabel labelname = null;

    /// <summary>
    /// Set once the three child lookups have run, so later InitView calls return straight away.
    /// </summary>
    private bool viewIsInit = false;

    void Awake()
    {
        InitView();
    }

    /// <summary>
    /// Can be called before Awake runs, so it looks up its children at most once.
    /// </summary>
    public void InitView()
    {
        if (viewIsInit == false)
        {
            spriteIcon = transform.Find("SpriteIcon").GetComponent<UISprite>();
            labelNum = transform.Find("LabelNum").GetComponent<UILabel>();
            labelname = transform.Find("LabelName").GetComponent<UILabel>();

            viewIsInit = true;
        }
    }

    public void SetData(string name, string num, string icon, UIAtlas atlas)
    {
        InitView();
        // Writes nothing if any of the three components was not found on its child.
        if (spriteIcon != null && labelname != null && labelNum != null)
        {
            labelname.text = name;
            labelNum.text = num;

            spriteIcon.atlas = atlas;
            spriteIcon.spriteName = icon;
        }
    }
}

//卡牌分解奖励面板
public class CardSplitRewardTemplate : MonoBehaviour
{
    private bool viewIsInit = false;

    private UILabel wndTitle = null;
    private UIGrid awardArray = null;
    private GameObject awardTemplate = null;
    private UIAtlas itemAtlas = null;
    private UIAtlas iconAtlas = null;
    private UIPanel dragPanel = null;
    private GameObject backGroud = null;

    /// <summary>
    /// Rows built so far, where index i shows dataList[i]. The list is kept between SetData calls
    /// so rows are reused instead of rebuilt.
    /// </summary>
    private List<CardRewardTemplate> cardRewardTemplateList = new List<CardRewardTemplate>();


    void Awake()
    {
        InitView();
    }

    /// <summary>
    /// SpriteBack and RewardPanel are optional and stay null when absent. The two atlases come from
    /// AtlasManager, and a missing one is only logged, so rows drawn with it get a null atlas.
    /// </summary>
    public void InitView()
    {
        if (viewIsInit == false)
        {
            wndTitle = transform.Find("WindowTitle").GetComponent<UILabel>();
            awardArray = transform.Find("RewardPanel/Container").GetComponent<UIGrid>();
            awardTemplate = transform.Find("ItemTemplate").gameObject;

            if (transform.Find("SpriteBack") != null)
            {
                backGroud = transform.Find("SpriteBack").gameObject;
            }

            if (transform.Find("RewardPanel") != null)
            {
                dragPanel = transform.Find("RewardPanel").GetComponent<UIPanel>();
            }

            GameObject atlasObj = AtlasManager.GetInstance().GetAtlasByID("IconAtlas") as GameObject;

            if (null != atlasObj)
            {
                iconAtlas = atlasObj.GetComponent<UIAtlas>();
            }
            else
            {
                Debug.LogError("Can Not Find IconAtlas");
            }

            atlasObj = AtlasManager.GetInstance().GetAtlasByID("ItemAtlas") as GameObject;

            if (null != atlasObj)
            {
                itemAtlas = atlasObj.GetComponent<UIAtlas>();
            }
            else
            {
                Debug.LogError("Can Not Find ItemAtlas");
            }

            viewIsInit = true;
        }
    }

    public void SetTitle(string title)
    {
        InitView();
        if (wndTitle != null)
        {
            wndTitle.text = title;
        }
    }

    /// <summary>
    /// Reuses existing rows first, clones new ones for any extra entries and destroys the rest. For
    /// example, with 5 rows kept and 2 entries, rows 0 and 1 are rewritten and rows 2 to 4 are
    /// destroyed.
    /// </summary>
    public void SetData(List<CardToRewardData> dataList)
    {
        InitView();
        if (awardTemplate != null && awardArray != null)
        {
            // Three rows or fewer get a smaller background and clip area; these sizes are not set
            // back for a longer list later.
            if (dataList.Count <= 3 && backGroud != null && dragPanel != null)
            {
                // In NGUI, clipRange holds centre x, centre y, width and height. This keeps the
                // horizontal centre and width and sets the vertical centre to 57 and the height to
                // 120.
                backGroud.transform.localScale = new Vector3(452, 210, 1);
                Vector4 clipRange = dragPanel.clipRange;
                dragPanel.clipRange = new Vector4(clipRange.x, 57, clipRange.z, 120);
            }
            //先将模版显示
            awardTemplate.SetActive(true);
            // Declared outside the loop so the removal loop below starts at the first row that has
            // no entry.
            int i = 0;
            for (; i < dataList.Count; i++)
            {

                if (i >= cardRewardTemplateList.Count)
                {
                    GameObject newTemObject = NGUITools.AddChild(awardArray.gameObject, awardTemplate.gameObject);
                    // Names start at 100 so they sort in order inside the UIGrid; single digits
                    // would put 10 before 2.
                    newTemObject.name = (100 + i).ToString();
                    NGUITools.SetActive(newTemObject, true);
                    cardRewardTemplateList.Add(newTemObject.GetComponent<CardRewardTemplate>());

                }

                if (i < cardRewardTemplateList.Count)
                {
                    // Only "icon" and "item" are drawn; a row with any other atlas keeps what it
                    // showed before.
                    if (dataList[i].mAtlas.Equals("icon"))
                    {
                        cardRewardTemplateList[i].SetData(dataList[i].mName,
                            dataList[i].mNum, dataList[i].mIcon, iconAtlas);
                    }
                    else if (dataList[i].mAtlas.Equals("item"))
                    {
                        cardRewardTemplateList[i].SetData(dataList[i].mName,
                            dataList[i].mNum, dataList[i].mIcon, itemAtlas);
                    }
                }
            }

            awardArray.Reposition();

            // Collected first and removed afterwards, because removing inside the indexed loop
            // would shift the rows that are still to be visited.
            List<CardRewardTemplate> tempCRT = new List<CardRewardTemplate>();

            //多了卡牌，把多余的卡牌Template移除
            for (; i < cardRewardTemplateList.Count; i++)
            {
                tempCRT.Add(cardRewardTemplateList[i]);
            }

            foreach (CardRewardTemplate removeCTemplate in tempCRT)
            {
                // Destroyed right away so Reposition on a later call does not still count them.
                NGUITools.DestroyImmediate(removeCTemplate.gameObject);
                cardRewardTemplateList.Remove(removeCTemplate);
            }


            //再将模版隐藏
            awardTemplate.SetActive(false);
        }
    }
}

/// <summary>
/// All fields are display text. mNum is a string so it can hold a range as well as a single count.
/// </summary>
public class CardToRewardData
{
     public string mIcon;
     public string mName;
     public string mNum;
    //icon or item
     public string mAtlas;
}
