/*
 * Runs the server selection window. Start takes the hidden "ServerOption" child as a row template,
 * hooks the return button and the shade, and points the anchors at the UI camera. Callers fill the
 * grid with AddServerItem, AddEmptyServerItem and AddTitleServerItem. Each clones the template
 * under the grid, initialises it and names it after sortId padded to 10 digits, so names follow
 * numeric order. Only server rows are tracked in listServerList and get a click handler. Clicking
 * one stores its server ID on LoginWnd, switches back to the login window and sets that window's
 * welcome info.
 */
using System.Collections.Generic;

using UnityEngine;

public class ServerSelectWndComponent : MonoBehaviour
{
    public GameObject goReturnButton;
    public UIGrid gridServerSet;
    /// <summary>
    /// Counts the server rows added by AddServerItem.
    /// </summary>
    private int ServerCount = 0;

    private GameObject ServerOptionPrefab;
    private List<GameObject> listServerList = new List<GameObject>();

    private void Start()
    {
        this.AddReference();
        this.AddEventListener();
        this.AttachUICamera();
        this.SetShade();
    }

    private void OnDestroy()
    {
        this.goReturnButton = null;
        this.gridServerSet = null;

        this.ServerOptionPrefab = null;
    }

	private void AddReference()
	{
        // The template must be a direct child named "ServerOption". It is hidden so that it never
        // shows as a row itself.
        this.ServerOptionPrefab = this.transform.Find("ServerOption").gameObject;
        this.ServerOptionPrefab.SetActive(false);
	}

    private void AttachUICamera()
    {
        this.SetUICameraForAnchor("Anchor-Center");
        this.SetUICameraForAnchor("Anchor-Right");
    }

    private void AddEventListener()
	{
        if (null != this.goReturnButton)
        {
            UIEventListener.Get(this.goReturnButton).onClick += this.OnReturnButtonClicked;
        }
	}

    private void SetShade()
    {
        Transform trans = transform.Find("Anchor-Center/Shade");
        if (null != trans)
        {
            UIStretch stretch = trans.GetComponent<UIStretch>();
            if (null != stretch)
            {
                stretch.uiCamera = GameApp.GetUIManager().GetUICamera();
                stretch.style = UIStretch.Style.Both;
                stretch.initialSize = new Vector2(trans.localScale.x / 960f, trans.localScale.y / 640f);
                stretch.relativeSize = new Vector2(trans.localScale.x / 960f, trans.localScale.y / 640f);
                UIEventListener.Get(trans.gameObject).onClick += this.OnReturnButtonClicked;
            }
        }
    }


	public void ClearServerItemImme()
	{
		for (int i = 0; i < listServerList.Count; i++)
		{
			// Only tracked server rows are destroyed. Empty and title rows stay under the grid.
			Object.DestroyImmediate(this.listServerList[i].gameObject);
		}
		this.listServerList.Clear();
	}

    public GameObject AddServerItem(int sortId, int serverId, bool existRole, ServerOption.EServerStatus state, string serverName)
    {
        // The template is looked up on demand in case rows are added before Start has run.
        if (null == ServerOptionPrefab)
        {
            this.AddReference();
        }
		GameObject itemObj = NGUITools.AddChild(this.gridServerSet.gameObject, ServerOptionPrefab);
		this.listServerList.Add(itemObj);
        ServerOption serverOption = itemObj.GetComponent<ServerOption>();
        serverOption.Init(serverId, existRole, state, serverName);
		// sortId 42 becomes "0000000042", so string order matches numeric order for non-negative
		// IDs.
		itemObj.name = sortId.ToString("d10");
		ServerCount++;
		UIEventListener.Get(itemObj).onClick += this.OnServerOptionClicked;
        return itemObj;
    }

    public GameObject AddEmptyServerItem(int sortId)
    {
        if (null == ServerOptionPrefab)
        {
            this.AddReference();
        }
        GameObject itemObj = NGUITools.AddChild(this.gridServerSet.gameObject, ServerOptionPrefab);
        ServerOption serverOption = itemObj.GetComponent<ServerOption>();
        serverOption.Init();
        itemObj.name = sortId.ToString("d10");
        return itemObj;
    }

    public GameObject AddTitleServerItem(int sortId, ServerOption.EServerCategory category)
    {
        if (null == ServerOptionPrefab)
        {
            this.AddReference();
        }
        GameObject itemObj = NGUITools.AddChild(this.gridServerSet.gameObject, ServerOptionPrefab);
        ServerOption serverOption = itemObj.GetComponent<ServerOption>();
        serverOption.Init(category);
        itemObj.name = sortId.ToString("d10");
        return itemObj;
    }

    private void OnReturnButtonClicked(GameObject go)
    {

        // Return goes back to login without changing selectedServer.
        LoginWndComponent loginWndComp = LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN)
            as LoginWndComponent;
    }
  
    private void OnServerOptionClicked(GameObject go)
    {
        // The server ID is stored on LoginWnd before switching windows; SetWelcomeInfo then reads
        // it back.
        LoginWnd.Instance.selectedServer = go.GetComponent<ServerOption>().serverId;
        LoginWndComponent loginWndComp = LoginWnd.Instance.GotoWnd(LoginWnd.ELoginWnds.ELW_LOGIN)
            as LoginWndComponent;
        loginWndComp.SetWelcomeInfo(LoginWnd.Instance.selectedServer);
    }

    private void SetUICameraForAnchor(string anchorObjectName)
    {
        Transform anchorTrans = this.transform.Find(anchorObjectName);
        if (null != anchorTrans)
        {
            UIAnchor anchor = anchorTrans.GetComponent<UIAnchor>();
            if (null != anchor)
            {
                anchor.uiCamera = GameApp.GetUIManager().GetUICamera();
            }
        }
    }
}
