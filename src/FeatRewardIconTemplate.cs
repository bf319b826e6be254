/*
 * Reward icon that adds a name label and an effect sprite to IconTemplate and reacts to clicks
 * according to the reward's type. SetData relies on Init having found the label and the sprite.
 * Clicks on types 10 and 6 go to the OnClick handler set by the owner, 41 and 43 open previews in
 * ShiPinPreviewWnd, 28 does nothing, and other types show an item tip.
 */
using UnityEngine;

public class FeatRewardIconTemplate : IconTemplate 
{
    private UILabel _nameLabel;
    private UISprite _huaWenSprite;

    public override void Init()
    {
        base.Init();
        _nameLabel = transform.Find("Text/NameLabel").GetComponent<UILabel>();
        _huaWenSprite = transform.Find("EffectSpriteRT").GetComponent<UISprite>();
        UIEventListener.Get(gameObject).onClick = _OnClick;
    }

    public override void SetData(DBRewardRuleItemData data, string itemName)
    {
        base.SetData(data, itemName);
        // Null data, which reward rows use to clear surplus slots, empties the name and hides the
        // effect sprite.
        if (Data == null)
        {
            _nameLabel.text = string.Empty;
            NGUITools.SetActive(_huaWenSprite.gameObject, false);
        }
        else
        {
            this._nameLabel.text = DBRewardRuleManager.GetName(data);
        }
    }

    private void _OnClick(GameObject go)
    {
        if (Data != null)
        {
            // When OnClick is null, type 10 and type 6 rewards fall through to the later checks
            // and end at PopItemTip.
            if (_isCardOrChip(Data.type) && OnClick != null)
            {
                if (_isChip(Data.type))
                {
                    // Subtracts 700000 from the first parameter and fires OnClick only when the
                    // pet table holds the result; e.g. 700123 gives 123.
                    uint id = (uint) (Data.paramList[0] - 700000);
                    var card = DBManager.GetDBPet().GetPetData((int) id);
                    if (card != null)
                    {
                        OnClick(id);
                    }

                }
                else
                {
                    // Plays UI audio "4" before calling the handler; this branch does no pet table
                    // check.
                    GameApp.GetAudioManager().PlayUIAudio("4", 0f);
                    OnClick((uint)Data.paramList[0]);
                }
            }
            else if(Data.type == 28)
            {
            }
            else if (Data.type == 41)
            {
                var swnd = GameApp.GetUIManager().GetWnd("ShiPinPreviewWnd") as ShiPinPreviewWnd;
                swnd.previewFaBaoByDBID((uint)Data.paramList[0]);
            }
            else if (Data.type == 43)
            {
                var swnd = GameApp.GetUIManager().GetWnd("ShiPinPreviewWnd") as ShiPinPreviewWnd;
                swnd.PreviewRandomEquip((uint)Data.paramList[0]);
            }
            else
            {
                DBManager.GetDBPackage().PopItemTip(Data.type, Data.paramList[0]);
            }
        }
    }

    private bool _isCardOrChip(int rewardtype)
    {
        return rewardtype == 10 
            || rewardtype == 6;
    }

    private bool _isChip(int rewardtype)
    {
        return rewardtype == 10;
    }
}
