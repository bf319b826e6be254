/*
 * Shows a ranking list in an NGUI grid by copying a hidden template item once per entry, reusing
 * copies across calls and destroying any extras. InitView looks up the child objects once; Awake
 * calls it, and callers may call it earlier. A click on the mask hides the panel and destroys
 * every copy, so the next SetData builds the list again from nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurntableRankComponent : MonoBehaviour
{
	UILabel labelTitle;
	UIGrid gridArray;
	GameObject goRankItem;
	GameObject goClickMask;
	UILabel labelSelfRank;
	/// <summary>
	/// Item copies made so far, where index i shows entry i; SetData grows and trims this list to
	/// match its input.
	/// </summary>
	List<DrawCardRankTemplate> listRank = new List<DrawCardRankTemplate>();

	/// <summary>
	/// Makes InitView run its lookups only once, even when a caller and Awake both call it.
	/// </summary>
	bool IsInitView  = false;	
	void Awake()
	{
		InitView();
	}

	public void InitView()
	{
		if(!IsInitView)
		{
			gridArray = 	transform.Find("Panel/Grid").GetComponent<UIGrid>();
			goRankItem = transform.Find("RankItemTemplate").gameObject;
			labelTitle = transform.Find("NameLabel").GetComponent<UILabel>();
			goClickMask = transform.Find("Zhezhao").gameObject;
			labelSelfRank = transform.Find("Banner/Text/NumLabel").GetComponent<UILabel>();
			if(null != goClickMask)
			{
				UIEventListener.Get(goClickMask).onClick = OnClickMask;
			}
		
			IsInitView =true;
		}
	}

	public void SetTitle(string title)
	{
		if(null != labelTitle)
		{
			labelTitle.text = title;
		}
	}

	/// <summary>
	/// Sets the player rank.
	/// </summary>
	/// <param name="numRank">Number rank."暂无排名"/数字排名</param>
	public void SetPlayerRank(string numRank)
	{
		if(null!= labelSelfRank)
		{
			labelSelfRank.text = numRank;
		}
	}


	public void SetData( List<DBDrawCardRankData> listRankData)
	{
		if(null != gridArray)
		{
			// The template is shown while it is copied, so each copy starts active; it is hidden
			// again at the end.
			NGUITools.SetActive(goRankItem,true);
			int i =0;
			for(i=0;i< listRankData.Count;i++)
			{
				DBDrawCardRankData data = listRankData[i];
				if(i >= listRank.Count)
				{
					GameObject newRankItem = NGUITools.AddChild(gridArray.gameObject, goRankItem);
					if(newRankItem != null)
					{
						// Entry 5 gets the name "105".
						newRankItem.name = ( 100+i).ToString();
						listRank.Add(newRankItem.GetComponent<DrawCardRankTemplate>());
					}
								
				}

				if(null != listRank[i])
				{
					listRank[i].Init();


					listRank[i].SetData(data);
				}
				gridArray.Reposition();	
				
			}

			// i now equals the number of entries, e.g. 8 existing copies and 5 entries destroys
			// copies 5 to 7 and trims the list to 5.
			int index1 = i;
			for(;i< listRank.Count;i++)
			{
				NGUITools.Destroy(listRank[i].gameObject);
			}
			if(listRank.Count > index1)
			{
				listRank.RemoveRange(index1,listRank.Count - index1);
				
			}
		}
		// The template is hidden even when the grid was not found.
		NGUITools.SetActive(goRankItem,false);
	}
	void OnClickMask(GameObject go)
	{
		NGUITools.SetActive(gameObject,false);
		for(int i=0;i<listRank.Count;i++)
		{
			// Copies are destroyed right away, not at the end of the frame, before the list is
			// emptied.
			NGUITools.DestroyImmediate(listRank[i].gameObject);
		}
		listRank.Clear();
	}
}
