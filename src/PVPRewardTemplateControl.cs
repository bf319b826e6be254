/*
 * Fills one ranking-reward row from a DBPVPRewardData entry. SetInfo first picks the row's look
 * from the entry's top and bottom ranks. It then builds up to three reward items through
 * _TryConvertToItem and hands each one to an IconTemplate. Every icon's click is wired to
 * _ClickPreview, which opens the shared preview window for the clicked card id. SetInfo uses its
 * scene fields with no null checks, so each field it touches must be assigned in the inspector.
 */
using UnityEngine;

/// <summary>
/// One ranking-reward row: it shows a medal for ranks 1 to 3, a number or range for other ranks,
/// and up to three reward icons.
/// </summary>
public class PVPRewardTemplateControl : MonoBehaviour
{
    public Transform LeftCardRoot;
    public Transform MiddleCardRoot;
    public Transform RightCardRoot;

    public UISprite LeftNoCardBack;
    public UISprite LeftCardSprite;
    public UILabel LeftCardXLbl;
    public UILabel LeftCardRewardNumLbl;
    public UISprite LeftFragmentMask;

    public UISprite MiddleNoCardBack;
    public UISprite MiddleCardSprite;
    public UILabel MiddleCardRewardNumLbl;
    public UILabel MiddleCardXLbl;
    public UISprite MiddleFragmentMask;

    public UISprite RightNoCardBack;
    public UISprite RightCardSprite;
    public UILabel RightCardRewardNumLbl;
    public UILabel RightCardXLbl;
    public UISprite RightFragmentMask;

    /// <summary>
    /// For ranks 1 to 3, SetInfo shows PlayerRankSprite and hides RankNumLabel. For every other
    /// rank it enables RankNumLabel and leaves PlayerRankSprite unchanged.
    /// </summary>
    public UISprite PlayerRankSprite;
    public UILabel RankNumLabel;

    public Transform BackRoot;
    public Transform LabelGroupRoot;
    public Transform NameBackRoot;
    public UISprite Background;
    public UISprite SpriteNameBackFirstLeft;
    public UISprite SpriteNameBackFirstRight;
    public UISprite SpriteNameBackTopLeft;
    public UISprite SpriteNameBackTopRight;
    public UISprite SpriteNameBackBottomLeft;
    public UISprite SpriteNameBackBottomRight;

    public IconTemplate LIcon;
    public IconTemplate MIcon;
    public IconTemplate RIcon;

    public void SetInfo(DBPVPRewardData data)
    {
        // A null entry hides the whole row; the reward icons are left untouched.
        if (data == null)
        {
            BackRoot.gameObject.SetActive(false);
            LabelGroupRoot.gameObject.SetActive(false);
            SpriteNameBackFirstLeft.enabled = false;
            SpriteNameBackFirstRight.enabled = false;
            SpriteNameBackTopLeft.enabled = false;
            SpriteNameBackTopRight.enabled = false;
            SpriteNameBackBottomLeft.enabled = false;
            SpriteNameBackBottomRight.enabled = false;
            return;
        }

        // A single rank (top equals bottom) uses a medal only for 1, 2 and 3. Other ranks show a
        // number, for example 7 shows as "7" and 11 to 20 shows as "11-20".
        if (data.top == data.bottom)
        {
            // The outer test already makes bottom equal top, so the extra checks on bottom change
            // nothing and only top picks the medal.
            if (data.top == 1 && data.bottom == 1)
            {
                // Rank 1 alone uses the First name-back pair and hides the four corner sprites.
                // Ranks 2 and 3 do the reverse and give all four corners their own sprite name.
                Background.spriteName = "jinban(9)";
                SpriteNameBackFirstLeft.enabled = true;
                SpriteNameBackFirstRight.enabled = true;
                SpriteNameBackTopLeft.enabled = false;
                SpriteNameBackTopRight.enabled = false;
                SpriteNameBackBottomLeft.enabled = false;
                SpriteNameBackBottomRight.enabled = false;
                RankNumLabel.enabled = false;
                PlayerRankSprite.enabled = true;
                PlayerRankSprite.spriteName = "one";
            }
            else if (data.top == 2 && data.bottom == 2)
            {
                Background.spriteName = "yinban(9)";
                SpriteNameBackFirstLeft.enabled = false;
                SpriteNameBackFirstRight.enabled = false;
                SpriteNameBackTopLeft.enabled = true;
                SpriteNameBackTopLeft.spriteName = "dierming";
                SpriteNameBackTopRight.enabled = true;
                SpriteNameBackTopRight.spriteName = "dierming";
                SpriteNameBackBottomLeft.enabled = true;
                SpriteNameBackBottomLeft.spriteName = "dierming";
                SpriteNameBackBottomRight.enabled = true;
                SpriteNameBackBottomRight.spriteName = "dierming";
                RankNumLabel.enabled = false;
                PlayerRankSprite.enabled = true;
                PlayerRankSprite.spriteName = "two";
            }
            else if (data.top == 3 && data.bottom == 3)
            {
                Background.spriteName = "tongban(9)";
                SpriteNameBackFirstLeft.enabled = false;
                SpriteNameBackFirstRight.enabled = false;
                SpriteNameBackTopLeft.enabled = true;
                SpriteNameBackTopLeft.spriteName = "tongpai";
                SpriteNameBackTopRight.enabled = true;
                SpriteNameBackTopRight.spriteName = "tongpai";
                SpriteNameBackBottomLeft.enabled = true;
                SpriteNameBackBottomLeft.spriteName = "tongpai";
                SpriteNameBackBottomRight.enabled = true;
                SpriteNameBackBottomRight.spriteName = "tongpai";
                RankNumLabel.enabled = false;
                PlayerRankSprite.enabled = true;
                PlayerRankSprite.spriteName = "three";
            }
            else
            {
                // This branch leaves Background and PlayerRankSprite alone, so they keep whatever
                // state they already had.
                SpriteNameBackFirstLeft.enabled = false;
                SpriteNameBackFirstRight.enabled = false;
                SpriteNameBackTopLeft.enabled = true;
                SpriteNameBackTopRight.enabled = true;
                SpriteNameBackBottomLeft.enabled = true;
                SpriteNameBackBottomRight.enabled = true;
                RankNumLabel.enabled = true;
                // "[e2ce90]" is an NGUI colour tag, so the label draws the rank number in that
                // colour and the tag itself is not shown.
                RankNumLabel.text = "[e2ce90]" + data.top.ToString();
            }
        }
        else
        {
            // This branch runs whenever top differs from bottom. The two values are not ordered
            // first, so top 20 and bottom 11 would show as "20-11".
            SpriteNameBackFirstLeft.enabled = false;
            SpriteNameBackFirstRight.enabled = false;
            SpriteNameBackTopLeft.enabled = true;
            SpriteNameBackTopRight.enabled = true;
            SpriteNameBackBottomLeft.enabled = true;
            SpriteNameBackBottomRight.enabled = true;
            RankNumLabel.enabled = true;
            RankNumLabel.text = "[e2ce90]" + data.top.ToString() + "-" + data.bottom.ToString();
        }

        // A new item is built for each slot because _TryConvertToItem appends to paramList and
        // does not clear it.
        DBRewardRuleItemData leftData = new DBRewardRuleItemData();
        LIcon.Init();
        // OnClick takes a uint, which matches the card id parameter of _ClickPreview.
        LIcon.OnClick = _ClickPreview;
        // A slot whose num is 0 or less shows an empty icon.
        if (_TryConvertToItem(data.type1, data.cardid1, data.num1, ref leftData))
        {
            LIcon.SetData(leftData, string.Empty);
        }
        else
        {
            LIcon.SetData(null, string.Empty);
        }

        DBRewardRuleItemData middleData = new DBRewardRuleItemData();
        MIcon.Init();
        MIcon.OnClick = _ClickPreview;
        if (_TryConvertToItem(data.type2, data.cardid2, data.num2, ref middleData))
        {
            MIcon.SetData(middleData, string.Empty);
        }
        else
        {
            MIcon.SetData(null, string.Empty);
        }

        // Here Init and OnClick run before the item is created, unlike the left and middle slots.
        // The order does not matter, because the item is only read by SetData.
        RIcon.Init();
        RIcon.OnClick = _ClickPreview;
        DBRewardRuleItemData rightData = new DBRewardRuleItemData();
        if (_TryConvertToItem(data.type3, data.cardid3, data.num3, ref rightData))
        {
            RIcon.SetData(rightData, string.Empty);
        }
        else
        {
            RIcon.SetData(null, string.Empty);
        }
    }

    private void _ClickPreview(uint cardID)
    {
        // The preview opens at the topmost layer so it appears above this row's window.
        GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);
        // The result is cast with "as", so this relies on the window registered as "PreviewWnd"
        // being a PreviewWnd.
        PreviewWnd wnd = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
        // The uint card id is cast to int, so an id above int.MaxValue would arrive as a negative
        // number.
        wnd.PreviewDBInit((int)cardID, false);
        wnd.InitWndStr("PVPWnd", "PVPWnd", "PVPWnd");
    }

    /// <summary>
    /// paramList holds [id, num] when id is greater than 0 and only [num] otherwise. For example
    /// type 2, id 0, num 500 gives type 2 with [500]. The type is cast to a byte, so values above
    /// 255 wrap around.
    /// </summary>
    private bool _TryConvertToItem(int type, int id, int num, ref DBRewardRuleItemData itemData)
    {
        // A zero or negative num leaves itemData untouched, so the caller's new item keeps its
        // default type and an empty paramList.
        if (num > 0)
        {
            itemData.type = (byte)type;
            if (id > 0)
                itemData.paramList.Add(id);
            itemData.paramList.Add(num);
            return true;
        }
        return false;
    }

}
