/*
 * Holds per-instance tables that map int keys to QuickHandle entries, plus static cached delegates
 * for the waiting and touch-tips windows.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public partial class ClientProtocolMgr
{

	/// <summary>
	/// Static fields are shared by every ClientProtocolMgr instance, and each starts as null.
	/// </summary>
	private static TouchTipsWnd.VoidDelegate cachedTouchTipsCallback1;
	private static WaitingWnd.WaitingCallback cachedWaitingCallback1;
	private static WaitingWnd.WaitingCallback cachedWaitingCallback2;
	private static WaitingWnd.WaitingCallback cachedWaitingCallback3;
	private static WaitingWnd.WaitingCallback cachedWaitingCallback4;
	private static WaitingWnd.WaitingCallback cachedWaitingCallback5;
	private static WaitingWnd.WaitingCallback cachedWaitingCallback6;
	private static WaitingWnd.WaitingCallback cachedWaitingCallback7;
	private static TouchTipsWnd.VoidDelegate cachedTouchTipsCallback2;

	/// <summary>
	/// Each table starts empty for each new instance, and calling Add with a key already present
	/// throws.
	/// </summary>
	public Dictionary<int, QuickHandle> quickLobbyHandle = new Dictionary<int, QuickHandle>();

	public Dictionary<int, QuickHandle> quickHandle = new Dictionary<int, QuickHandle>();

	public ClientProtocolMgr()
	{
	}
}
