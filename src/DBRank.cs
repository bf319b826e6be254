/*
 * Loads rank tiers from a "RankBasic" XML table and a card-to-points map from a "CardPoint" table,
 * and computes a combat score for cards. GetRankString() gathers every card with a positive battle
 * location and passes a location-to-uuid map to GetRankStringByTempList. That method adds, for
 * each card, weighted hp and attack plus the power of three skill levels. Attack and hp include
 * degree, ShenQi and team-suit bonuses, and the suit bonus depends on the whole map.
 * GetJiFengChangeCardlist loads the points table lazily, and that load also fetches two atlas
 * prefabs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class DB_RankData
{
    public int ID;
    public string Rank;
    public int ScoreMin;
    public int ScoreMax;
}

public class DBRank
{
    public Dictionary<string, DB_RankData> DBRankData = new Dictionary<string, DB_RankData>();//等级的数据
    /// <summary>
    /// Filled by LaodAtlasData, together with ChouJiangTiaoAtlas below.
    /// </summary>
    public GameObject ChouJiangAtlas;
    public GameObject ChouJiangTiaoAtlas;
    public Dictionary<string, DB_RankData> GetRankData()		//读取
    {
        // Returns null rather than an empty map when nothing has been loaded.
        if( DBRankData.Count > 0 )
        {
            return DBRankData;
        }
        return null;
    }
    private Dictionary<int, int> JiFengChangeCardList = new Dictionary<int, int>();//卡牌转卡牌对应积分
    public Dictionary<int, int> GetJiFengChangeCardlist()
    {
        // The load is retried on every call for as long as the map is still empty.
        if (JiFengChangeCardList.Count == 0)
        {
            LoadingJifengChangeCard("DB/CardPoint");
        }
        return JiFengChangeCardList;
    }
    public int GetRankString()	//得到积分
    {
        Dictionary<int, ulong> SumDic = new Dictionary<int, ulong>();
        foreach (KeyValuePair<ulong, Pet> pet in CardData.Instance().GetCardDic())
        {
            // Only cards with a positive battle location are scored; the location becomes the
            // dictionary key.
            if (pet.Value.m_iBattledLocation > 0)
            {
                SumDic.Add(pet.Value.m_iBattledLocation, pet.Key);
            }
        }
        return GetRankStringByTempList(SumDic);
    }

    public int GetRankScoreByUUID(ulong uuid)
    {
        Dictionary<int, ulong> SumDic = new Dictionary<int, ulong>();
        // The single card goes under key 0, so the suit bonus is computed with this card alone.
        SumDic.Add(0, uuid);
        return GetRankStringByTempList(SumDic);
    }


    public int GetRankStringByTempList(Dictionary<int, ulong> SumDic)	//得到积分临时
    {
        double score = 0.0f;
        foreach (KeyValuePair<int, ulong> pet in SumDic)
        {
            Pet m_Pet = CardData.Instance().GetCardByUniqueID(pet.Value);
            // Unknown uuids add nothing to the score.
            if (m_Pet == null)
            {
                continue;
            }

            #region 重新计算攻击和生命数,中间被牺牲了一些先天词条
            int atk = 0;
            int hp = 0;
            int skill1 = 0;
            int skill2 = 0;
            int skill3 = 0;
            int addatk = 0;
            int addhp = 0;
            List<int> effect = new List<int>();
            // Seeds three zero entries so that effect[0] to effect[2] can be read even when
            // GetTotalAddValue is not called.
            for( int i = 0; i < 3; i++ )
            {
                effect.Add( 0 );
            }
            // Degree bonuses apply only when IsDegree is exactly 1.
            if (m_Pet.DBData.IsDegree == 1)
            {
                CardDegreeData.Instance().GetTotalAddValue((uint)m_Pet.DBData.ID, ref addhp, ref addatk, ref effect, false);
            }
            atk = DBManager.GetDBPet().GetBagCardRealAtk( m_Pet, (int)m_Pet.Level ) + addatk;
            hp = DBManager.GetDBPet().GetBagCardRealHp( m_Pet, (int)m_Pet.Level ) + addhp;
            int Att = 0, Hp = 0;
            List<int> shenQisEffcets = new List<int>();

            // The skill lines below read shenQisEffcets[0] to [2], so this call must leave at
            // least three entries.
            ShenQiData.Instance().ComputeAllAttackHpValue(m_Pet.DBData.ID, ref Att, ref Hp, ref shenQisEffcets);
            atk += Att;
            hp += Hp;

            int suitAtt = 0;
            int suitHp = 0;
            // Gets the whole SumDic, so one card's score can change with the other cards passed
            // in.
            DBManager.GetDBDuiWuTaoZhuang().ComputeTaoZhuangAttackHpValue(SumDic, m_Pet, ref suitAtt, ref suitHp);
            atk += suitAtt;
            hp += suitHp;
            #endregion
            #region 技能
            // Skill 1 always counts effect[0]. Skills 2 and 3 are counted only when their effect
            // value is 1, which adds one level, or 100, which adds none. Any other value leaves
            // the level at 0.
            skill1 = m_Pet.DBData.Skill1Level + m_Pet.uFirstSkillUpCount + effect[0] + shenQisEffcets[0];//开始等级+神契+sql取的技能强化等级+特化
            if( effect[1] == 1 )
            {
                skill2 = m_Pet.DBData.Skill2Level + m_Pet.uSecondSkillUpCount + effect[1]+shenQisEffcets[1];
            }
            else if( effect[1] == 100 )
            {
                skill2 = m_Pet.DBData.Skill2Level + m_Pet.uSecondSkillUpCount+shenQisEffcets[1];
            }
            if( effect[2] == 1 )
            {
                skill3 = m_Pet.DBData.Skill3Level + m_Pet.uThirdSkillUpCount + effect[2] + shenQisEffcets[2];
            }
            else if( effect[2] == 100 )
            {
                skill3 = m_Pet.DBData.Skill3Level + m_Pet.uThirdSkillUpCount + shenQisEffcets[2];
            }
            // Example: hp 1000 and atk 500 contribute 0.1 × 1000 + 0.256 × 500 = 100 + 128 = 228,
            // before adding the three skill powers.
            score += ( 0.1 * hp + 0.256 * atk + ( DBManager.GetDBFileMerge().GetSkillPowerByLevel( skill1 ) +
            DBManager.GetDBFileMerge().GetSkillPowerByLevel( skill2 ) +
            DBManager.GetDBFileMerge().GetSkillPowerByLevel( skill3 ) ) );
            #endregion
        }
        // The cast truncates the summed double toward zero.
        return (int)( score );
    }
    public string GetRankString(uint score)	//积分转换成国家级
    {
        string RankString = string.Empty;
        foreach( KeyValuePair<string, DB_RankData> item in DBManager.GetDBRank().GetRankData() )
        {
            if( score >= item.Value.ScoreMin )
            {
                RankString = item.Key;
            }
        }
        return score.ToString();
    }
    public string GetRankStringByRank(uint rank)	//排名转国家级
    {
        string RankString = string.Empty;
        // A rank of 0 is looked up as rank 1.
        if( rank == 0 )
        {
            rank = 1;
        }
        foreach( KeyValuePair<string, DB_RankData> item in GetRankData() )
        {
            // Matches on ID, not on the dictionary key. If several entries match, the last one
            // enumerated wins, and an empty string is returned when none match.
            if( rank == item.Value.ID )
            {
                RankString = item.Value.Rank;
            }
        }
        return RankString;
    }


    //读取国家中文数据
    public void LoadData( string fileName )
    {
        DBRankData.Clear();

        XmlDocument myXmlDocument = new XmlDocument();
        myXmlDocument.XmlResolver = null;
        TextAsset textAsset = (TextAsset)( GameApp.GetResourceManager().GetResource( fileName ) );
        if( textAsset == null )
        {
            Debug.LogError( "<Load DBPetSkillData XML Failed>:filename = " + fileName );
            return;
        }

        myXmlDocument.Load( new System.IO.StringReader( textAsset.text ) );
        // Each child of the "RankBasic" root is one tier.
        XmlElement Rootnode = (XmlElement)myXmlDocument.SelectSingleNode( "RankBasic" );
        if( Rootnode == null )
        {
            Debug.Log( "Custom Camera Config File Not Found!!!" );
            return;
        }

        foreach( XmlNode node in Rootnode )
        {
            if( node.NodeType == XmlNodeType.Comment )
                continue;
            XmlElement xe = node as XmlElement;
            DB_RankData RankData = new DB_RankData();
            RankData.ID = CommonFunc.XmlGetValue<int>( xe, "ID", 1 );
            RankData.Rank = CommonFunc.XmlGetValue<string>( xe, "Level", "1" );
            RankData.ScoreMin = CommonFunc.XmlGetValue<int>( xe, "ScoreMin", 1 );
            RankData.ScoreMax = CommonFunc.XmlGetValue<int>( xe, "ScoreMax", 1 );
            // The Level attribute text is the key, so a repeated Level value makes Add throw.
            DBRankData.Add( RankData.Rank, RankData );
        }
    }

    public void LoadingJifengChangeCard(string fileName)       // 积分对应的卡牌
    {
        JiFengChangeCardList.Clear();
        // The atlases are loaded before the file is read, so they are present even if the file
        // load fails.
        LaodAtlasData();

        XmlDocument myXmlDocument = new XmlDocument();
        myXmlDocument.XmlResolver = null;
        TextAsset textAsset = (TextAsset)(GameApp.GetResourceManager().GetResource(fileName));
        if (textAsset == null)
        {
            Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
            return;
        }

        myXmlDocument.Load(new System.IO.StringReader(textAsset.text));
        XmlElement Rootnode = (XmlElement)myXmlDocument.SelectSingleNode("CardPoint");
        if (Rootnode == null)
        {
            Debug.Log("Custom Camera Config File Not Found!!!");
            return;
        }


        XmlElement xe = (XmlElement)Rootnode.SelectSingleNode("PointExpense");

        Dictionary<string, int> RewardList = new Dictionary<string, int>();
        XmlNodeList poolList = xe.SelectNodes("Slot");
        foreach( XmlNode item in poolList )
        {
            XmlElement xe2 = (XmlElement)item;
            // Only the literal "0" is skipped. A missing attribute reads as an empty string from
            // GetAttribute, so that slot is kept.
            if( xe2.GetAttribute( "MonthCardNeed" ) != "0" )
            {
                // Maps a reward-pool ID to its slot's MonthCardNeed; two slots naming the same
                // pool make Add throw.
                RewardList.Add( CommonFunc.XmlGetValue<string>( xe2, "RewardPool", string.Empty ), CommonFunc.XmlGetValue<int>( xe2, "MonthCardNeed", 1 ) );
            }
        }

        XmlElement xe3 = (XmlElement)xe.SelectSingleNode( "RewardPools" );
        XmlNodeList poolList3 = xe3.SelectNodes( "RewardPool" );
        foreach( XmlNode item in poolList3 )
        {
            XmlElement xe2 = (XmlElement)item;

            // Pools not named by any kept slot contribute no cards.
            if( !RewardList.ContainsKey( xe2.GetAttribute( "ID" ) ) )
            {
                continue;
            }
            foreach( XmlNode node in xe2 )
            {
                XmlElement xe4 = node as XmlElement;

                // Every card in a pool gets that pool's value. For example, slot RewardPool "A"
                // with MonthCardNeed 30, where pool A lists cards 101 and 102, gives {101: 30,
                // 102: 30}. A card listed in two kept pools makes Add throw.
                JiFengChangeCardList.Add( CommonFunc.XmlGetValue<int>( xe4, "ID", 1 ), RewardList[xe2.GetAttribute( "ID" )] );
            }
        }
    }
    void LaodAtlasData()
    {
        // Each prefab is fetched only while its field is null, so later calls reuse it.
        if (ChouJiangAtlas == null)
        {
            ChouJiangAtlas = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ChouJiangWnd/ChouJiangAtlas") as GameObject;
        }
        if (ChouJiangTiaoAtlas == null)
        {
            ChouJiangTiaoAtlas = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ChouJiangWnd/choujiangTiaoAtlas") as GameObject;
        }
        
        
    }
}
