/*
 * Draws one reward tier row: a rank range on a RankIconTemplate and up to RewardList.Count reward
 * icons. Three kinds of data bind through separate entry points. SetData takes feat chart rewards
 * and resolves them through the reward rule table; InitGuildBossRankAwardItem and
 * InitDreamlandRankAwardItem call Init themselves and read their own reward lists. Each bind fills
 * the slots in order, drops rewards beyond the slot count and clears leftover slots with null.
 * SetLowLight and SetHightLight tint every child sprite except those skipped by _disH.
 */
using System.Collections.Generic;
using UnityEngine;

public class FeatRankRewardItemtemplate : MonoBehaviour
{
    private RankIconTemplate _icon;
    private DBFeatChartRewardData _data;
    private GuildBossRankAwardData _guildBossRankAwardData;
    private DreamlandRankRewardData _dreamlandRankAwardData;
    /// <summary>
    /// A fixed set of icon slots; binding never adds slots.
    /// </summary>
    public List<IconTemplate> RewardList = new List<IconTemplate>();
   
    public DBFeatChartRewardData Data
    {
        get
        {
            return _data;
        }
    }

    /// <summary>
    /// SetData needs Init to have run first; the two Init…AwardItem methods call it themselves.
    /// </summary>
    public void Init()
    {
        _icon = transform.Find("NameTemplate").GetComponent<RankIconTemplate>();
        _icon.Init();
        SetSelected(true);
    }

    public void SetData(DBFeatChartRewardData data)
    {
        _data = data;
        _BindItem();
    }

    public void InitGuildBossRankAwardItem(GuildBossRankAwardData data)
    {
        _guildBossRankAwardData = data;
        Init();
        this._BindGuildBossRankAwardItem();
    }

    public void InitDreamlandRankAwardItem(DreamlandRankRewardData data)
    {
        _dreamlandRankAwardData = data;
        Init();
        this._BindDreamlandRankAwardItem();
    }

    private void _BindItem()
    {
        // Placing and bottom become the rank range shown on the icon.
        _icon.SetInfo(_data.Placing, _data.bottom);
        var ruleData = new DBRewardRuleData();
        // If the rule lookup fails, the slots keep whatever they showed before.
        if (DBManager.GetDBRewardRule().TryGetData(_data.RewardRuleID, ref ruleData))
        {
            int oldCount = RewardList.Count;
            int newCount = ruleData.ruleList.Count;

            // Example: 5 slots and 3 rewards fill slots 0–2 and clear slots 3–4; 7 rewards with 5
            // slots show the first 5 and skip the rest.
            for (int i = 0; i < ruleData.ruleList.Count; i++)
            {
                var rulelItem = ruleData.ruleList[i];
                if (RewardList.Count > i)
                {
                    // Init runs again on each reused slot before it receives new data.
                    RewardList[i].Init();
                    RewardList[i].SetData(rulelItem,string.Empty);
                }
            }

            int disa = oldCount - newCount;
            if (disa > 0)
            {
                for (int i = newCount; i < oldCount; i++)
                {
                    RewardList[i].Init();
                    RewardList[i].SetData(null, string.Empty);
                }
            }
        }
    }

    private void _BindGuildBossRankAwardItem()
    {
        // Guild boss Rank1 and Rank2 are cast to uint and used as the range.
        _icon.SetInfo((uint)_guildBossRankAwardData.Rank1, (uint)_guildBossRankAwardData.Rank2);
        int oldCount = RewardList.Count;
        int newCount = _guildBossRankAwardData.RewardsList.Count;

        for (int i = 0; i < _guildBossRankAwardData.RewardsList.Count; i++)
        {
            var rulelItem = _guildBossRankAwardData.RewardsList[i];
            if (RewardList.Count > i)
            {
                RewardList[i].Init();
                RewardList[i].SetData(rulelItem, string.Empty);
            }
        }

        int disa = oldCount - newCount;
        if (disa > 0)
        {
            for (int i = newCount; i < oldCount; i++)
            {
                RewardList[i].Init();
                RewardList[i].SetData(null, string.Empty);
            }
        }
    }

    private void _BindDreamlandRankAwardItem()
    {
        _icon.SetInfo((uint)_dreamlandRankAwardData.top, (uint)_dreamlandRankAwardData.bottom);
        int oldCount = RewardList.Count;
        int newCount = _dreamlandRankAwardData.RewardsList.Count;

        for (int i = 0; i < _dreamlandRankAwardData.RewardsList.Count; i++)
        {
            var rulelItem = _dreamlandRankAwardData.RewardsList[i];
            if (RewardList.Count > i)
            {
                RewardList[i].Init();
                RewardList[i].SetData(rulelItem, string.Empty);
                // Dreamland icons also get a click handler. It closes LevelWnd, opens PreviewWnd
                // for the clicked ID and passes "LevelWnd" to InitWndStr.
                RewardList[i].OnClick = (id) =>
                {
                    GameApp.GetUIManager().CloseWnd("LevelWnd");
                    // The preview window is fetched before it is opened and used after it is
                    // opened.
                    PreviewWnd previewWnd =
                    (GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd);

                    GameApp.GetUIManager().OpenWnd("PreviewWnd", true, true, eUILayer.MaxLayer);

                    previewWnd.PreviewDBInit((int)id, false);
                    previewWnd.InitWndStr("LevelWnd", "LevelWnd");
                };
            }
        }

        int disa = oldCount - newCount;
        if (disa > 0)
        {
            for (int i = newCount; i < oldCount; i++)
            {
                RewardList[i].Init();
                RewardList[i].SetData(null, string.Empty);
            }
        }
    }

    public void SetSelected(bool isSelected)
    {
    }

    public void SetLowLight()
    {
        UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
        // Dims each channel to 128/255, except on sprites excluded by _disH.
        for (int i = 0; i < sprites.Length; i++)
            if (!_disH(sprites[i].name))
                sprites[i].color = new Color(128 / 255f, 128 / 255f, 128 / 255f);
    }

    public void SetHightLight()
    {
        UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            if (!_disH(sprites[i].name))
                sprites[i].color = new Color(1f, 1f, 1f);
        }
    }


    private bool _disH(string name)
    {
        // Sprites named RankNumSprite or MaskBG keep their color when a row is dimmed or lit.
        return name.Equals("RankNumSprite") || name.Equals("MaskBG");
    }
}
