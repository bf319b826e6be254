/*
 * Shows the rewards from splitting or restoring cards, then chooses the next window. SetCardSplit
 * and SetCardRestore each build a list of CardToRewardData rows and pass it to the template found
 * in OnOpen. SetRestoreTemp can stage one extra row, which only SetCardRestore puts at the top. A
 * click resets the staged row, closes this window and whichever of CardSplitWnd or CardRestoreWnd
 * is open, and opens SelectCardWnd unless that window's card filter now matches no card.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecylingRewardWnd : BaseWnd
{
    private string mTempIcon = string.Empty;
    private string mTempName = string.Empty;
    CardSplitRewardTemplate mRewardTemplate = null;
    private int mTempNum;

    GameObject mGoZheZhao;

    protected override void OnOpen()
    {
        // Until this runs mRewardTemplate is null, so SetRewardData and SetTitle called earlier do
        // nothing.
        mRewardTemplate = WndRootGameobject.transform.Find("CardRewardTemplate").GetComponent<CardSplitRewardTemplate>();
        mGoZheZhao = WndRootGameobject.transform.Find("ZheZhao").gameObject;
        if (null != mGoZheZhao)
        {
            // The handler goes on the window root, not on the mask, and is attached only when the
            // mask was found.
            UIEventListener.Get(WndRootGameobject).onClick = OnClickClose;
        }
        else
        {
            Debuger.LogError("Can Find ZheZhao Object");
        }
       
        GameApp.GetAudioManager().PlayUIAudio("154");
    }

   
    /// <summary>
    /// Only plays the close sound; OnClickClose does the closing through base.CloseWnd.
    /// </summary>
    public override void CloseWnd()
    {
        GameApp.GetAudioManager().PlayUIAudio("157");
        
    }
    
    
    //设置奖励的物品信息
    public void SetRewardData(List<CardToRewardData> dataList)
    {
        if (null != mRewardTemplate)
        {
            mRewardTemplate.SetData(dataList);
        }
    }

    

    /// <summary>
    /// Must be called before SetCardRestore for the row to appear; OnClickClose resets it with
    /// empty strings and 0.
    /// </summary>
    public void SetRestoreTemp(string name,string icon,int num)
    {
        mTempName = name;
        mTempIcon = icon;
        mTempNum = num;

    }

 

    public void SetCardRestore(uint scrollNum, List<uint> cardType, List<uint> cardNum)
    {
        Debuger.Log("scrollNum" + scrollNum);
        List<CardToRewardData> rewardRows = new List<CardToRewardData>();

        // The staged row needs both a name and an icon, and it is added first, so it heads the
        // list.
        if (!string.IsNullOrEmpty(mTempName) && !string.IsNullOrEmpty(mTempIcon))
        {
            CardToRewardData dataCarholder = new CardToRewardData();
            dataCarholder.mNum = mTempNum.ToString();
            dataCarholder.mName = mTempName;
            dataCarholder.mIcon = mTempIcon;
            dataCarholder.mAtlas = "icon";
            rewardRows.Add(dataCarholder);
        }

        // Lists are paired by index up to the shorter one, so 3 types and 2 counts read only two
        // pets; types without pet data are skipped.
        for (int i = 0; i < cardType.Count && i < cardNum.Count; i++)
        {
            DBPetData db = DBManager.GetDBPet().GetPetData((int)cardType[i]);

           
            if (db != null)
            {
                
                
                string rankAndName = GameApp.GetLocalization().GetText("UILocal", "50269");
                CardToRewardData data = new CardToRewardData();
                data.mNum = cardNum[i].ToString();
                data.mName = string.Format(rankAndName, db.Rank, db.Name);
                data.mIcon = db.Icon;
                data.mAtlas = "icon";
                rewardRows.Add(data);
            }
        }

        // Clearing the name and icon keeps the staged row from showing again in a later call.
        mTempName = string.Empty;
        mTempIcon = string.Empty;
        SetRewardData(rewardRows);
    }

    /// <summary>
    /// Rows come in a fixed order: scrolls, card soul, card. Scroll and soul rows need a count
    /// above zero, but the card row only needs pet data for cardIndex, so a cardNum of 0 still
    /// shows.
    /// </summary>
    public void SetCardSplit(int scrollType, int scrollNum, int chipsNum, int cardIndex, int cardNum, int cardSoul)
    {
        List<CardToRewardData> rewardRows = new List<CardToRewardData>();
        CardToRewardData data = null;
        if (scrollNum > 0)
        {
            data = new CardToRewardData();
            data.mAtlas = "item";
            data.mIcon = "suipian" + scrollType;
            // Type 15 gives key "1118", 16 gives "1119" and any other type "1130"; the icon
            // appends the type, so type 15 uses "suipian15".
            string scrollKey = "1130";
            if (scrollType == 15)
            {
                scrollKey = "1118";
            }
            else if (scrollType == 16)
            {
                scrollKey = "1119";
            }
            data.mName = GameApp.GetLocalization().GetText("UILocal", scrollKey);
            data.mNum = scrollNum.ToString();
            rewardRows.Add(data);
        }
        
        if (cardSoul > 0)
        {
            data = new CardToRewardData();
            data.mAtlas = "item";
            data.mIcon = "jianghun";
            data.mName = GameApp.GetLocalization().GetText("UILocal", "1134");
            data.mNum = cardSoul.ToString();
            rewardRows.Add(data);
        }

        
      
        DBPetData db = DBManager.GetDBPet().GetPetData(cardIndex);

      
        if (db != null)
        {
            
            string rankAndName = GameApp.GetLocalization().GetText("UILocal", "50269");
            data = new CardToRewardData();
            data.mNum = cardNum.ToString();
            data.mName = string.Format(rankAndName, db.Rank, db.Name);
            data.mIcon = db.Icon;
            data.mAtlas = "icon";
            rewardRows.Add(data);
        }

        SetRewardData(rewardRows);
    }

    public void SetTitle(string title)
    {
        if (null != mRewardTemplate)
        {
            mRewardTemplate.SetTitle(title);
        }
    }

    public void OnClickClose(GameObject go)
    {
        SetRestoreTemp(string.Empty, string.Empty, 0);
        base.CloseWnd();
        GameApp.GetUIManager().CloseWnd("RecylingRewardWnd");

        bool noCardsLeft = false;

        // Only one source window is handled; CardRestoreWnd is checked only when CardSplitWnd is
        // not open.
        if (GameApp.GetUIManager().GetWnd("CardSplitWnd").IsOpen())
        {
            
            GameApp.GetUIManager().CloseWnd("CardSplitWnd");

            // Cards still fit to split are level 1, not in a group, rank 4 or higher, and have
            // both Skill2ID and Skill3ID other than "0".
            List<ulong> baseList = new List<ulong>();
            foreach (KeyValuePair<ulong, Pet> item in CardData.Instance().GetCardDic())
            {
                if (item.Value.DBData == null)
                {
                    continue;
                }

                if (item.Value.Level == 1 && item.Value.isInGroupData() == false && item.Value.DBData.Rank >= 4
                   && !item.Value.DBData.Skill2ID.Equals("0") && !item.Value.DBData.Skill3ID.Equals("0"))
                {
                    baseList.Add(item.Key);
                }
            } 
           
            if (baseList.Count == 0)
            {
                noCardsLeft = true;
                
            }

        }
        else if (GameApp.GetUIManager().GetWnd("CardRestoreWnd").IsOpen())
        {

            GameApp.GetUIManager().CloseWnd("CardRestoreWnd");

            List<ulong> baseList = new List<ulong>();
            foreach (KeyValuePair<ulong, Pet> item in CardData.Instance().GetCardDic())
            {
                if (item.Value.DBData == null)
                {
                    continue;
                }

                // Cards still fit to restore are level 10 or higher and not in a group.
                if (item.Value.Level >=10 && item.Value.isInGroupData() == false)
                {
                    baseList.Add(item.Key);
                }
            }

            if (baseList.Count == 0)
            {
                noCardsLeft = true;

            }
        }

        // If neither window was open the flag stays false, so SelectCardWnd opens.
        if (!noCardsLeft)
        {
            GameApp.GetUIManager().OpenWnd("SelectCardWnd");
        }
    }

   
   
   
}
