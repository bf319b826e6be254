/*
 * Fills placeholder tokens such as "@USER" or "@CARD" in a notice template with text built from a
 * flat string argument array, producing link markup for players, cards and card chips.
 * _AnalysisReplacedSpaces finds every token occurrence with its position and sorts them, so
 * arguments are consumed in the order the tokens appear. GetNoticeContent then asks
 * _GetReplaceContent for each token's text, which reads a type-specific number of arguments and
 * advances a shared cursor, and splices that text over the first remaining occurrence.
 * _IndexOfToken keeps "@CARD" from matching inside "@CARDCHIP".
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatNoticeAnalysis
{
    /// <summary>
    /// The values index replacedArr directly, so their order must match the token table the
    /// constructor fills; TOTAL is the count and the search loop bound.
    /// </summary>
    public enum ReplaceType
    {
        USER,
        CARD,
        TEXT,
        CARD_CHIP,
        BOSS,
        EQUIP,
        MAP,
        TOWER,
        CHIP,
        TUPO,
        VIP,
        TOTAL,
    }

    public class ReplaceNoticeData
    {
        public int startIndex;
        public ReplaceType replaceType = ReplaceType.TOTAL;
        public string replaceText = string.Empty;
    }

    /// <summary>
    /// Token table indexed by ReplaceType, with one entry for each of the 11 types before TOTAL.
    /// </summary>
    private string[] replacedArr = new string[11];

    private static ChatNoticeAnalysis _instance = null;

    /// <summary>
    /// Returns the stored instance, or constructs one. The constructor stores itself on first
    /// construction, so later calls return that same object.
    /// </summary>
    public static ChatNoticeAnalysis Instance
    {
        get 
        {
            if (_instance != null)
            {
                return _instance;
            }

            return new ChatNoticeAnalysis();
        }
    }
	
	/// <summary>
	/// Only the first constructed object becomes the stored instance and fills the token table.
	/// </summary>
	public ChatNoticeAnalysis()
    {
        if(_instance != null)
        {
            return;
        }

        _instance = this;

        replacedArr[0] = "@USER";
        replacedArr[1] = "@CARD";
        replacedArr[2] = "@TEXT";
        // "@CARD" is a prefix of "@CARDCHIP", so a "@CARD" search skips matches that are
        // "@CARDCHIP" tokens.
        replacedArr[3] = "@CARDCHIP";
        replacedArr[4] = "@BOSS";
        replacedArr[5] = "@EQUIP";
        replacedArr[6] = "@MAP";
        replacedArr[7] = "@TOWER";
        replacedArr[8] = "@CHIP";
        replacedArr[9] = "@TUPO";
        replacedArr[10] = "@VIP";
    }

    public void GetNoticeContent(ref string noticeContent,string[] args)
    {

        List<ReplaceNoticeData> noticeList = _AnalysisReplacedSpaces(noticeContent);
        // Shared cursor into args, advanced by each _GetReplaceContent call.
        int argsIndex = 0;

        foreach (ReplaceNoticeData replaceData in noticeList)
        {
            replaceData.replaceText = _GetReplaceContent(replaceData.replaceType, args, ref argsIndex);

            noticeContent = noticeContent.Substring(0, _IndexOfToken(noticeContent, replacedArr[(int)replaceData.replaceType])) + replaceData.replaceText + noticeContent.Substring(_IndexOfToken(noticeContent, replacedArr[(int)replaceData.replaceType]) + replacedArr[(int)replaceData.replaceType].Length);
        }

    }
	
	private List<ReplaceNoticeData> _AnalysisReplacedSpaces(string noticeContent)
    {
        List<ReplaceNoticeData> noticeList = new List<ReplaceNoticeData>();
        for (int i = 0; i < (int)ReplaceType.TOTAL; i++)
        {
            string reserveText = noticeContent;
            int realIndex = 0;
            int startIndex = 0;
            while (_Space(replacedArr[i], ref reserveText, ref realIndex))
            {
                ReplaceNoticeData data = new ReplaceNoticeData();
                data.startIndex = startIndex + realIndex;
                data.replaceType = (ReplaceType)i;
                noticeList.Add(data);
                startIndex = noticeContent.Length - reserveText.Length;
            }
        }
        // Sorting by position lines the entries up with the argument order.
        noticeList.Sort(_Compare);
        return noticeList;
    }

    /// <summary>
    /// Finds the token in reserveText, stores its index relative to that text and cuts reserveText
    /// to what follows the token, so the next call continues after it. When there is no further
    /// match it returns false and leaves both refs unchanged.
    /// </summary>
    private bool _Space(string replacedText, ref string reserveText, ref int index)
    {
        int found = _IndexOfToken(reserveText, replacedText);
        if (found < 0)
            return false;

        index = found;
        reserveText = reserveText.Substring(index + replacedText.Length);

        return true;
    }

    private int _IndexOfToken(string text, string token)
    {
        string chipToken = replacedArr[(int)ReplaceType.CARD_CHIP];
        int index = text.IndexOf(token);
        while (index >= 0 && token == replacedArr[(int)ReplaceType.CARD] && string.CompareOrdinal(text, index, chipToken, 0, chipToken.Length) == 0)
        {
            index = text.IndexOf(token, index + token.Length);
        }
        return index;
    }

    /// <summary>
    /// Orders by startIndex ascending; equal positions compare as 0.
    /// </summary>
    private int _Compare(ReplaceNoticeData data0, ReplaceNoticeData data1)
    {
        if (data0.startIndex < data1.startIndex)
        {
            return -1;
        }
        else if (data0.startIndex > data1.startIndex)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Reads one token's arguments starting at startIndex and advances it by the number consumed.
    /// USER takes 3 (name, level, link flag); CARD, CARD_CHIP and BOSS take 2 (id, link flag);
    /// TEXT, MAP, TOWER, CHIP, TUPO and VIP take 1; EQUIP takes none and yields an empty string. A
    /// link flag of exactly 1 wraps the text in anchor markup carrying the id or name as its
    /// parameter.
    /// </summary>
    private string _GetReplaceContent(ReplaceType type, string[] args, ref int startIndex)
    {

        string replacceContent = string.Empty;
        switch (type)
        {
            case ReplaceType.USER:
                {
                    string userName = args[startIndex];
                    int level = (int)System.Convert.ChangeType(args[startIndex + 1], typeof(int));
                    bool isPlayerLink = ((int)System.Convert.ChangeType(args[startIndex + 2], typeof(int))) == 1 ? true : false;
                    if (isPlayerLink)
                    {
                        // The player link parameter joins name and level with "$": name A at level
                        // 30 gives A$30.
                        replacceContent = "<a href='PlayerLink' pram='" + userName + "$" + level + "'/>" + userName + "</a>";
                    }
                    else
                    {
                        replacceContent = userName;
                    }
                    startIndex = startIndex + 3;
                    break;
                }
            case ReplaceType.CARD:
                {
                    int cardId = (int)System.Convert.ChangeType(args[startIndex], typeof(int));
                    bool isCardLink = ((int)System.Convert.ChangeType(args[startIndex + 1], typeof(int))) == 1 ? true : false;

                    DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);

                    if (isCardLink)
                    {
                        replacceContent = "<a href='CardView' pram='" + cardId + "'/>" + GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID) + "</a>";
                    }
                    else
                    {
                        replacceContent = GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID);
                    }
                    startIndex = startIndex + 2;
                    break;
                }
            case ReplaceType.TEXT:
                {
                    replacceContent = args[startIndex];
                    startIndex = startIndex + 1;
                    break;
                }
            case ReplaceType.CARD_CHIP:
                {
                    int chipId = (int)System.Convert.ChangeType(args[startIndex], typeof(int));
                    bool isChipLink = ((int)System.Convert.ChangeType(args[startIndex + 1], typeof(int))) == 1 ? true : false;

                    DBCardChipData chipData = null;

                    // A chip id missing from the chip table yields an empty string, but both
                    // arguments are still consumed, so later tokens stay aligned.
                    if (DBManager.GetDBCardChip().TryGetDBCardChipData((uint)System.Convert.ChangeType(chipId, typeof(uint)), ref chipData))
                    {
                        DBPetData petData = DBManager.GetDBPet().GetPetData((int)chipData.ID);
                        if (isChipLink)
                        {
                            replacceContent = "<a href='CardChipView' pram='" + chipId + "'/>" + GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID) + "</a>";
                        }
                        else
                        {
                            replacceContent = GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID);
                        }
                    }
                    startIndex = startIndex + 2;
                    break;
                }
            case ReplaceType.BOSS:
                {
                    int cardId = (int)System.Convert.ChangeType(args[startIndex], typeof(int));
                    bool isCardLink = ((int)System.Convert.ChangeType(args[startIndex + 1], typeof(int))) == 1 ? true : false;

                    DBPetData petData = DBManager.GetDBPet().GetPetData(cardId);

                    if (isCardLink)
                    {
                        replacceContent = "<a href='CardView' pram='" + cardId + "'/>" + GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID) + "</a>";
                    }
                    else
                    {
                        replacceContent = GameApp.GetLocalization().GetText("CardNameLocal", petData.NameID);
                    }
                    startIndex = startIndex + 2;
                    break;
                }
            case ReplaceType.EQUIP:
                {
                    break;
                }
            case ReplaceType.MAP:
                {
                    int sceneId = (int)System.Convert.ChangeType(args[startIndex],typeof(int));

                    // The map text key is 2000 plus the scene id: scene 3 reads key 2003.
                    replacceContent = GameApp.GetLocalization().GetText("UILocal", 2000 + sceneId);

                    startIndex = startIndex + 1;
                    break;
                }
            case ReplaceType.TOWER:
                {
                    int passID = (int)System.Convert.ChangeType(args[startIndex], typeof(int));

                    // The tower text key is 550000 plus the pass id: pass 12 reads key 550012.
                    replacceContent = GameApp.GetLocalization().GetText("UILocal",550000 + passID);

                    startIndex += 1;
                    break;
                }
            case ReplaceType.CHIP:
                {
                    // Only "14", "15" and "16" map to "4", "5" and "6". Any other value yields an
                    // empty string but still consumes its argument.
                    if (args[startIndex] == "14")
                    {
                        replacceContent = "4";
                    }
                    else if (args[startIndex] == "15")
                    {
                        replacceContent = "5";
                    }
                    else if (args[startIndex] == "16")
                    {
                        replacceContent = "6";
                    }
                    startIndex = startIndex + 1;
                    break;
                }
            case ReplaceType.TUPO:
                {
                    // The value is 20 times the argument plus 40: an argument of 2 gives "80".
                    replacceContent = (20 * (int)System.Convert.ChangeType(args[startIndex], typeof(int)) + 40).ToString();

                    startIndex = startIndex + 1;
                    break;
                }
            case ReplaceType.VIP:
                {
                    // An argument of 7 gives "VIP7"; Convert.ChangeType throws on input that is
                    // not numeric.
                    replacceContent = "VIP" + (int)System.Convert.ChangeType(args[startIndex], typeof(int)) + "";

                    startIndex = startIndex + 1;
                    break;
                }
            default:
                {
                    break;
                }
        }

        return replacceContent;
    }
}
