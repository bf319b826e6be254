/*
 * Loads team set-bonus rows from an XML table and applies them to one pet's attack and HP.
 * LoadData parses the asset within the call and appends every row to a flat list. It also groups
 * each row by TaoZhuangID into one of two dictionaries, chosen by whether its Race is 0.
 * ComputeTaoZhuangAttackHpValue walks the flat list on every call, counting for each row the
 * battle pets that meet its race, rank and CardFlash thresholds, and adds that row's bonus when
 * enough pets qualify.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class DuiWuTaoZhuangData
{
    public int ID;
    public int TaoZhuangID;
    public string Name;
    public int Rank;
    public int Race;
    public int CardFlash;
    public int num;
    public int ATK_Add1;
    public int HP_Add1;
    public int ATK_Add2;
    public int HP_Add2;
    public int ATK_Add3;
    public int HP_Add3;
    public int ATK_Add4;
    public int HP_Add4;
    public string note1;
    public string note2;
    public int AccordNum;   // 每次套装计算 符合条件的宠物数量
}

public class DBDuiWuTaoZhuang
{
    /// <summary>
    /// Every loaded row in file order. It backs GetDuiWuTaoZhuang, GetList and the bonus
    /// calculation.
    /// </summary>
    private List<DuiWuTaoZhuangData> m_listTaoZhuang = new List<DuiWuTaoZhuangData>();
    /// <summary>
    /// Rows with Race 0, grouped by TaoZhuangID in file order.
    /// </summary>
    private Dictionary<int, List<DuiWuTaoZhuangData>> m_dicRank = new Dictionary<int, List<DuiWuTaoZhuangData>>();
    /// <summary>
    /// Rows with a non-zero Race, grouped by TaoZhuangID in file order.
    /// </summary>
    private Dictionary<int, List<DuiWuTaoZhuangData>> m_dicRace = new Dictionary<int, List<DuiWuTaoZhuangData>>();

    public DBDuiWuTaoZhuang()
    {
    }

    /// <summary>
    /// Linear search that returns the first row with the given ID, or null if none matches.
    /// </summary>
    public DuiWuTaoZhuangData GetDuiWuTaoZhuang(int id)
    {
        DuiWuTaoZhuangData data = null;
        for (int i = 0; i < m_listTaoZhuang.Count; i++)
        {
            if (id == m_listTaoZhuang[i].ID)
            {
                data = m_listTaoZhuang[i];
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// Returns the internal list itself, so a caller's changes to it alter what this class uses.
    /// GetDicRank and GetDicRace below hand out their dictionaries the same way.
    /// </summary>
    public List<DuiWuTaoZhuangData> GetList()
    {
        return m_listTaoZhuang;
    }

    public Dictionary<int, List<DuiWuTaoZhuangData>> GetDicRank()
    {
        return m_dicRank;
    }
    public Dictionary<int, List<DuiWuTaoZhuangData>> GetDicRace()
    {
        return m_dicRace;
    }

    /// <summary>
    /// Adds into attack and hp without resetting them, so callers pass in running totals. For each
    /// row, a battle pet counts if it resolves through CardData, its Race matches the row's (any
    /// race when the row's is 0), and its CardFlash and Rank are at least the row's. If the count
    /// reaches num, bonus slot k is added, where k is currentPet's race, provided the row's Race is
    /// 0 or k. For example, a row with Race 2, Rank 3 and num 2, two race-2 battle pets of Rank 3
    /// and 5, and a race-2 current pet adds ATK_Add2 and HP_Add2.
    /// </summary>
    public void ComputeTaoZhuangAttackHpValue(Dictionary<int, ulong> battlePets,Pet currentPet, ref int attack, ref int hp)
    {
        int nRank;
        int nCardFlash;

        int taoZhuangNum = 0;
        for (int i = 0; i < m_listTaoZhuang.Count; i++)
        {
            // Reset per row, so each row counts qualifying pets on its own and one pet can count
            // toward several rows.
            taoZhuangNum = 0;
            
            foreach (KeyValuePair<int, ulong> kvp in battlePets)
            {
                // Pets that cannot be resolved from their unique ID are skipped and do not count.
                Pet pet = CardData.Instance().GetCardByUniqueID(kvp.Value);
                if (pet == null)
                {
                    continue;
                }
                if (m_listTaoZhuang[i].Race != 0 && pet.DBData.Race != m_listTaoZhuang[i].Race) // 对于指定属性的宠物来说，当宠物阵中的属性等于指定属性时，做累加操作
                {
                    continue;
                }
              
                nRank = pet.DBData.Rank;
                nCardFlash = pet.DBData.CardFlash;

                if (nCardFlash < m_listTaoZhuang[i].CardFlash)
                {
                    continue;
                }
                if (nRank < m_listTaoZhuang[i].Rank)
                {
                    continue;
                }

                taoZhuangNum += 1; // 记录大阵中符合条件的宠物数量
            }

            // A row with num 0 applies even when no battle pet qualifies. currentPet is only
            // dereferenced once a row qualifies, and a current pet race outside 1 to 4 receives
            // nothing.
            if (taoZhuangNum >= m_listTaoZhuang[i].num)   //当阵中符合条件的宠物数量大于等于表格中要求的宠物数量时做属性加成计算
            {
                if (m_listTaoZhuang[i].Race == 0) // 对于所有属性来说，根据当前宠物的属性做单属性判断，后做属性加成
                {
                    if (currentPet.DBData.Race == 1)  // 第一属性--金系
                    {
                        attack += m_listTaoZhuang[i].ATK_Add1;
                        hp += m_listTaoZhuang[i].HP_Add1;
                    }
                    if (currentPet.DBData.Race==2)  // 第二属性--木系
                    {
                        attack += m_listTaoZhuang[i].ATK_Add2;
                        hp += m_listTaoZhuang[i].HP_Add2;
                    }

                    if (currentPet.DBData.Race == 3) // 第三属性--水系
                    {
                        attack += m_listTaoZhuang[i].ATK_Add3;
                        hp += m_listTaoZhuang[i].HP_Add3;
                    }

                    if (currentPet.DBData.Race == 4)  // 第四属性--火系
                    {
                        attack += m_listTaoZhuang[i].ATK_Add4;
                        hp += m_listTaoZhuang[i].HP_Add4;
                    }
                        
                }
                else if (m_listTaoZhuang[i].Race == 1) // 对于指定属性来说，根据对应的属性做单属性加成，后做属性加成
                {
                    if (currentPet.DBData.Race == 1)
                    {
                        attack += m_listTaoZhuang[i].ATK_Add1;
                        hp += m_listTaoZhuang[i].HP_Add1;
                    }
                }
                else if (m_listTaoZhuang[i].Race == 2)
                {
                    if (currentPet.DBData.Race == 2)
                    {
                        attack += m_listTaoZhuang[i].ATK_Add2;
                        hp += m_listTaoZhuang[i].HP_Add2;
                    }
                }
                else if (m_listTaoZhuang[i].Race == 3)
                {
                    if (currentPet.DBData.Race == 3)
                    {
                        attack += m_listTaoZhuang[i].ATK_Add3;
                        hp += m_listTaoZhuang[i].HP_Add3;
                    }
                }
                else if (m_listTaoZhuang[i].Race == 4)
                {
                    if (currentPet.DBData.Race == 4)
                    {
                        attack += m_listTaoZhuang[i].ATK_Add4;
                        hp += m_listTaoZhuang[i].HP_Add4;
                    }
                }
            
            }
        }

    }

    // 加载套装Dataindex
    public void LoadData(string fileName)
    {
        XmlDocument doc = new XmlDocument();

        // Fetched with GetResource rather than through a load callback, so parsing happens within
        // this call.
        TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        if (textAsset == null)
        {
            Debug.LogWarning("Load DBDuiWuTaoZhuang DB Failed!");
            return;
        }

        doc.Load(new StringReader(textAsset.text));
        XmlElement rootElem = doc.DocumentElement;

        XmlNodeList Nodes = rootElem.ChildNodes;
        // Nothing is cleared first, so loading twice appends duplicate rows to the list and to the
        // grouped dictionaries.
        foreach (XmlNode Node in Nodes)
        {
            if ((Node as XmlElement) == null)
            {
                continue;
            }
            DuiWuTaoZhuangData data = new DuiWuTaoZhuangData();

            data.ID = CommonFunc.XmlGetValue<int>(Node as XmlElement, "id", 0);
            data.TaoZhuangID = CommonFunc.XmlGetValue<int>(Node as XmlElement, "TaoZhuangID", 0);
            data.Name = CommonFunc.XmlGetValue<string>(Node as XmlElement, "name", string.Empty);
            data.Rank = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Rank", 0);
            data.Race = CommonFunc.XmlGetValue<int>(Node as XmlElement, "Race", 0);
            data.CardFlash = CommonFunc.XmlGetValue<int>(Node as XmlElement, "CardFlash", 0);
            data.num = CommonFunc.XmlGetValue<int>(Node as XmlElement, "num", 0);
            data.ATK_Add1 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "ATK_Add1", 0);
            data.HP_Add1 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "HP_Add1", 0);
            data.ATK_Add2 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "ATK_Add2", 0);
            data.HP_Add2 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "HP_Add2", 0);
            data.ATK_Add3 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "ATK_Add3", 0);
            data.HP_Add3 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "HP_Add3", 0);
            data.ATK_Add4 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "ATK_Add4", 0);
            data.HP_Add4 = CommonFunc.XmlGetValue<int>(Node as XmlElement, "HP_Add4", 0);
            data.note1 = CommonFunc.XmlGetValue<string>(Node as XmlElement, "note1", string.Empty);
            data.note2 = CommonFunc.XmlGetValue<string>(Node as XmlElement, "note2", string.Empty);
            m_listTaoZhuang.Add(data);
            // Race 0 rows apply to any race and go to m_dicRank, while race-specific rows go to
            // m_dicRace. Both kinds also stay in the flat list.
            if (data.Race == 0)
            {
                if (m_dicRank.ContainsKey(data.TaoZhuangID))
                    m_dicRank[data.TaoZhuangID].Add(data);
                else
                {
                    List<DuiWuTaoZhuangData> listTem = new List<DuiWuTaoZhuangData>();
                    listTem.Add(data);
                    m_dicRank.Add(data.TaoZhuangID, listTem);
                }
            }
            else
            {
                if (m_dicRace.ContainsKey(data.TaoZhuangID))
                    m_dicRace[data.TaoZhuangID].Add(data);
                else
                {
                    List<DuiWuTaoZhuangData> listTem = new List<DuiWuTaoZhuangData>();
                    listTem.Add(data);
                    m_dicRace.Add(data.TaoZhuangID, listTem);
                }

            }

        }

        rootElem = null;
        doc = null;
    }
}
