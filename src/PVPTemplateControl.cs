/*
 * Fills one row of a PVP ranking list from a PVPRankData record: the name, battle count, team rank
 * text and win percentage labels, the rank-dependent badge and background sprites, and up to three
 * pet models placed under the left, middle and right roots. SetInfo must run first, since it
 * stores the record and the list of created pets that SelectEffect and SetModelKneelDown later
 * read. SelectEffect swaps the background sprite between a resting look chosen by rank and a
 * highlight chosen by the GameObject's name. SetModelKneelDown plays a "KneelDown" clip on the
 * models and, after KneelDownTime seconds, calls KneelDownFinished on the window registered as
 * "PVPWnd".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The public references are wired in the inspector; SetInfo and SelectEffect use them without null
/// checks, so each one used must be assigned.
/// </summary>
public class PVPTemplateControl : MonoBehaviour {

    public string PlayerName;
    public UILabel PlayerNameLbl;
    public UILabel PlayerRankLbl;
    public UISprite PlayerRankSprite;

    /// <summary>
    /// The underscore-prefixed labels receive localized caption texts, while the unprefixed labels
    /// below receive the matching values.
    /// </summary>
    public UILabel _GroupRankLbl;
    public UILabel _PVPNum;
    public UILabel _WinRatio;

    public UILabel GroupRankLbl;
    public UILabel PVPNum;
    public UILabel WinRatio;

    public Transform BackRoot;
    public Transform LabelGroupRoot;
    public Transform LeftModelRoot;
    public Transform MiddleModelRoot;
    public Transform RightModelRoot;
    public Transform NameBackRoot;

    public UISprite Background;

    public UISprite LeftModel_LeftPlane;
    public UISprite LeftModel_RightPlane;
    public UISprite MiddleModel_LeftPlane;
    public UISprite MiddleModel_RightPlane;
    public UISprite RightModelModel_LeftPlane;
    public UISprite RightModeltModel_RightPlane;

    public UISprite SpriteNameBackFirstLeft;
    public UISprite SpriteNameBackFirstRight;
    public UISprite SpriteNameBackTopLeft;
    public UISprite SpriteNameBackTopRight;
    public UISprite SpriteNameBackBottomLeft;
    public UISprite SpriteNameBackBottomRight;
    public UISprite SpriteNameBackButouLeft;
    public UISprite SpriteNameBackButouRight;


    /// <summary>
    /// Holds only the pets whose instance was created. It stays null until SetInfo runs with a
    /// non-empty record, and SetModelKneelDown iterates it.
    /// </summary>
    private List<Pet> ModelList;
    private PVPRankData pvpRankData;

    /// <summary>
    /// Each slot applies its value as a uniform local scale on its model, so the middle model is
    /// drawn slightly larger than the side ones.
    /// </summary>
    private float LeftModelHeight = 100;
    private float MiddleModelHeight = 110;
    private float RightModelHeight = 100;

    /// <summary>
    /// Seconds the coroutine waits after starting the kneel animation before it notifies the
    /// window.
    /// </summary>
    private float KneelDownTime = 2;
   
    
    public void SetInfo(PVPRankData data)
    {
        // A null record or a record with an empty name hides the whole row and returns early. In
        // that case pvpRankData and ModelList keep whatever an earlier call left in them.
        if (data == null || string.IsNullOrEmpty(data.kPlayerName))
        {
            BackRoot.gameObject.SetActive(false);
            LabelGroupRoot.gameObject.SetActive(false);
            LeftModelRoot.gameObject.SetActive(false);
            MiddleModelRoot.gameObject.SetActive(false);
            RightModelRoot.gameObject.SetActive(false);

            SpriteNameBackFirstLeft.enabled = false;
            SpriteNameBackFirstRight.enabled = false;
            SpriteNameBackTopLeft.enabled = false;
            SpriteNameBackTopRight.enabled = false;
            SpriteNameBackBottomLeft.enabled = false;
            SpriteNameBackBottomRight.enabled = false;
            PlayerNameLbl.enabled = false;
            PlayerRankLbl.enabled = false;

            SpriteNameBackButouLeft.enabled = false;
            SpriteNameBackButouRight.enabled = false;
            return;
        }
        pvpRankData = data;

        // NGUI color markup is prefixed to every label text, and it switches to a different color
        // when the record belongs to the local player's role.
        string LabelColor = "[ffffff]";
        if (data.kPlayerName.Equals(GameApp.GetMainRole().PlayerName))
        {
            LabelColor = "[7eff00]";
        }
        _GroupRankLbl.text = LabelColor + GameApp.GetLocalization().GetText("UILocal", 10026);
        _PVPNum.text = LabelColor + GameApp.GetLocalization().GetText("UILocal", 10027);
        _WinRatio.text = LabelColor + GameApp.GetLocalization().GetText("UILocal", 10028);

        PlayerName = data.kPlayerName;
        PlayerNameLbl.text = LabelColor +  data.kPlayerName;
        PVPNum.text = LabelColor + data.uBattleCount;
        GroupRankLbl.text = LabelColor + DBManager.GetDBRank().GetRankString(data.nTeamScore);
        // Zero battles would divide by zero, so the row shows 100% instead.
        if (data.uBattleCount == 0)
        {
            WinRatio.text = LabelColor + "100" + "%";
        }
        else
        {
            // The int cast truncates rather than rounds. For example, 7 wins out of 9 battles
            // gives 0.777…, which becomes 77%.
            float fRatio = (float)(data.uSuccessCount) / (float)(data.uBattleCount);
            WinRatio.text = LabelColor + (int)(fRatio * 100) + "%";
        }

        // Ranks 1 to 3 hide the numeric label, show a badge sprite, and pick their own background
        // and name-back decorations.
        if (data.uRank == 1)
        {
            PlayerRankLbl.enabled = false;
            PlayerRankSprite.enabled = true;
            PlayerRankSprite.spriteName = "one";
            Background.spriteName = "jinban(9)";

            SpriteNameBackFirstLeft.enabled = true;
            SpriteNameBackFirstRight.enabled = true;

            SpriteNameBackTopLeft.enabled = false;
            SpriteNameBackTopRight.enabled = false;
            SpriteNameBackBottomLeft.enabled = false;
            SpriteNameBackBottomRight.enabled = false;

            SpriteNameBackButouLeft.spriteName = "hongbutou(9)";
            SpriteNameBackButouRight.spriteName = "hongbutou(9)";
        }
        else if (data.uRank == 2)
        {
            PlayerRankLbl.enabled = false;
            PlayerRankSprite.enabled = true;
            PlayerRankSprite.spriteName = "two";
            Background.spriteName = "yinban(9)";

            SpriteNameBackFirstLeft.enabled = false;
            SpriteNameBackFirstRight.enabled = false;

            SpriteNameBackTopLeft.enabled = true;
            SpriteNameBackTopLeft.spriteName = "dierming";
            SpriteNameBackTopLeft.MakePixelPerfect();
            SpriteNameBackTopRight.enabled = true;
            SpriteNameBackTopRight.spriteName = "dierming";
            SpriteNameBackTopRight.MakePixelPerfect();

            SpriteNameBackBottomLeft.enabled = true;
            SpriteNameBackBottomLeft.spriteName = "dierming";
            SpriteNameBackBottomLeft.MakePixelPerfect();
            SpriteNameBackBottomRight.enabled = true;
            SpriteNameBackBottomRight.spriteName = "dierming";
            SpriteNameBackBottomRight.MakePixelPerfect();

            SpriteNameBackButouLeft.spriteName = "yinbutou(9)";
            SpriteNameBackButouRight.spriteName = "yinbutou(9)";
        }
        else if (data.uRank == 3)
        {
            PlayerRankLbl.enabled = false;
            PlayerRankSprite.enabled = true;
            PlayerRankSprite.spriteName = "three";
            Background.spriteName = "tongban(9)";

            SpriteNameBackFirstLeft.enabled = false;
            SpriteNameBackFirstRight.enabled = false;

            SpriteNameBackTopLeft.enabled = true;
            SpriteNameBackTopLeft.spriteName = "tongpai";
            SpriteNameBackTopLeft.MakePixelPerfect();
            SpriteNameBackTopRight.enabled = true;
            SpriteNameBackTopRight.spriteName = "tongpai";
            SpriteNameBackTopRight.MakePixelPerfect();

            SpriteNameBackBottomLeft.enabled = true;
            SpriteNameBackBottomLeft.spriteName = "tongpai";
            SpriteNameBackBottomLeft.MakePixelPerfect();
            SpriteNameBackBottomRight.enabled = true;
            SpriteNameBackBottomRight.spriteName = "tongpai";
            SpriteNameBackBottomRight.MakePixelPerfect();

            SpriteNameBackButouLeft.spriteName = "huangbutou(9)";
            SpriteNameBackButouRight.spriteName = "huangbutou(9)";
        }
        else
        {
            // Every rank above 3 takes this branch. Neither Background nor PlayerRankSprite is
            // changed here; SelectEffect(false) later sets the resting background for these ranks.
            PlayerRankLbl.enabled = true;
            // When the rank interval lookup returns nothing for this rank, a localized text
            // replaces the rank number.
            if (string.IsNullOrEmpty(DBManager.GetDBPK().GetRankInterval(data.uRank)))
            {
                PlayerRankLbl.text = "[e2ce90]" + GameApp.GetLocalization().GetText("UILocal", "10085");
            }
            else
            {
                PlayerRankLbl.text = "[e2ce90]" + data.uRank;
            }
            SpriteNameBackFirstLeft.enabled = false;
            SpriteNameBackFirstRight.enabled = false;
            SpriteNameBackTopLeft.enabled = true;
            SpriteNameBackTopRight.enabled = true;
            SpriteNameBackBottomLeft.enabled = true;
            SpriteNameBackBottomRight.enabled = true;
        }

        // The three slots follow the same pattern. A positive card id creates a pet, parents it
        // under the slot root, positions and scales it, turns it 180 degrees around Y, moves it to
        // layer 8 and adds it to ModelList. If the instance is null, the pet is dropped and the
        // slot's planes are left untouched.
        ModelList = new List<Pet>();
        if (data.LocationCard1 > 0)
        {
            Pet LeftPet = new Pet((int)data.LocationCard1, 0);
            LeftPet.CreateInstance(GlobalSetting.Layer.NONE);
            if(LeftPet.m_ObjInstance != null)
            {
                LeftPet.m_ObjInstance.transform.parent = LeftModelRoot;
                LeftPet.m_ObjInstance.transform.localPosition = new Vector3(18, 0, -100);
                LeftPet.m_ObjInstance.transform.localScale = new Vector3(LeftModelHeight, LeftModelHeight, LeftModelHeight);
                LeftPet.m_ObjInstance.transform.localEulerAngles = new Vector3(0, 180, 0);
                // Sets this slot's two plane sprites from the pet's race and rank.
                SetModelPlane(LeftPet.DBData.Race, LeftPet.DBData.Rank, 1);

                NGUITools.SetLayer(LeftPet.m_ObjInstance, 8);
                ModelList.Add(LeftPet);
            }
        }
        else
        {
            // A card id of zero or less leaves the slot empty and hides both of its planes.
            LeftModel_LeftPlane.enabled = false;
            LeftModel_RightPlane.enabled = false;
        }

        if (data.LocationCard2 > 0)
        {
            Pet MiddlePet = new Pet((int)data.LocationCard2, 0);
            MiddlePet.CreateInstance(GlobalSetting.Layer.NONE);
            if (MiddlePet.m_ObjInstance != null)
            {
                MiddlePet.m_ObjInstance.transform.parent = MiddleModelRoot;
                MiddlePet.m_ObjInstance.transform.localPosition = new Vector3(16, 5, -100);
                MiddlePet.m_ObjInstance.transform.localScale = new Vector3(MiddleModelHeight, MiddleModelHeight, MiddleModelHeight);
                MiddlePet.m_ObjInstance.transform.localEulerAngles = new Vector3(0, 180, 0);
                SetModelPlane(MiddlePet.DBData.Race, MiddlePet.DBData.Rank, 2);

                NGUITools.SetLayer(MiddlePet.m_ObjInstance, 8);
                ModelList.Add(MiddlePet);
            }
        }
        else
        {
            MiddleModel_LeftPlane.enabled = false;
            MiddleModel_RightPlane.enabled = false;
        }

        if (data.LocationCard3 > 0)
        {
            Pet RightPet = new Pet((int)data.LocationCard3, 0);
            RightPet.CreateInstance(GlobalSetting.Layer.NONE);
            if (RightPet.m_ObjInstance != null)
            {
                RightPet.m_ObjInstance.transform.parent = RightModelRoot;
                RightPet.m_ObjInstance.transform.localPosition = new Vector3(-6, 0, -100);
                RightPet.m_ObjInstance.transform.localScale = new Vector3(RightModelHeight, RightModelHeight, RightModelHeight);
                RightPet.m_ObjInstance.transform.localEulerAngles = new Vector3(0, 180, 0);
                SetModelPlane(RightPet.DBData.Race, RightPet.DBData.Rank, 3);

                NGUITools.SetLayer(RightPet.m_ObjInstance, 8);
                ModelList.Add(RightPet);
            }
        }
        else
        {
            RightModelModel_LeftPlane.enabled = false;
            RightModeltModel_RightPlane.enabled = false;
        }
    }

    /// <summary>
    /// Passing false restores the resting background for the stored rank. Passing true applies a
    /// highlight.
    /// </summary>
    public void SelectEffect(bool bSelect)
    {
        // When no record has been stored, even a false argument falls through to the highlight
        // branch below.
        if (!bSelect && pvpRankData != null)
        {
            if (pvpRankData.uRank == 1)
            {
                Background.spriteName = "jinban(9)";
            }
            else if (pvpRankData.uRank == 2)
            {
                Background.spriteName = "yinban(9)";
            }
            else if (pvpRankData.uRank == 3)
            {
                Background.spriteName = "tongban(9)";
            }
            else
            {
                Background.spriteName = "lanban(9)";
            }
            return;
        }
        
        // The highlight is chosen by the GameObject's name, not by uRank. The name "0" leaves the
        // background unchanged, "1" to "3" get their own highlight sprites, and any other name
        // gets the remaining one.
        if(this.gameObject.name.Equals("0"))
        {
        }
        else if (this.gameObject.name.Equals("1"))
        {
            Background.spriteName = "jinguang";
        }
        else if (this.gameObject.name.Equals("2"))
        {
            Background.spriteName = "yinguang";
        }
        else if (this.gameObject.name.Equals("3"))
        {
            Background.spriteName = "tongguang";
        }
        else
        {
            Background.spriteName = "LanSeXuanZhong";
        }
    }

    /// <summary>
    /// ModelList must have been created by SetInfo first. The coroutine is started even when no
    /// model plays the clip, so the window is always notified.
    /// </summary>
    public void SetModelKneelDown()
    {
        for (int i = 0; i < ModelList.Count; i++)
        {
            // Models without an Animation component or without a "KneelDown" clip are skipped.
            if (ModelList[i].m_ObjInstance.GetComponent<Animation>() != null &&
                ModelList[i].m_ObjInstance.GetComponent<Animation>().GetClip("KneelDown") != null)
            {
                ModelList[i].m_ObjInstance.GetComponent<Animation>().CrossFade("KneelDown");
            }
        }
        StartCoroutine(_SetModelKneelDown());
    }

    /// <summary>
    /// After the wait, the coroutine fetches the window by name, casts it to PVPWnd, and calls
    /// KneelDownFinished once for each call to SetModelKneelDown on this row.
    /// </summary>
    IEnumerator _SetModelKneelDown()
    {
        yield return new WaitForSeconds(KneelDownTime);

        PVPWnd pvpWnd = GameApp.GetUIManager().GetWnd("PVPWnd") as PVPWnd;
        pvpWnd.KneelDownFinished();
        yield break;
    }

    /// <summary>
    /// Builds the plane sprite name from a localized text keyed by 1004 plus Race, followed by a
    /// number derived from Rank. For example, Race 2 and Rank 3 give the text for key 1006 followed
    /// by "2". Rank 1 and Rank 2 both end in "1". ModelPos values other than 1 to 3 change nothing.
    /// </summary>
    private void SetModelPlane(int Race, int Rank, int ModelPos)
    {
        string spstr = GameApp.GetLocalization().GetText("UILocal", (1004 +  Race));
        if (Rank == 1)
        {
            spstr += "1";
        }
        else
        {
            spstr += (Rank - 1);
        }

        switch (ModelPos)
        {
            case 1:
                LeftModel_LeftPlane.spriteName = spstr;
                LeftModel_RightPlane.spriteName = spstr;
                break;
            case 2:
                MiddleModel_LeftPlane.spriteName = spstr;
                MiddleModel_RightPlane.spriteName = spstr;
                break;
            case 3:
                RightModelModel_LeftPlane.spriteName = spstr;
                RightModeltModel_RightPlane.spriteName = spstr;
                break;
        }
    }
}
