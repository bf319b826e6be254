/*
 * Fills one guild-boss ranking row: it copies name, level, damage and weekly attack count from a
 * rank message into labels, gives the rank to the icon, and shows one head texture per team card.
 */
using UnityEngine;

public class GuildBossRankItem : MonoBehaviour
{
    public RankIconTemplate rankIcon;
    public UILabel lblPlayerName;
    public UILabel lblPlayerLevel;
    public UILabel lblDamage;
    public UILabel lblChallengeTime;
    public UITexture[] teamCardShow = new UITexture[3];
    uint userId;

    public void Init(GSAckGuildRankRowMsg rankInfo, Card[] teamInfo)
    {
        userId = rankInfo.m_userID;
        lblPlayerName.text = rankInfo.m_userName;
        rankIcon.Init();
        // The same rank value goes to both arguments.
        rankIcon.SetInfo(rankInfo.m_rank, rankInfo.m_rank);
        lblPlayerLevel.text = rankInfo.m_level.ToString();
        lblDamage.text = rankInfo.m_damage.ToString();
        lblChallengeTime.text = rankInfo.m_weekATKCount.ToString();
        // Set team card
        if (teamInfo == null || teamInfo.Length == 0)
        {
            // With no team, the labels are already filled but the card textures keep whatever they
            // showed before.
            Debuger.Log("Team info incorrect.");
            return;
        }
        else
        {
            for (int i = 0; i < teamInfo.Length; ++i)
            {
                // Card i fills texture slot i, looked up by the card's original database id.
                SetHeadImg(teamCardShow[i], (int)teamInfo[i].m_uOriginalID);
            }
        }
    }

    void SetHeadImg(UITexture texture, int dbid)
    {
        DBPetData pet = DBManager.GetDBPet().GetPetData(dbid);
        // An unknown id gives a null pet, and so a null texture.
        Texture tex = pet == null ? null : GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Common/Card/" + pet.Card) as Texture;

        if (null != texture)
        {
            if (null != tex)
            {
                texture.enabled = true;
                texture.mainTexture = tex;
            }
            else
            {
                // The slot is hidden instead of keeping an old image.
                texture.enabled = false;
            }
        }
    }
}
