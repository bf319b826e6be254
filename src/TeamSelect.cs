/*
 * Summarises one team slot: InitList adds pets and accumulates HP, attack and cost, then Init
 * fills the labels for a filled slot, while NoDateInit fills them for an empty one. The HP, attack
 * and fabao labels are placed by the digit count of the numbers before them. Init also adds the
 * slot's totals to TeamWndPanel when that instance exists, and TempBigger swaps the background
 * sprite by a flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamSelect : MonoBehaviour
{
    public UILabel Info;

    public UILabel HP;

    public UILabel ATK;

    public UILabel battleValue;

    public UILabel PetHpLabel;

    public UILabel PetAtkLabel;

    public UILabel fabaoLabel1;

    public UILabel fabaoLabel2;

    public UISprite CardBackGround;

    public string teamPicture;

    private int sumHp;

    private int sumATK;

    public int sumInfo;

    private int sumCost;

    private int petSumHp;

    private int petSumAtk;

    public Dictionary<int, Pet> Petli = new Dictionary<int, Pet>();

    public void Init(int fabaoHp = 0, int fabaoAtk = 0)
    {
        // Battle value comes from DBManager's rank string for the map of slot index to net object
        // ID; with no pets it is 0.
        if (Petli.Count > 0)
        {
            Dictionary<int, ulong> dictionary = new Dictionary<int, ulong>();
            foreach (KeyValuePair<int, Pet> item in Petli)
            {
                dictionary.Add(item.Key, item.Value.m_NetObjectID);
            }
            battleValue.text = FontMgr.FontColor_EggGold + DBManager.GetDBRank().GetRankStringByTempList(dictionary);
        }
        else
        {
            battleValue.text = FontMgr.FontColor_EggGold + "0";
        }
        CardBackGround.spriteName = "bj_" + teamPicture + "team";
        Info.text = "(" + sumInfo + "/3)";
        PetHpLabel.text = petSumHp.ToString();
        PetAtkLabel.text = petSumAtk.ToString();
        // Each digit shifts the bonus label 12 units right, e.g. petSumHp 1234 puts HP at x = -148
        // + 48 = -100.
        HP.transform.localPosition = new Vector3(-148 + 12 * petSumHp.ToString().Length, 0f, -2f);
        ATK.transform.localPosition = new Vector3(117 + 12 * petSumAtk.ToString().Length, 0f, -2f);
        HP.text = "+" + fabaoHp;
        ATK.text = "+" + fabaoAtk;
        // The fabao labels sit (digits + 1) * 11 + 5 past HP and ATK, one extra character for the
        // leading plus; fabaoHp 50 gives 38.
        fabaoLabel1.transform.localPosition = HP.transform.localPosition + new Vector3((fabaoHp.ToString().Length + 1) * 11 + 5, 0f, 0f);
        fabaoLabel2.transform.localPosition = ATK.transform.localPosition + new Vector3((fabaoAtk.ToString().Length + 1) * 11 + 5, 0f, 0f);
        if ((bool)TeamWndPanel.Instance)
        {
            // Each call adds to the panel's totals again, so the totals depend on how many times
            // Init runs.
            TeamWndPanel.Instance.ALlsumATK += sumATK;
            TeamWndPanel.Instance.AllsumHP += sumHp;
            TeamWndPanel.Instance.AllsumCost += sumCost;
        }
    }

    public void NoDateInit(int fabaoHp = 0, int fabaoAtk = 0)
    {
        // Resets only the pet HP and attack sums; Petli, sumInfo and sumCost keep their values.
        CardBackGround.spriteName = "lanhuisediban(9)";
        Info.text = string.Empty;
        petSumHp = 0;
        petSumAtk = 0;
        PetHpLabel.text = petSumHp.ToString();
        PetAtkLabel.text = petSumAtk.ToString();
        HP.transform.localPosition = new Vector3(-148 + 12 * petSumHp.ToString().Length, 0f, -2f);
        ATK.transform.localPosition = new Vector3(117 + 12 * petSumAtk.ToString().Length, 0f, -2f);
        HP.text = "+" + fabaoHp;
        ATK.text = "+" + fabaoAtk;
        fabaoLabel1.transform.localPosition = HP.transform.localPosition + new Vector3((fabaoHp.ToString().Length + 1) * 11 + 5, 0f, 0f);
        fabaoLabel2.transform.localPosition = ATK.transform.localPosition + new Vector3((fabaoAtk.ToString().Length + 1) * 11 + 5, 0f, 0f);
        battleValue.text = FontMgr.FontColor_EggGold + "0";
    }

    public void InitList(int index, Pet TempPet)
    {
        // Dictionary.Add throws if index is already present, so each slot index can be filled
        // once.
        Petli.Add(index, TempPet);
        sumInfo++;
        int addAtk = 0;
        int addHp = 0;
        List<int> Skillid = new List<int>();
        // Degree bonuses are added only when IsDegree is 1; the skill list is filled but not used
        // here.
        if (TempPet.DBData.IsDegree == 1)
        {
            CardDegreeData.Instance().GetTotalAddValue((uint)TempPet.DBData.ID, ref addHp, ref addAtk, ref Skillid, false);
        }
        petSumHp += TempPet.PropertyValue.HP + addHp;
        petSumAtk += TempPet.PropertyValue.ATK + addAtk;
        sumCost += TempPet.DBData.Cost;
    }

    public void TempBigger(bool isSHow)
    {
        if (isSHow)
        {
            CardBackGround.spriteName = "LiTiDiBanXuanZhongTai";
        }
        else
        {
            CardBackGround.spriteName = "LiTiDiBan";
        }
    }
}
