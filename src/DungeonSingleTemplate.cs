/*
 * Fills one row of the dungeon list from a FuBenListRow, showing the title, open days or time
 * left, runs used, background sprite, lock mask and fight type label.
 */
using UnityEngine;
using System;

/// <summary>
/// 副本单一样式
/// 副本界面大类总表单一条目的样式
/// </summary>
public class DungeonSingleTemplate : MonoBehaviour
{
	public UILabel info1;
	public UILabel info2;
	public UILabel info3;
	public UILabel infoBottom;
	
	public UISprite forwardBack;
	
	public FuBenListRow myBigRow;
	
	public GameObject ForbitMask;
	
	public void SetDungeonSingleData(FuBenListRow thisFubenRow,GameObject SingleRewardPrefab)
	{
		ForbitMask.SetActive(false);
		myBigRow = thisFubenRow;
		
		// Only the part before the first ^ is shown as the title.
		if(thisFubenRow.title.Contains("^"))
		{
			info1.text = thisFubenRow.title.Split('^')[0];
		}
		else
		{
			info1.text = thisFubenRow.title;
		}
		
		if(thisFubenRow.timetype==0)
		{
			string weeklyStr=string.Empty;
			
			// Each entry of OpenWeekStr adds a localized day name whose key is 28520 plus the
			// entry's value. When all seven days are listed, one localized line replaces the whole
			// text.
			foreach(int i in thisFubenRow.OpenWeekStr)
			{
				Debuger.Log(i+"single");
				weeklyStr=weeklyStr+','+GameApp.GetLocalization().GetText("UILocal",28520+i);
			}
			
			info2.text = GameApp.GetLocalization().GetText("UILocal",28530)+weeklyStr;
			
			if(thisFubenRow.OpenWeekStr.Count==7)
			{
				info2.text = GameApp.GetLocalization().GetText("UILocal",28541);
			}
			
			
		}
		else
		{
			// Time left is opentime plus holdtime hours, minus server time, in seconds, and is
			// shown as days and hours. E.g. 100000 s gives 1 day and 3 hours, since the remainder
			// of 13600 divided by 3600 is truncated.
			uint timeBetween = thisFubenRow.holdtime*3600+thisFubenRow.opentime - GlobalSetting.UServerTime;
			Debuger.Log(timeBetween+"Day"+(timeBetween/86400)+"hour"+(timeBetween%86400)/3600);
			info2.text = GameApp.GetLocalization().GetText("UILocal",28529)+(timeBetween/86400).ToString()+GameApp.GetLocalization().GetText("UILocal",50477)+(timeBetween%86400/3600).ToString()+GameApp.GetLocalization().GetText("UILocal",28528);

		}
		
		// Runs used are the total minus the remaining count from DBdungeon, shown over the total;
		// e.g. times 3 with 1 remaining shows 2/3.
		info3.text = GameApp.GetLocalization().GetText("UILocal",28513) + (thisFubenRow.times-DBdungeon.everyDungeonRemain[thisFubenRow.FubenID]) +"/"+thisFubenRow.times;
		forwardBack.spriteName=thisFubenRow.pic.ToString();
		
		
		DungeonWnd dungeonWindow = GameApp.GetUIManager().GetWnd("DungeonWnd") as DungeonWnd;
		
		// Condition results 1 and 2 both replace the open-time text with the note and show the
		// lock mask. Any other result appends the note below the time text.
		if(dungeonWindow.sholdShowCondition(thisFubenRow) == 2)
		{
			info2.text = GameApp.GetLocalization().GetText("UILocal",28555)+thisFubenRow.Note;
			ForbitMask.SetActive(true);
		}
		else if(dungeonWindow.sholdShowCondition(thisFubenRow) == 1)
			{
			info2.text = GameApp.GetLocalization().GetText("UILocal",28555)+ thisFubenRow.Note ;
			
			ForbitMask.SetActive(true);
			
			}
		else
		{
			info2.text = info2.text + "\n" + GameApp.GetLocalization().GetText("UILocal",28554)+thisFubenRow.Note;
		}
		
		// The label key is 28505 offset by fighttype.
		infoBottom.text = GameApp.GetLocalization().GetText("UILocal",28505+(int)thisFubenRow.fighttype);

	}
	
	public void setGrey()
	{
	}
}
