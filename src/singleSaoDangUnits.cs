/*
 * Fills one result row with a sprite and text. When both a reward control and reward data are
 * given, clicking the reward hides SaoDangWnd and opens PreviewWnd for that item's id, with
 * SaoDangWnd as the source.
 */
using UnityEngine;

public class singleSaoDangUnits : MonoBehaviour {
	public UISprite  IconUi;
	public UILabel   TextLabel;
	public BlueRewardItemControl	rewardControl;
	static CommIconControl.deleIconOnClick	ic;
	public void SetSingleFormat( string SpriName,string thisText, DBRewardRuleItemData rewardData = null ) {
		IconUi.spriteName =  SpriName;
		TextLabel.text    = thisText;
		if( rewardControl && rewardData != null ) {
			rewardControl.Init();
			rewardControl.SetData( rewardData );
            // Assigning replaces any earlier handler, so a reused row previews only its latest
            // item.
            rewardControl.OnClick = delegate(uint id)
                {
                    SaoDangWnd wnd = GameApp.GetUIManager().GetWnd("SaoDangWnd") as SaoDangWnd;
                    wnd.SetActive(false);  PreviewWnd wndPre = GameApp.GetUIManager().GetWnd("PreviewWnd") as PreviewWnd;
                    GameApp.GetUIManager().OpenWnd("PreviewWnd",true,true,eUILayer.MaxLayer);
                    wndPre.PreviewDBInit((int)id, false);
                    wndPre.InitWndStr(string.Empty,string.Empty,"SaoDangWnd");
                };
		}
	}
}
