/*
 * Shows the team set bonuses in two tabs, one grouped by card rank and one by race, and greys out
 * each bonus that the current battle team does not meet yet. OnOpen wires the OK button and both
 * tabs, caches the row template and the list, and opens on the rank tab. Each tab clears the rows
 * made before, builds one row per group from the DBDuiWuTaoZhuang tables, and repositions the
 * grid. AccordTaoZhuang counts the cards in TeamWndPanel.BattleInfo that match one bonus entry,
 * and a result of 100 means the entry is met.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 套装
/// </summary>
public class DuiWuTaoZhuangWnd : BaseWnd
{
	UIGrid m_TaoZhuangListGrid;
	
	GameObject goTaoZhuangTemplate;
	
	GameObject m_TaoZhuangListRoot;
	GameObject m_goRankTab;
	GameObject m_goRaceTab;
					
	/// <summary>
	/// Rows built by the current tab, kept so that ClearTaoZhuangList can destroy them before the
	/// other tab or closing replaces them.
	/// </summary>
	List<GameObject> m_TaoZhuangList = new List<GameObject>();

	protected override void OnOpen()
	{		
		Transform btnOK = WndRootGameobject.transform.Find("OKButton");
		if (btnOK != null)
		{
			UIEventListener.Get(btnOK.gameObject).onClick = OnOKClick;
		}
		
		m_goRankTab = WndRootGameobject.transform.Find("SwitchBtn/ButtonRank").gameObject;
		if (m_goRankTab != null)
		{
			UIEventListener.Get(m_goRankTab).onSelect = OnTabSelected;
		}
		m_goRaceTab = WndRootGameobject.transform.Find("SwitchBtn/ButtonRace").gameObject;
		if (m_goRaceTab != null)
		{
			UIEventListener.Get(m_goRaceTab).onSelect = OnTabSelected;
		}
		
		
		
		// The template is found once and hidden, so it only serves as the source for clones.
		if (goTaoZhuangTemplate == null)
		{
			goTaoZhuangTemplate = WndRootGameobject.transform.Find("TaoZhuangTemplate").gameObject;
			goTaoZhuangTemplate.SetActive(false);
		}		
		
		if (null == m_TaoZhuangListRoot)
		{
			// The list root and the grid are the same object, ListPanel/List.
			m_TaoZhuangListRoot = WndRootGameobject.transform.Find("ListPanel/List").gameObject;
		}
		if (null == m_TaoZhuangListGrid)
		{
			m_TaoZhuangListGrid = WndRootGameobject.transform.Find("ListPanel/List").GetComponent<UIGrid>();
		}

		SetRankTab();
	}

	/// <summary>
	/// onSelect fires on both selection and deselection, and only the tab that becomes active
	/// rebuilds the list.
	/// </summary>
	private void OnTabSelected(GameObject go, bool active)
	{
		if (active)
		{
			if (go == m_goRankTab)
			{
				SetRankTab();
			}
			else if (go == m_goRaceTab)
			{
				SetRaceTab();
			}
		}
	}

	private void SetRankTab()
	{
		ClearTaoZhuangList();
		
		var dicTaoZhuangList = DBManager.GetDBDuiWuTaoZhuang().GetDicRank();
		foreach(List<DuiWuTaoZhuangData> group in dicTaoZhuangList.Values)
		{
			// One row per bonus group; group[0] gives the title and icon for the whole group.
			GameObject goTao = NGUITools.AddChild(m_TaoZhuangListRoot,goTaoZhuangTemplate)as GameObject;
			goTao.SetActive(true);
			goTao.transform.localPosition = new Vector3(goTao.transform.localPosition.x, goTao.transform.localPosition.y, -1);
			goTao.name = group[0].ID.ToString();
			goTao.transform.Find("TitleLbl").GetComponent<UILabel>().text = group[0].Name;
			
			// Ranks 5 and 6 share one icon per CardFlash value (0 uses the plain sprite, 1 the
			// flash sprite), and rank 6 differs only by the extra star. Any other combination
			// keeps the template's icon.
			if(group[0].Rank == 5 && group[0].CardFlash == 0 )
			{
				goTao.transform.Find("Icon/icon").GetComponent<UISprite>().spriteName = "5Xing";
				goTao.transform.Find("Icon/star").GetComponent<UISprite>().enabled = false;
			}
			else if(group[0].Rank == 5 && group[0].CardFlash == 1)
			{
				goTao.transform.Find("Icon/icon").GetComponent<UISprite>().spriteName = "5Shan";
				goTao.transform.Find("Icon/star").GetComponent<UISprite>().enabled = false;
			}
			else if(group[0].Rank == 6 && group[0].CardFlash == 0)
			{
				goTao.transform.Find("Icon/icon").GetComponent<UISprite>().spriteName = "5Xing";
				goTao.transform.Find("Icon/star").GetComponent<UISprite>().enabled = true;
			}
			else if(group[0].Rank == 6 && group[0].CardFlash == 1)
			{
				goTao.transform.Find("Icon/icon").GetComponent<UISprite>().spriteName = "5Shan";
				goTao.transform.Find("Icon/star").GetComponent<UISprite>().enabled = true;
			}
			
			goTao.transform.Find("Icon/icon").GetComponent<UISprite>().MakePixelPerfect();
			
			string strName = string.Empty;
			string strNote = string.Empty;

			// Entry i fills the labels NameN and NoteN with N = i + 1, e.g. the third entry writes
			// Name3Lbl and Note3Lbl, so a group can have no more entries than the template has
			// label pairs.
			for(int i = 0; i < group.Count; i++)
			{
				strName = "Name" + (i + 1).ToString() + "Lbl";
				strNote = "Note" + (i + 1).ToString() + "Lbl";	
			
				// Entries that are not met lose their own colour codes and are drawn grey, while
				// met entries keep their text as written in the table.
				if(AccordTaoZhuang(group[i]) != 100)
				{
					goTao.transform.Find(strName).GetComponent<UILabel>().text = FontMgr.FontColor_Grey + CommonFunc.DeleteAllColorString(group[i].note1);
					goTao.transform.Find(strNote).GetComponent<UILabel>().text = FontMgr.FontColor_Grey + CommonFunc.DeleteAllColorString(group[i].note2);
				}
				else
				{
					goTao.transform.Find(strName).GetComponent<UILabel>().text = group[i].note1;
					goTao.transform.Find(strNote).GetComponent<UILabel>().text = group[i].note2;
				}
			}
			m_TaoZhuangList.Add(goTao);
		}
		
		m_TaoZhuangListGrid.Reposition();
	}

	private void SetRaceTab()
	{
		ClearTaoZhuangList();

		var dicTaoZhuangList = DBManager.GetDBDuiWuTaoZhuang().GetDicRace();
		foreach (List<DuiWuTaoZhuangData> group in dicTaoZhuangList.Values)
		{
			GameObject goTao = NGUITools.AddChild(m_TaoZhuangListRoot, goTaoZhuangTemplate) as GameObject;
			goTao.SetActive(true);
			goTao.transform.localPosition = new Vector3(goTao.transform.localPosition.x, goTao.transform.localPosition.y, -1);
			goTao.name = group[0].ID.ToString();
			goTao.transform.Find("TitleLbl").GetComponent<UILabel>().text = group[0].Name;

			// Race rows never show the star. Races 1 to 4 choose the icon, and any other value
			// keeps the template's icon.
			goTao.transform.Find("Icon/star").GetComponent<UISprite>().enabled = false;

			if (group[0].Race	== 1)
			{
				//人
				goTao.transform.Find("Icon/icon").GetComponent<UISprite>().spriteName = "Ren";
			}
			else if (group[0].Race == 2)
			{
				//仙
				goTao.transform.Find("Icon/icon").GetComponent<UISprite>().spriteName = "Xian";
			}
			else if (group[0].Race == 3)
			{
				//佛
				goTao.transform.Find("Icon/icon").GetComponent<UISprite>().spriteName = "Fo";
			}
			else if (group[0].Race == 4)
			{
				//妖
				goTao.transform.Find("Icon/icon").GetComponent<UISprite>().spriteName = "Yao";
			}
			goTao.transform.Find("Icon/icon").GetComponent<UISprite>().MakePixelPerfect();

			string strName = string.Empty;
			string strNote = string.Empty;

			for (int i = 0; i < group.Count; i++)
			{
				strName = "Name" + (i + 1).ToString() + "Lbl";
				strNote = "Note" + (i + 1).ToString() + "Lbl";

				if (AccordTaoZhuang(group[i]) != 100)
				{
					goTao.transform.Find(strName).GetComponent<UILabel>().text = FontMgr.FontColor_Grey + CommonFunc.DeleteAllColorString(group[i].note1);
					goTao.transform.Find(strNote).GetComponent<UILabel>().text = FontMgr.FontColor_Grey + CommonFunc.DeleteAllColorString(group[i].note2);
				}
				else
				{
					goTao.transform.Find(strName).GetComponent<UILabel>().text = group[i].note1;
					goTao.transform.Find(strNote).GetComponent<UILabel>().text = group[i].note2;
				}
			}
			m_TaoZhuangList.Add(goTao);
		}

		m_TaoZhuangListGrid.Reposition();
	}

	private void ClearTaoZhuangList()
	{
		// DestroyImmediate removes the rows at once, so the Reposition call that follows in the
		// tab builders no longer counts them.
		if(m_TaoZhuangList.Count > 0)
		{
			for(int i = 0; i < m_TaoZhuangList.Count; i++)
			{
				GameObject.DestroyImmediate(m_TaoZhuangList[i]);
			}
			m_TaoZhuangList.Clear();	
		}
	}
	
	void OnOKClick(GameObject go)
	{
		ClearTaoZhuangList();
		CloseWnd();
	}
	
	/// <summary>
	/// Counts the team cards whose race matches (a Race of 0 in the entry matches any race) and
	/// whose CardFlash and Rank are at least the entry's values. It returns 100 once the count
	/// reaches num, or the count itself otherwise; e.g. with num 3, two matching cards return 2 and
	/// four return 100.
	/// </summary>
	int AccordTaoZhuang(DuiWuTaoZhuangData data)
	{
		int matchCount = 0;
		foreach(ulong id in TeamWndPanel.BattleInfo.Values)
		{
			Pet pet = CardData.Instance().GetCardByUniqueID(id);
			
			if (data.Race == 0 || pet.DBData.Race == data.Race)
			{
				if(pet.DBData.CardFlash >= data.CardFlash && pet.DBData.Rank >= data.Rank)
				{
					matchCount++;	
				}
			}
		}	
		
		if(matchCount >= data.num)
		{
			return 100;
		}
		
		return matchCount;
	}
}
