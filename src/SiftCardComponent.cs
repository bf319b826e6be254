/*
 * Pops up a four-button race filter for a HandbookWndComponent. SetParent with a handbook wires
 * the buttons, and each button reloads the handbook with its race. Every click ends in _HideSelf,
 * which unwires the buttons through SetParent(null) and deactivates the popup.
 */
using UnityEngine;

public class SiftCardComponent : MonoBehaviour {
	public GameObject FoBtn;
	public GameObject RenBtn;
	public GameObject XianBtn;
	public GameObject YaoBtn;
	
	HandbookWndComponent _handbookWnd;
	
	public void SetParent(HandbookWndComponent handbook) {
		_handbookWnd = handbook;
		if(_handbookWnd !=null) {
			_AddEventListener();
		} else
			_RemoveEventListener();
	}
	
	void _AddEventListener () {
		UIEventListener.Get(FoBtn).onClick = _OnFoBtnClick;
		UIEventListener.Get(RenBtn).onClick = _OnRenBtnClick;
		UIEventListener.Get(XianBtn).onClick = _OnXianBtnClick;
		UIEventListener.Get(YaoBtn).onClick = _OnYaoBtnClick;
		// A click on the popup outside the four buttons closes it without changing the set.
		UIEventListener.Get(this.gameObject).onClick = _OnPanelClick;
	}
	
	void _RemoveEventListener(){
		UIEventListener.Get(FoBtn).onClick = null;
		UIEventListener.Get(RenBtn).onClick = null;
		UIEventListener.Get(XianBtn).onClick = null;
		UIEventListener.Get(YaoBtn).onClick = null;
	}
	void _OnFoBtnClick(GameObject go) {
		_handbookWnd.LoadCardSet(HandbookWndComponent.CardType.CT_BUDDHA);
		_HideSelf();
	}
	
	void _OnRenBtnClick(GameObject go) {
		_handbookWnd.LoadCardSet(HandbookWndComponent.CardType.CT_HUMAN);
		_HideSelf();
	}
	
	void _OnXianBtnClick(GameObject go) {
		_handbookWnd.LoadCardSet(HandbookWndComponent.CardType.CT_IMMORTAL);
		_HideSelf();
	}
	
	void _OnYaoBtnClick(GameObject go) {
		_handbookWnd.LoadCardSet(HandbookWndComponent.CardType.CT_MONSTER);
		_HideSelf();
	}
	
	void _OnPanelClick(GameObject go) {
		_HideSelf();
	}
	
	void _HideSelf() {
		SetParent(null);
		gameObject.SetActive(false);
	}
}
