/*
 * Fills one difficulty entry and the preview card of the dungeon screen from a small dungeon row.
 * SetNanDu sets the list entry's icon and SelectThisUnit its highlight. SetDungeonSingleData reads
 * the parent big row from DBdungeon.BigDungeonData, rebuilds up to three reward icons, and writes
 * the opening-days or time-left text. That text turns red when DungeonWnd.sholdShowCondition
 * reports the dungeon closed today or ended.
 */
using UnityEngine;
using System;
public class DungeonSingleUnit : MonoBehaviour
{
    public UILabel info1; //副本名称

    public UILabel info2; //Lv.等级需求


    public UILabel info3; //推荐战力



    public UISprite IConSpr;

    public UILabel infoDown;

    public UILabel infoUpon;

    public UISprite BigBackSpr; //大的背景



    /// <summary>
    /// Row last given to SetNanDu or SetDungeonSingleData; DungeonWnd reads it to send the fight
    /// request.
    /// </summary>
    public FuBenRowAttrConfInfo mySmallRow;



    public UILabel SplitText;

    public void SetDungeonSingleData(FuBenRowAttrConfInfo  thisFubenRow,GameObject SingleRewardPrefab)
    {
        // Removes reward icons from an earlier call so repeated previews don't stack them;
        // DestroyImmediate clears them before new ones are added.
        BlueRewardItemControl[] Widget = transform.GetComponentsInChildren<BlueRewardItemControl>();



        foreach (var item in Widget)
        {
            DestroyImmediate(item.gameObject);

        }

        mySmallRow = thisFubenRow;

        // A title with ^ is split. The part before goes to info1 and the part after to SplitText,
        // and info2's parent moves down 75 to make room.
        if (DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].title.Contains("^"))
        {
            string[] Str = DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].title.Split('^');
            SplitText.text= Str[1];
            info1.text = Str[0];
            info2.transform.parent.transform.localPosition = new Vector3(0, -75, 0);
               
        }
        else
        {
            SplitText.text = string.Empty;
            info1.text = DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].title;
            info2.transform.parent.transform.localPosition = new Vector3(0, 0, 0);
        }
       
        info2.text = GameApp.GetLocalization().GetText("UILocal", 28510) + thisFubenRow.playerlevel;

        info3.text = GameApp.GetLocalization().GetText("UILocal", 28511) + thisFubenRow.score.ToString();

        infoDown.text = GameApp.GetLocalization().GetText("UILocal", 28505 + (int)DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].fighttype);

        // Only the first three rewards are shown, at x = 106, 188 and 270 (82 apart), scaled to
        // 0.76.
        for (int i = 0; i < thisFubenRow.SmallRewardLi.Count; i++)
        {
            if (i < 3)
            {
                GameObject CardItem = NGUITools.AddChild(this.gameObject, SingleRewardPrefab);
                CardItem.GetComponent<BlueRewardItemControl>().Init();
                CardItem.GetComponent<BlueRewardItemControl>().SetData(thisFubenRow.SmallRewardLi[i]);
                CardItem.transform.localScale = new Vector3(0.76f, 0.76f, 1);
                CardItem.transform.localPosition = new Vector3(i * 82 + 106, 13, -2);
            }
        }
        if (DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].timetype == 0)
        {
            string ConstString = string.Empty;
            // OpenWeekStr holds the day numbers (Monday 1 to Sunday 7) that sholdShowCondition
            // decoded from openday. Each day adds its text from key 28520 plus the day, followed
            // by a comma.
            foreach (int item in DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].OpenWeekStr)
            {

                Debuger.Log(item+"single");
                ConstString = ConstString + GameApp.GetLocalization().GetText("UILocal", 28520+item)+',';
            }
           infoUpon.text=GameApp.GetLocalization().GetText("UILocal",28519)+ ConstString+ GameApp.GetLocalization().GetText("UILocal", 28520);

           // When all seven days are open, the day list is replaced by a single text.
           if (DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].OpenWeekStr.Count == 7)
           {
               infoUpon.text = GameApp.GetLocalization().GetText("UILocal", 28541);
               
           }

        }
        else
        {
            // Seconds left = opentime + holdtime hours - now, or 0 once that point has passed. For
            // example, 100000 seconds left shows 1 day (86400) and 3 hours (13600 / 3600, rounded
            // down).
            uint endtimebefore = GlobalSetting.UServerTime < DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].holdtime*3600 + DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].opentime ? DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].holdtime*3600 + DBdungeon.BigDungeonData[thisFubenRow.BigFubenID].opentime-GlobalSetting.UServerTime : 0;
            Debuger.Log(endtimebefore+ "Day" + endtimebefore / 3600 / 24+ "hour" + (endtimebefore - (endtimebefore / 3600 / 24) * 3600 * 24) / 3600);
            infoUpon.text = GameApp.GetLocalization().GetText("UILocal", 28529) + (endtimebefore / 3600 / 24).ToString() + GameApp.GetLocalization().GetText("UILocal", 50477) + ((endtimebefore - (endtimebefore / 3600 / 24) * 3600 * 24) / 3600).ToString() + GameApp.GetLocalization().GetText("UILocal", 28528);
        }

        


        DungeonWnd ParentWnd = GameApp.GetUIManager().GetWnd("DungeonWnd") as DungeonWnd;


        // Status 1 (not open today) and status 2 (ended) both prefix the red colour tag; 0 leaves
        // the text as it is.
        if (ParentWnd.sholdShowCondition(DBdungeon.BigDungeonData[thisFubenRow.BigFubenID]) == 2)//已经结束
        {

            infoUpon.text = FontMgr.FontColor_Red + infoUpon.text;
       
        }
        else if(ParentWnd.sholdShowCondition(DBdungeon.BigDungeonData[thisFubenRow.BigFubenID]) == 1)
        {
            infoUpon.text = FontMgr.FontColor_Red + infoUpon.text;
        }
        else
        {
            infoUpon.text = infoUpon.text;
        }
    }

    public void SetNanDu(FuBenRowAttrConfInfo thisFubenRow,int NanDuNum)
    {
        mySmallRow = thisFubenRow;
        IConSpr.spriteName = "NanDu" + NanDuNum;
    }

    public void SelectThisUnit(bool isLight)
    {
        if (isLight)
        {
            BigBackSpr.spriteName = "JiHuoZhuangTai";
        }
        else
        {
            BigBackSpr.spriteName = "WeiJiHuoZhuangTai";
        }
    }
}
