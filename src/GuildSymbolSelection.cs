/*
 * Fills the icon list and the badge list from the guild database at start and picks a first entry
 * in each: the guild's current pattern or badge, or a random entry. It focuses that entry, which
 * also updates the list's preview and selected id. One buffer collects the items added to each
 * list in turn and is cleared between the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildSymbolSelection : MonoBehaviour
{
    public UISprite sprtIconPreview = null;
    public UISprite sprtBadgePreview = null;
    public GuildSymbolSelectionList iconList = null;
    public GuildSymbolSelectionList badgeList = null;

    public bool useMyGuildSymbolAsDefault = true;

	// Use this for initialization
	void Start () 
    {
        LoadSelection();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    private void LoadSelection()
    {
        int initialSelectedItemIdx = 0;
        List<GuildSymbolSelectionItem> newAddItems = new List<GuildSymbolSelectionItem>();

        if (iconList)
        {
            DBGuild.EnumerateGuildSymbolSlectionCallBack iconListEnum = delegate(int id, string sprtName)
                                                                    {
                                                                        newAddItems.Add(iconList.AddItem(id, sprtName));
                                                                    };

            DBManager.GetDBGuild().EnumerateIconList(iconListEnum);
            // When useMyGuildSymbolAsDefault is set, the default is the guild's current pattern.
            // Otherwise a random index in [0, Count) is chosen. FindIndex returns -1 when there is
            // no match, in which case the first entry is used instead.
            initialSelectedItemIdx = useMyGuildSymbolAsDefault ? 
                                    newAddItems.FindIndex(delegate(GuildSymbolSelectionItem item) { return item.Id == GuildData.Instance().MyGuildInfo.m_pattern; })
                                    : Random.Range(0, newAddItems.Count);
            if (initialSelectedItemIdx < 0) initialSelectedItemIdx = 0;
            // The count check keeps an empty icon list from being indexed.
            if (newAddItems.Count > 0)
            {
                iconList.gridList.GetComponent<FocusOnTarget>().Focus(newAddItems[initialSelectedItemIdx].gameObject);
                // The direct call sets the selected mark, the preview sprite and CurrentSelectedId
                // for the initial entry.
                iconList.OnItemFocused(newAddItems[initialSelectedItemIdx].gameObject);
            }
        }
        newAddItems.Clear();

        if (badgeList)
        {
            DBGuild.EnumerateGuildSymbolSlectionCallBack badgeListEnum = delegate(int id, string sprtName)
            {
                newAddItems.Add(badgeList.AddItem(id, sprtName));
            };

            DBManager.GetDBGuild().EnumerateGuildBadgeList(badgeListEnum);
            // Badges follow the same rules as icons but match on m_badge, and a missing match
            // falls back to index 0.
            initialSelectedItemIdx = useMyGuildSymbolAsDefault ?
                                    newAddItems.FindIndex(delegate(GuildSymbolSelectionItem item) { return item.Id == GuildData.Instance().MyGuildInfo.m_badge; })
                                    : Random.Range(0, newAddItems.Count);
            if (initialSelectedItemIdx < 0) initialSelectedItemIdx = 0;
            badgeList.gridList.GetComponent<FocusOnTarget>().Focus(newAddItems[initialSelectedItemIdx].gameObject);
            badgeList.OnItemFocused(newAddItems[initialSelectedItemIdx].gameObject);

        }
        newAddItems.Clear();
    }
}
