/*
 * Fills one row of a reward list from a reward type, a count and an optional pet id. SetRewardInfo
 * chooses the icon sprite, a localized name and the count text, and returns a sort index.
 * SetRewardIconMode decides which of the three sprites is visible, so one row layout serves plain
 * items, cards and chips. Card and chip rewards read the pet table, using rewardExtraInfo as the
 * pet id.
 */
using UnityEngine;

public class SweepAwardItem : MonoBehaviour
{
    /// <summary>
    /// These sprite and label references are used without null checks by both methods below, so
    /// they must be set before either is called.
    /// </summary>
    public UISprite sprtCardIcon;
    public UISprite sprtCardChipIconShade;
    public UISprite sprtNormalAwardIcon;
    public UILabel lblAwardName;
    public UILabel lblAwardNum;

    RewardType rewardType = RewardType.AT_NONE;
    public RewardType RewardType
    {
        get { return rewardType; }
    }

    /// <summary>
    /// Mode 0 is a plain item icon, 1 is a card icon, 2 is a card icon with the chip shade on top.
    /// </summary>
    public void SetRewardIconMode(int mode)
    {
        sprtNormalAwardIcon.enabled = (0 == mode);
        sprtCardIcon.enabled = (1 == mode || 2 == mode);
        sprtCardChipIconShade.enabled = (2 == mode);
    }

    /// <summary>
    /// Fills the row and returns its sort index. Items use 1 to 11, chips 1000 plus (10 minus
    /// rank), cards 2000 plus (10 minus rank), so higher ranks sort first within each group. An
    /// unknown type or a missing pet row returns 0.
    /// </summary>
    public int SetRewardInfo(RewardType type, int rewardNum, int rewardExtraInfo = -1)
    {
        string iconName = string.Empty;
        string rewardName = string.Empty;
        // The count is shown exactly as given, even when the type is not handled or the pet row is
        // missing.
        string numText = rewardNum.ToString();
        int sortIndex = 0;
        // Resets to mode 0 so a reused row does not keep card sprites from an earlier type.
        SetRewardIconMode(0);
        // Filled only by the card and chip cases, which share this variable.
        DBPetData db = null;
        Debuger.Log("Add " + type + ", Num :" + rewardNum + "->" + rewardExtraInfo);
        switch(type)
        {
            case RewardType.AT_GOLD:
                sprtNormalAwardIcon.spriteName = "jinbi70";
                rewardName = GameApp.GetLocalization().GetText("UILocal","1101");
                sortIndex = 1;
                break;
            case RewardType.AT_EXP:
                sprtNormalAwardIcon.spriteName = "EXP";
                rewardName = GameApp.GetLocalization().GetText("UILocal", "20029");
                sortIndex = 2;
                break;
            // Equipment chips (3) sort ahead of this reward (4), even though this case comes first
            // here.
            case RewardType.AT_CanJuan:
                sprtNormalAwardIcon.spriteName = "canjuan";
                rewardName = GameApp.GetLocalization().GetText("UILocal", "1121");
                sortIndex = 4;
                break;
            case RewardType.AT_EquipChip:
                sprtNormalAwardIcon.spriteName = "fabaosuipian";
                rewardName = GameApp.GetLocalization().GetText("UILocal", "1122");
                sortIndex = 3;
                break;
            // Equipment tiers count down, so Lv3 (5) sorts ahead of Lv2 (6) and Lv1 (7). Crystals
            // do the same, from Lv4 (8) down to Lv1 (11).
            case RewardType.AT_EquipLv1:
                sprtNormalAwardIcon.spriteName = "chujiweizhifabao50";
                rewardName = GameApp.GetLocalization().GetText("UILocal", "1123");
                sortIndex = 7;
                break;
            case RewardType.AT_EquipLv2:
                sprtNormalAwardIcon.spriteName = "zhongjiweizhifabao50";
                rewardName = GameApp.GetLocalization().GetText("UILocal", "1124");
                sortIndex = 6;
                break;
            case RewardType.AT_EquipLv3:
                sprtNormalAwardIcon.spriteName = "gaojiweizhifabao50";
                rewardName = GameApp.GetLocalization().GetText("UILocal", "1125");
                sortIndex = 5;
                break;
            case RewardType.AT_CrystalLv1:
                sprtNormalAwardIcon.spriteName = "shuijing1";
                rewardName = GameApp.GetLocalization().GetText("UILocal", "1126");
                sortIndex = 11;
                break;
            case RewardType.AT_CrystalLv2:
                sprtNormalAwardIcon.spriteName = "shuijing2";
                rewardName = GameApp.GetLocalization().GetText("UILocal", "1127");
                sortIndex = 10;
                break;
            case RewardType.AT_CrystalLv3:
                sprtNormalAwardIcon.spriteName = "shuijing3";
                rewardName = GameApp.GetLocalization().GetText("UILocal", "1128");
                sortIndex = 9;
                break;
            case RewardType.AT_CrystalLv4:
                sprtNormalAwardIcon.spriteName = "shuijing4";
                rewardName = GameApp.GetLocalization().GetText("UILocal", "1129");
                sortIndex = 8;
                break;
            case RewardType.AT_CARD:
                SetRewardIconMode(1);
                // rewardExtraInfo is read as the pet id. If the lookup gives null, the card sprite
                // stays enabled with whatever sprite name it already had, and the name stays
                // empty.
                db = DBManager.GetDBPet().GetPetData(rewardExtraInfo);
                if (db != null)
                {
                    sprtCardIcon.spriteName = db.Icon;
                    rewardName = GameApp.GetLocalization().GetText("CardNameLocal", db.NameID);
                    // For example, a rank 5 card gives 2000 + (10 - 5) = 2005, and a rank 3 card
                    // gives 2007, so the rank 5 card sorts first.
                    sortIndex = 2000 + (10 - db.Rank);
                }
                break;
            case RewardType.AT_Chip:
                // Mode 2 is set before the lookup, so a chip with a missing pet row still shows
                // the shade.
                SetRewardIconMode(2);
                db = DBManager.GetDBPet().GetPetData(rewardExtraInfo);
                if (db != null)
                {
                    // Chip type 0 shows the card icon under the shade; other types have their own
                    // chip icon and no shade.
                    if (db.ChipType == 0)
                    {
                        SetRewardIconMode(2);
                        sprtCardIcon.spriteName = db.Icon;
                    }
                    else
                    {
                        SetRewardIconMode(1);
                        sprtCardIcon.spriteName = db.ChipIcon;
                    }
                    // The chip name is the card's localized name followed by the chip text from
                    // the UI table.
                    rewardName = GameApp.GetLocalization().GetText("CardNameLocal", db.NameID) + GameApp.GetLocalization().GetText("UILocal", "1120");
                    // For example, a rank 4 chip gives 1000 + 6 = 1006. That stays below every
                    // card index (2000 and up) and above every item index (1 to 11).
                    sortIndex = 1000 + (10 - db.Rank);
                }
                break;
            default:
                break;
        }
        // The "X" is appended even when no name was found.
        rewardName = rewardName + "X";
        // Both labels are rewritten on every call, so a reused row never shows text from an
        // earlier reward.
        lblAwardName.text = rewardName;
        lblAwardNum.text = numText;
        return sortIndex;
    }
}
