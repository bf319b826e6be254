/*
 * Shows reward entries in an NGUI grid using the same copy-reuse scheme as the rank list. InitView
 * finds the grid, template and mask once, and Awake calls it. SetReward fills, reuses or trims the
 * copies to match its input. A click on the mask hides the panel and destroys every copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurntableRewardComponent : MonoBehaviour
{
	UILabel labelTitle;
	UIGrid gridArray;
	GameObject goRankItem;
	GameObject goClickMask;

	/// <summary>
	/// Item copies made so far, where index i shows entry i.
	/// </summary>
	List<DrawCardRewardTemplate> listReward = new List<DrawCardRewardTemplate>();
	bool IsInitView  = false;
	// Use this for initialization
	void Awake()
	{
		InitView();
	}
	public void SetTitle(string title)
	{
		if(null != labelTitle)
		{
			labelTitle.text = title;
		}
	}


	public void SetReward( List<DBDrawCardData> listRewardData)
	{
		if(null != gridArray)
		{
			Debuger.Log("SetReward(List<DBDrawCardData> listRewardData)"+listRewardData.Count);
			// The template is shown while it is copied, so each copy starts active; it is hidden
			// again at the end.
			NGUITools.SetActive(goRankItem,true);
			int i =0;
			for(i=0;i< listRewardData.Count;i++)
			{
				DBDrawCardData data = listRewardData[i];
				if(i >= listReward.Count)
				{
					Debuger.Log(" GameObject newRankItem = NGUITools.AddChild(gridArray.gameObject, goRankItem);");

					GameObject newRankItem = NGUITools.AddChild(gridArray.gameObject, goRankItem);
					if(newRankItem != null)
					{
						// Entry 2 gets the name "102".
						newRankItem.name = ( 100+i).ToString();
					listReward.Add(newRankItem.GetComponent<DrawCardRewardTemplate>());
					}

				}

				if(null != listReward[i])
				{
					listReward[i].Init();

					listReward[i].SetData(data);
				}
				gridArray.Reposition();
			}
			
			// i now equals the number of entries; copies from this index up have no data, e.g. 6
			// copies and 4 entries destroys copies 4 and 5.
			int index1 = i;
			for(;i< listReward.Count;i++)
			{
				NGUITools.Destroy(listReward[i].gameObject);
			}
			if(listReward.Count > index1)
			{
				listReward.RemoveRange(index1,listReward.Count - index1);
				
			}
		}
		NGUITools.SetActive(goRankItem,false);
	}
	public void InitView()
	{
		if(!IsInitView)
		{
			gridArray = 	transform.Find("Panel/Grid").GetComponent<UIGrid>();
			goRankItem = transform.Find("RewardItemTemplate").gameObject;
			labelTitle = transform.Find("NameLabel").GetComponent<UILabel>();
			goClickMask = transform.Find("Zhezhao").gameObject;
			// A click on the mask child hides this panel.
			UIEventListener.Get(goClickMask).onClick = OnClickMask;
			IsInitView =true;
		}
	}

	void OnClickMask(GameObject go)
	{
		NGUITools.SetActive(gameObject,false);
		for(int i=0;i<listReward.Count;i++)
		{
			// Copies are destroyed right away, before the list is emptied.
			NGUITools.DestroyImmediate(listReward[i].gameObject);
		}
		listReward.Clear();
	}
}
