/*
 * Holds the best-rank list. AddRankItem clones the template into the grid, activates the clone and
 * repositions the grid so the clone takes its slot, then returns it.
 */
using UnityEngine;

public class TowerRankWndBestRankComponent : MonoBehaviour
{
    
	public TowerRankItemTemplate rankItemTemplate;
    public UIGrid rankItemContainer;

    bool isRankListLoaded = false;
    public bool IsRankListLoaded
    {
        get
        {
            return isRankListLoaded;
        }
        set
        {
            isRankListLoaded = value;
        }
    }

    public TowerRankItemTemplate AddRankItem()
    {
        TowerRankItemTemplate item = NGUITools.AddChild(rankItemContainer.gameObject, rankItemTemplate.gameObject).GetComponent<TowerRankItemTemplate>();
        item.gameObject.SetActive(true);
        rankItemContainer.Reposition();
        return item;
    }
}
