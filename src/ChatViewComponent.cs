/*
 * Builds the chat window's channel tab strip and limits what can be typed. A hidden tab template
 * is cloned once per channel, and each clone carries its channel in a UIBindData. ChatWnd reads
 * that tag when a tab is clicked and calls SetCurrTab to tick the matching checkbox. SetChatTabObj
 * must run before AddChannel, which does nothing while the template or the tab root is null.
 */
using UnityEngine;

public class ChatViewComponent : MonoBehaviour {
    private GameObject _ChatTabObj;

    public GameObject chatTabRootObj;
    public UIInput chatInput;
    public ChatInputTransformSelfAdapt chatInputTransformSelfAdapt;
    public UIBoxColliderPosUpdate boxColliderPosUpdate;

    public void SetChatTabObj(GameObject tabTemplate) {
        _ChatTabObj = tabTemplate;
        _ChatTabObj.SetActive(false);
    }

    public void AddChannel(ChatChannel channel, string label) {
        if (chatTabRootObj == null || _ChatTabObj == null) { 
            return; 
        }
        // Position comes from the child count before the clone is added, so tabs added to an empty
        // root sit at x = 0, 120, 240, 360.
        Vector3 curPos = new Vector3(chatTabRootObj.transform.childCount * 120, 0, 0); 

        // The template stays inactive and is switched on only while cloning, so the new tab starts
        // active.
        _ChatTabObj.SetActive(true);
        GameObject tabObj = NGUITools.AddChild(chatTabRootObj, _ChatTabObj);
        _ChatTabObj.SetActive(false);
        // ChatWnd finds each tab by this exact name under MainView/Tabs.
        tabObj.name = "Channel" + (int)channel;

        UILabel textLabel = tabObj.transform.Find("Text").GetComponent<UILabel>();
        textLabel.text = label;
        UIBindData data = tabObj.AddComponent<UIBindData>();
        data.UserData = channel;
        tabObj.transform.localPosition = curPos;
    }

    public void SetCurrTab(ChatChannel channel) {
        for (int i = 0; i < this.chatTabRootObj.transform.childCount; i++) {
            GameObject tabObj = this.chatTabRootObj.transform.GetChild(i).gameObject;
            UIBindData data = tabObj.GetComponent<UIBindData>();
            if (data == null) { 
                continue; 
            }

            if (channel == (ChatChannel)data.UserData) {
                UICheckbox tmp = tabObj.GetComponent<UICheckbox>();
                if (tmp != null) tmp.isChecked = true;
            } else {
                UICheckbox tmp = tabObj.GetComponent<UICheckbox>();
                if (tmp != null) tmp.isChecked = false; 
            }
        }
        this.chatInput.validator = _OnChatUpdate;
    }

    public void ClearAllTab() { 
        if (chatTabRootObj == null) { 
            return; 
        } 
        // The loop ends only because each destroyed child leaves the parent at once, which lowers
        // childCount.
        while (this.chatTabRootObj.transform.childCount != 0) { 
            NGUITools.Destroy(this.chatTabRootObj.transform.GetChild(0).gameObject); 
        } 
    }

    public void OnChatChannelChange(ChatChannel channel){
        if (channel == ChatChannel.SECRET)
            this.chatInputTransformSelfAdapt.SetTargetNameDisplay(true);
        else
            this.chatInputTransformSelfAdapt.SetTargetNameDisplay(false);
    }

    private char _OnChatUpdate(string text, char next) {
        // Returning char 0 makes UIInput reject the character. With maxChars 10, a character that
        // would bring the mixed length to 11 is dropped.
        if (CommonFunc.GetMixStringLength(text + next) > chatInput.maxChars) {
            return (char)0; 
        }
        return next;
    }
}
