/*
 * Fills the guild boss panel from GuildData and the guild DB tables: boss name and total HP, three
 * monster preview models for the current group, race limit labels, the guild coin reward, and a
 * grid of random drop rewards. Start wires the team, boss info and attack list buttons. Reloading
 * first destroys the previous previews and drop items, so repeated calls replace the panel
 * contents rather than stacking them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyGuildWndGuildBossComponent : MonoBehaviour 
{
    public UILabel lblBossName;
    public UISlider sldBossHp;
    public UILabel lblBossMaxHp;
    public UILabel lblBossCurrHp;
    public UILabel[] lblRaceLimit;
    
    public BlueRewardItemControl rewardTemplate;
    public UIGrid gridRandomDropAwardList;

    public FocusOnTarget focusControl;
    
    public GameObject goTeamButton;
    public GameObject goGuildBossInfoButton;
    public GameObject goAtkListButton;

    public GameObject[] goMonsterModelRoot = new GameObject[3];
    public UISlider[] sldMonsterHp = new UISlider[3];
    public UILabel[] lblMonsterHp = new UILabel[3];
    /// <summary>
    /// Each slot holds the preview spawned under the matching goMonsterModelRoot entry and is
    /// destroyed before that slot is refilled.
    /// </summary>
    private ZuDuiGetPet[] monsterPreviewCtrl = new ZuDuiGetPet[3];
    private Animation[] previewAnim = new Animation[3];

    private List<BlueRewardItemControl> randomDropRewardItemList = new List<BlueRewardItemControl>();
    
    void Start () 
    {
        UIEventListener.Get(goTeamButton).onClick = OnTeamButtonClicked;
        UIEventListener.Get(goGuildBossInfoButton).onClick = OnGuildBossInfoButtonClicked;
        UIEventListener.Get(goAtkListButton).onClick = OnAtkListButtonClicked;
    }

    public void LoadGuildBossBaseInfo()
    {
        lblBossName.text = GameApp.GetLocalization().GetText("UILocal", DBManager.GetDBGuild().GetBossInfoById((int)GuildData.Instance().CurrentGuildBossId).NameLocal);
        SetBossTotalHp();

        GSAckGuildMonster[] guildMonsters = new GSAckGuildMonster[3];
        // The 12 entries are read in groups of three (0–2, 3–5, 6–8, 9–11); the two ++i calls plus
        // the loop step advance i by 3 per group. The first group containing any monster with
        // status 0 is kept; if none has one, the last group stays in guildMonsters.
        for( int i = 0; i < 12; i++ )
        {
            guildMonsters[0] = GuildData.Instance().GuildBossInfo[i];
            guildMonsters[1] = GuildData.Instance().GuildBossInfo[++i];
            guildMonsters[2] = GuildData.Instance().GuildBossInfo[++i];
            if( guildMonsters[0].m_status == 0 || guildMonsters[1].m_status == 0 || guildMonsters[2].m_status == 0 )
            {
                break;
            }
        }

        for( int i = 0; i < guildMonsters.Length; i++ )
        {
            // A live preview from an earlier load is destroyed first so that only one model sits
            // under each root.
            if( monsterPreviewCtrl[i] )
            {
                NGUITools.Destroy(monsterPreviewCtrl[i].gameObject);
            }
            GameObject previewRes = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Wnd/ZuDuiWnd/ZuDuiSingle") as GameObject;
            monsterPreviewCtrl[i] = NGUITools.AddChild(goMonsterModelRoot[i], previewRes).GetComponent<ZuDuiGetPet>();
            monsterPreviewCtrl[i].GetPetByDBID((int)guildMonsters[i].m_cardDBID, 225, 380, 170);
            // Only the z scale is forced to 10; x and y keep the values set by GetPetByDBID.
            monsterPreviewCtrl[i].target.transform.localScale = new Vector3(monsterPreviewCtrl[i].target.transform.localScale.x, monsterPreviewCtrl[i].target.transform.localScale.y, 10f);
            monsterPreviewCtrl[i].LvObject.SetActive(false);
            monsterPreviewCtrl[i].bakLong.gameObject.SetActive(false);
            monsterPreviewCtrl[i].choseStar_Button.SetActive(false);
            monsterPreviewCtrl[i].SetHuaWenHide();
            for( int n = 0; n < monsterPreviewCtrl[i].dibanSpr.Length; n++ ) { monsterPreviewCtrl[i].dibanSpr[n].enabled = false; }
            monsterPreviewCtrl[i].ClickObj.SetActive(false);

            previewAnim[i] = monsterPreviewCtrl[i].target.animation;

            // The float cast avoids integer division. For example, HP 750 of 1000 gives 0.75 and
            // "75%", and 999 of 1000 gives 99.9, which the uint cast truncates to "99%".
            sldMonsterHp[i].sliderValue = (float)(guildMonsters[i].m_HP) / guildMonsters[i].m_maxHP;
            lblMonsterHp[i].text = ( (uint)( (float)guildMonsters[i].m_HP / guildMonsters[i].m_maxHP * 100f ) ).ToString() + "%";
        }

        GuildBossData bossData = DBManager.GetDBGuild().GetBossInfoById((int)GuildData.Instance().CurrentGuildBossId);
        // j packs the labels: each race field equal to 0 fills the next free label. With Race1 and
        // Race3 at 0, label 0 gets text 10306 and label 1 gets 10308, and the while loop hides the
        // rest.
        int j = 0;
        if( bossData.Race1 == 0 )
        {
            lblRaceLimit[j].enabled = true;
            lblRaceLimit[j++].text = GameApp.GetLocalization().GetText("UILocal", "10306");
        }
        if( bossData.Race2 == 0 )
        {
            lblRaceLimit[j].enabled = true;
            lblRaceLimit[j++].text = GameApp.GetLocalization().GetText("UILocal", "10307");
        }
        if( bossData.Race3 == 0 )
        {
            lblRaceLimit[j].enabled = true;
            lblRaceLimit[j++].text = GameApp.GetLocalization().GetText("UILocal", "10308");
        }
        if( bossData.Race4 == 0 )
        {
            lblRaceLimit[j].enabled = true;
            lblRaceLimit[j++].text = GameApp.GetLocalization().GetText("UILocal", "10309");
        }
        while( j < lblRaceLimit.Length )
        {
            lblRaceLimit[j++].enabled = false;
        }

        // Old drop items are removed before the template is reinitialised, because each new item
        // is cloned from rewardTemplate.
        ClearRandomDropList();
        DBRewardRuleItemData basicRewardData = new DBRewardRuleItemData();
        basicRewardData.type = (int)RewardType.AT_GuildCurrency;
        basicRewardData.paramList.Add(bossData.GuildCoin);
        rewardTemplate.Init();
        rewardTemplate.SetData(basicRewardData);
        // The template shows the guild coin reward with its collider disabled, while the clones
        // made from it get colliders enabled.
        rewardTemplate.collider.enabled = false;

        DBManager.GetDBGuild().EnumerateGuildDemonShopInfo(delegate(int id, GuildDemonShopData item) 
        {
            // Every demon shop item whose DemonID is at or below the current boss ID is listed.
            if( item.DemonID <= bossData.ID )
            {
                AddRandomRewardItem(item.ID, item.rewardData);
            }
        }
        );
    }

    private void AddRandomRewardItem(int sortId, DBRewardRuleItemData newReward)
    {
        BlueRewardItemControl randomRewardItem = NGUITools.AddChild(gridRandomDropAwardList.gameObject, rewardTemplate.gameObject).GetComponent<BlueRewardItemControl>();
        randomRewardItem.Init();
        randomRewardItem.SetData(newReward);
        randomRewardItem.collider.enabled = true;
        randomRewardItem.transform.localScale = Vector3.one * 0.8f;
        
        // Zero-padding to 10 digits makes the names compare in numeric order; for example, 42
        // becomes "0000000042" and sorts before "0000001000".
        randomRewardItem.name = sortId.ToString("d10");
        gridRandomDropAwardList.Reposition();
        randomDropRewardItemList.Add(randomRewardItem);
    }

    private void ClearRandomDropList()
    {
        for( int i = 0; i < randomDropRewardItemList.Count; i++ )
        {
            // Entries whose objects were already destroyed are skipped; the list is cleared
            // afterwards in every case.
            if( randomDropRewardItemList[i] )
            {
                NGUITools.Destroy(randomDropRewardItemList[i].gameObject);
                randomDropRewardItemList[i] = null;
            }
        }
        randomDropRewardItemList.Clear();
    }

    void OnSwitchWndTabFinished( MyGuildWnd.MyGuildWndStatus prevWnd )
    {
        Debuger.Log("Switch form wnd : " + prevWnd);
        
        // The waiting indicator is shown before the team request is sent for the player's own
        // guild.
        CommonFunc.SimplyWaiting(true);
        // 发送团队信息的请求
        GameApp.GetNetManager().SendReqGetGuildBossTeam_GS(GuildData.Instance().MyGuildId);
    }

    private void SetBossTotalHp()
    {
        // The cast keeps the current-to-total ratio fractional.
        sldBossHp.sliderValue = ( (float)GuildData.Instance().GuildMonsterCurrentHp ) / GuildData.Instance().GuildMonsterTotalHp;
        lblBossCurrHp.text = GuildData.Instance().GuildMonsterCurrentHp.ToString();
        lblBossMaxHp.text = GuildData.Instance().GuildMonsterTotalHp.ToString();
    }

    private void OnTeamButtonClicked(GameObject go)
    {
        if( MyGuildWnd.Instance.IsOpen() )
        {
            MyGuildWnd.Instance.SetActive(false);
            // The guild window is hidden and recorded as the last open window before the team
            // window opens, which happens only if the team window is closed.
            BaseWnd.sLastOpenWndName = "MyGuildWnd";
        }
        if( GameApp.GetUIManager().GetWnd("ZuDuiWnd").IsClose() )
        {
            GameApp.GetUIManager().OpenWnd("ZuDuiWnd");
        }
    }

    private void OnGuildBossInfoButtonClicked(GameObject go)
    {
        GameApp.GetUIManager().OpenWnd("TowerLevelInfoWnd");
        TowerLevelInfoWnd.Instance.SwitchTab(TowerLevelInfoWnd.TowerLevelInfoWndStatus.eTLIWS_GUILD_MONSTERS_INFO);
    }

    private void OnAtkListButtonClicked(GameObject go)
    {
        CommonFunc.SimplyWaiting(true);
        // The member list is requested sorted by boss contribution, with the waiting indicator
        // shown.
        GameApp.GetNetManager().SendReqGetGuildMemberList_GS((int)GuildMemberListType.eGMLT_SortByBossContribution);
    }
}
