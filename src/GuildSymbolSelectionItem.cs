/*
 * Holds the selection id for one symbol entry and shows its sprite; the owning list toggles its
 * selected mark.
 */
using UnityEngine;

public class GuildSymbolSelectionItem : MonoBehaviour 
{
    public UISprite sprtIcon = null;
    public GameObject goSelectedMark = null;

    private int id;
    public int Id
    {
        get { return id; }
    }

    public void SetIcon(int iconId, string sprtName)
    {
        id = iconId;
        if (sprtIcon)
        {
            sprtIcon.spriteName = sprtName;
        }
    }
}
