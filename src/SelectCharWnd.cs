/*
 * Runs character creation. On open it binds the name panel and confirm button, takes the first
 * selectable card as the default, and sets the name length limit. Confirm validates the name and
 * sends a create-user request with the card's position. ResponeSecondChose then closes the waiting
 * window and moves the login scene on to the lobby. Two callbacks chain a prologue fight and the
 * switch to the DengLu scene.
 */
using UnityEngine;

public class SelectCharWnd : BaseWnd
{
	private static SelectCharWnd instance;
	public static SelectCharWnd Instance{ get{ return instance; }}
	private GameObject goBtnConfirmChangeName;

    #region
    private int selectedCardId = 0;
    #endregion

    ///面板各部分脚本
    public ChangeNameWndComponent changNameWndComp;

    int standardInputMaxLength;
    private int selectedCharIndex = -1;

    protected override void OnOpen ()
	{
		// Only the first opened window becomes the static instance.
		if (null == instance)
			instance = this;
		
		AddReference();
		AddEventListener();
		LoadBasicCardsInfo(GameApp.GetNetManager().selectableCardsId);	
		string standardName = GameApp.GetLocalization().GetText("UILocal", "10205");
		// The limit is the mixed-string length of a localized text, so it follows that text rather
		// than a fixed count.
		standardInputMaxLength = CommonFunc.GetMixStringLength(standardName);
		changNameWndComp.ButtonRandomNameObj.SetActive(false);
	}
	
	void _RandomNameOnClick(GameObject go){
        string randomName = CommonFunc.GetRandomName();
		Debuger.Log("_RandomNameOnClick:"+randomName);
        changNameWndComp.playerNameInput.text = randomName;
	}
    public void PrologueEndCallback()
    {
        GameApp.GetReplayManager().PlayOfflineFight("FightReport",enOfflineFightType.OFFLINE_FIGHT_TYPE_PROLOGUE,"nantianmen",null);
    }

    public void Prologue2EndCallback()
    {
        // Re-registers the login scene under DengLu before switching to it.
        GameApp.GetScenesManager().Re_Register(GameApp.GetScenesManager().GetLoginScene(), "DengLu");
        GameApp.Instance().SceneToGo = "DengLu";
        GameApp.GetScenesManager().ChangeScene("DengLu", PreviousSceneEnum.eFirstLogin);
    }

    private void AddReference ()
	{
		if (null == goBtnConfirmChangeName)
			goBtnConfirmChangeName = WndRootGameobject.transform.Find("SelectCharWnd/ChangeNameWndComp/ButtonConfirm").gameObject;
		
		if (null == changNameWndComp)
			changNameWndComp = WndRootGameobject.transform.Find("SelectCharWnd/ChangeNameWndComp").GetComponent<ChangeNameWndComponent>();
	}
	
	private void AddEventListener ()
	{
		if (null != goBtnConfirmChangeName)
			UIEventListener.Get(goBtnConfirmChangeName).onClick = OnBtnConfirmChangeNameClicked;
	}

	private void OnBtnConfirmChangeNameClicked (GameObject go)
	{
		// The trimmed name is written back, so the field shows exactly what is checked and sent.
		// The three checks run in order, and each stops at its own warning and tip.
		string playerName = changNameWndComp.playerNameInput.text.Trim();
		changNameWndComp.playerNameInput.text = playerName;
		if (string.IsNullOrEmpty(playerName))
		{
			changNameWndComp.SetWarning("10206");
			GameApp.GetUIManager().PopTouchTipsWnd(null,GameApp.GetLocalization().GetText("UILocal", "10206"),string.Empty ,"3");
			return;
		}
		
		int inputLength = CommonFunc.GetMixStringLength(playerName);
		if (inputLength > standardInputMaxLength)
		{
            Debuger.Log("current:" + inputLength);
            Debuger.Log("standard:" + standardInputMaxLength);
            changNameWndComp.SetWarning("10211");
			GameApp.GetUIManager().PopTouchTipsWnd(null,GameApp.GetLocalization().GetText("UILocal", "10211"),string.Empty ,"3");
			return;
		}
		
		if (!CommonFunc.IsValidNameString(playerName))
		{
			changNameWndComp.SetWarning("10144");
			GameApp.GetUIManager().PopTouchTipsWnd(null,GameApp.GetLocalization().GetText("UILocal", "10144"),string.Empty ,"3");
			return;
		}

        // Sends the 1-based position of selectedCardId in selectableCardsId, or 0 when it is
        // absent. With ids 101, 205, 307 and 205 chosen, 2 is sent.
        int _index = 0;
        for (int i = 0; i < GameApp.GetNetManager().selectableCardsId.Length; i++)
        {
            if (GameApp.GetNetManager().selectableCardsId[i] == selectedCardId)
            {
                _index = i + 1;
                break;
            }
        }
        Debuger.Log("SendReqCreateUserGS_GS " +_index);
        GameApp.GetNetManager().SendReqCreateUserGS_GS((uint)_index, playerName);
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        // Opens the waiting window only if it is closed, so repeated clicks do not reopen it.
        if (waitingWnd.IsClose())
        {
            GameApp.GetUIManager().OpenWnd("WaitingWnd", true, true, eUILayer.MaxLayer);
        }
    }
	
	public void ResponeSecondChose(){
		//让loading关闭
        WaitingWnd waitingWnd = GameApp.GetUIManager().GetWnd("WaitingWnd") as WaitingWnd;
        if (waitingWnd.IsOpen())
        {
            waitingWnd.CloseWnd();
        }   
        OpenMainWnd();
	}
	
	public void OpenMainWnd()
    {
        this.CloseWnd();
        
        LoginScene ls = GameApp.GetScenesManager().GetLoginScene() as LoginScene;
		if (null != ls)
        {
            ls.GoSubScene("LobbyScene", PreviousSceneEnum.eSelectChar);
        }
        Debuger.Log("Quiting Select character...");
    }

    #region
    public void LoadBasicCardsInfo(uint[] cardsId)
    {
		// Takes the first entry of the net manager's list; the argument is not read.
		selectedCardId = (int)GameApp.GetNetManager().selectableCardsId[0];
    }

    #endregion
}
