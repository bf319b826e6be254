/*
 * Edits the player's greeting text in a window with greeting and voice panels. SetEditMode picks
 * the panel and reloads the label from the main role. OK checks the length and sends a save
 * request. ApplySaving writes the text into the main role and any open UICharInfo card, then
 * closes the window.
 */
using System;

using UnityEngine;


public class VoiceStream
{
}

public class UIGreetEdit : MonoBehaviour
{
	public static UIGreetEdit Instance;

	private string mStrGreeting;
	private VoiceStream mVoiceStream;

	public GameObject[] OkBtnObj = new GameObject[2];
	public GameObject[] CancelBtnObj = new GameObject[2];

	public UISprite Background;

	public GameObject GreetEditWnd;
	public GameObject VoiceEditWnd;

	public UILabel Label_Greeting;

	private GreetEditMode mGreetEditMode;

	void Awake()
	{
		Instance = this;
	}

	void InitData()
	{
		if (Label_Greeting != null)
		{
			Label_Greeting.text = GameApp.GetMainRole().GreetingMsg;
		}
	}

	public void SetEditMode(GreetEditMode editMode)
	{
		mGreetEditMode = editMode;

		switch (mGreetEditMode)
		{
			case GreetEditMode.eGreet:
				GreetEditWnd.SetActive(true);
				VoiceEditWnd.SetActive(false);
				break;
			case GreetEditMode.eVoice:
				GreetEditWnd.SetActive(false);
				VoiceEditWnd.SetActive(true);
				break;
			// Any other mode leaves both panels as they were.
			default:
				break;
		}

		// Reloading here discards unsaved edits each time a mode is chosen.
		InitData();
	}

	private void Start()
	{

		for (int i = 0; i < OkBtnObj.Length; i++)
		{
			// Null slots in either button array are skipped, so fewer than two buttons of each
			// kind may be assigned.
			if (OkBtnObj[i] != null)
			{
				UIEventListener.Get(OkBtnObj[i]).onClick = this.OnOkBtnClicked;
				UIEventListener.Get(OkBtnObj[i]).onPress = this.OnOkBtnPressed;
            }
		}

		for (int i = 0; i < CancelBtnObj.Length; i++)
		{
			if (CancelBtnObj[i] != null)
			{
				UIEventListener.Get(CancelBtnObj[i]).onClick = this.OnCancelBtnClicked;
				UIEventListener.Get(CancelBtnObj[i]).onPress = this.OnCancelBtnPressed;
			}
		}

		InitData();
	}

	private void PlayVoice()
	{

	}

	private void RecordVoice()
	{

	}

	#region 公共接口
	public string GetGreetingStr()
	{
		return mStrGreeting;
	}

    public VoiceStream GetVoiceStream()
    {
        return mVoiceStream;
    }

	private void OnOkBtnPressed(GameObject go, bool isPressed)
	{
		if (isPressed)
		{
			// OK plays UI sound "0" on press, and Cancel plays "1".
			GameApp.GetAudioManager().PlayUIAudio("0");
		}
	}

	private void OnCancelBtnPressed(GameObject go, bool isPressed)
	{
		if (isPressed)
		{
			GameApp.GetAudioManager().PlayUIAudio("1");
		}
	}

    #region 按钮事件
    private void OnOkBtnClicked(GameObject go)
    {
		int maxLength = 60;
        int nLength = CommonFunc.GetMixStringLength(Label_Greeting.text);

        // Text longer than 60 by CommonFunc.GetMixStringLength gets a notice and is neither stored
        // nor sent.
        if (nLength > maxLength)
        {
            string strMessage = GameApp.GetLocalization().GetText("TipsLocal", "201");
            GameApp.GetUIManager().PopNotifyMessageWnd(strMessage, true, null);
        }
        else
        {
            // Only accepted text updates mStrGreeting. The window stays open here; closing is left
            // to ApplySaving or Cancel.
            mStrGreeting = Label_Greeting.text;
            GameApp.GetNetManager().SendReqSaveGreetingWords(mStrGreeting);
        }
    }
    private void OnCancelBtnClicked(GameObject go)
    {
        GameApp.GetUIManager().GetWnd("GreetingEditWnd").CloseWnd();
    }
    #endregion


    public void ApplySaving()
    {
        if (UICharInfo.Instance != null)
        {
            // The card is updated only when a UICharInfo instance exists; the main role's text is
            // set either way.
            UICharInfo.Instance.SetGreetingStr(Label_Greeting.text);
        }
        GameApp.GetMainRole().GreetingMsg = Label_Greeting.text;

        GameApp.GetUIManager().GetWnd("GreetingEditWnd").CloseWnd();
    }
    #endregion
}
