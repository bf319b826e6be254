/*
 * Keeps a BoxCollider lined up with a scrolled NGUI panel. Init records the collider center, the
 * panel position and the panel's clip range. It must run before Update, ScollerUpdate or InitPanel
 * use them.
 */
using UnityEngine;

public class UIBoxColliderPosUpdate : MonoBehaviour {

    public Transform _scollerObj;

    private BoxCollider _boxCollider;
    private Vector3 _bosColliderDefaultPos = Vector3.zero;
    private Vector3 _scollerObjDefaultPos = Vector3.zero;
    private Vector4 _scollerPanelDefaultRange = Vector4.zero;

	// Use this for initialization
	public void Init () {
        if (_scollerObj == null)
            return;
        _boxCollider = this.transform.GetComponent<BoxCollider>();
        _bosColliderDefaultPos = _boxCollider.center;
        _scollerObjDefaultPos = _scollerObj.localPosition;
        _scollerPanelDefaultRange = _scollerObj.GetComponent<UIPanel>().clipRange;
	}
	
	// Update is called once per frame
	void Update () {
        if (_scollerObj == null)
            return;
        Vector3 center = _boxCollider.center;
        // Moves the collider opposite to the panel's offset, divided by the panel's scale: a panel
        // 100 above its start at scale 2 puts the center 50 below its default.
        center.y = _bosColliderDefaultPos.y - (_scollerObj.localPosition.y - _scollerObjDefaultPos.y) / _scollerObj.localScale.y;
        _boxCollider.center = center;
	}

    public void ScollerUpdate(float scoller){
        // Moving the position up and the clip range down by the same amount keeps the visible
        // window in place; an offset of 312 gives +312 and -312.
        _scollerObj.localPosition = _scollerObjDefaultPos  + new Vector3(0, scoller, 0);
        Vector4 temp = _scollerObj.GetComponent<UIPanel>().clipRange;
        _scollerObj.GetComponent<UIPanel>().clipRange = _scollerPanelDefaultRange - new Vector4(0, scoller, 0, 0);
    }

    public void InitPanel(){
        _scollerObj.localPosition = _scollerObjDefaultPos;
        _scollerObj.GetComponent<UIPanel>().clipRange = _scollerPanelDefaultRange;
    }
}
