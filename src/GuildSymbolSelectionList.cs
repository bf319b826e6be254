/*
 * AddItem clones the hidden template into the grid for each symbol. The grid's focus callbacks
 * show the selected mark, copy the chosen sprite to the preview and record its id.
 */
using UnityEngine;

public class GuildSymbolSelectionList : MonoBehaviour
{
    public GuildSymbolSelectionItem itemTemplate = null;
    public UISprite sprtPreview = null;
    public UIGrid gridList = null;

    /// <summary>
    /// The id stays -1 until an entry first gains focus.
    /// </summary>
    private int currentSelectedId = -1;
    public int CurrentSelectedId
    {
        get { return currentSelectedId; }
    }

	// Use this for initialization
	void Start () 
    {
        if (itemTemplate)
        {
            itemTemplate.gameObject.SetActive(false);
        }

        if (gridList)
        {
            FocusOnTarget focus = gridList.GetComponent<FocusOnTarget>();
            focus.OnItemFocused = OnItemFocused;
            focus.OnItemCancelFocused = OnItemCanceledFocus;
        }
	}
	
    /// <summary>
    /// After logging a warning, returns null when the template or the grid is not assigned; callers
    /// receive that null.
    /// </summary>
    public GuildSymbolSelectionItem AddItem(int selectionId, string sprtName)
    {
        GuildSymbolSelectionItem newItem = null;
        if (itemTemplate && gridList)
        {
            newItem = NGUITools.AddChild(gridList.gameObject, itemTemplate.gameObject).GetComponent<GuildSymbolSelectionItem>();
            newItem.goSelectedMark.SetActive(false);
            newItem.SetIcon(selectionId,sprtName);
            newItem.gameObject.SetActive(true);
            gridList.Reposition();
        }
        else
        {
            Debuger.LogWarning("Script reference settting error!!!");
        }

        return newItem;
    }

    public void OnItemFocused(GameObject item)
    {
        GuildSymbolSelectionItem check = item.GetComponent<GuildSymbolSelectionItem>();
        check.goSelectedMark.SetActive(true);

        if (sprtPreview)
        {
            // The preview copies the sprite name of the focused entry.
            sprtPreview.spriteName = check.sprtIcon.spriteName;
        }
        currentSelectedId = check.Id;

    }

    /// <summary>
    /// Only the mark is hidden here, so CurrentSelectedId keeps its value until another entry gains
    /// focus.
    /// </summary>
    private void OnItemCanceledFocus(GameObject item)
    {
        GuildSymbolSelectionItem check = item.GetComponent<GuildSymbolSelectionItem>();
        check.goSelectedMark.SetActive(false);
    }
}
