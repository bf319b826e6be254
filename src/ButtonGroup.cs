using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Generate an compositive button group (for example, auto create sprite, label, and notify label )
/// </summary>
public class ButtonGroup : MonoBehaviour {
	public GameObject goButtonTemplate;
	public GameObject goNotifyLebelTemplate;
	
	public UIAtlas NormalAtlas;
	public UIAtlas GrayAtlas;
	
	// Layout for loop all buttons
	public GameObject goButtonsSet;
	public UIDraggablePanel dragPanel;
	
	/// <summary>
	/// Indexed by (int)ButtonColor, so this order must match the enum values.
	/// </summary>
	public string[] buttonColorsSprtName = {"yuanxinghongseanniu", "yuanxinghuanglvseanniu", "yuanxinghuangseanniu", "yuanxinghuiseanniu", "yuanxinglanseanniu", "yuanxinglvseanniu"};
	public Vector2 roofButtonLocPos = new Vector2(0, 193);
	public float spaceY = 114;
	public bool isNewButtonGroupMode = false;
	public bool isAutoAdjustFontSize = true;
    public bool isAutoZoomInFirstButton = true;

    public enum ButtonColor
    {
        eBC_RED = 0,                // red one
        eBC_GREEN_YELLOW = 1,       // green yellow one
        eBC_YELLOW = 2,             // yellow one
        eBC_GRAY = 3,               // gray one
        eBC_BLUE = 4,               // blue one
        eBC_GREEN = 5               // green one
    };
	
	public enum ButtonStatus {
		eBS_NORMAL = 0,			// normal
		eBS_DISABLED,			// disabled
		eBS_HIDE,				// hide
		eBS_UNOPEN,				// unopened(need further description e.g. level not enough reward lock dbid etc)
	}

	/// <summary>
	/// Button positions: 0 is the first (top, main) button and 4 the back button.
	/// </summary>
	public enum eButtonGroupBtnPos {
		eBGBP_Left = 0,
		eBGBP_MidLeft = 1,
		eBGBP_Mid = 2,
		eBGBP_Right = 4,
		eBP_TOPLEFT = 0,
		eBP_TOPRIGHT = 1,
		eBP_BLMID = 4,
		ePos_TOP = 0,
		ePos_BOTTOM = 4,
		eBP_LeftSide = 0,
		eBP_LeftTop = 1,
		eBP_CenterTop = 2,
		eBP_RightTop = 3,
		eBP_RightSide = 4,
		BP_LeftDown1 = 0,
		BP_RightDown = 4,
		eBP_RIGHT_DOWN = 4,
		eBP_RightDown = 4,
		eBP_LEFT = 1,
		eBP_CENTER = 2,
		eBP_RIGHT = 4,
		LEFT_POS = 0,
		RIGHT_POS = 4,
		eBPT_Left = 0,
		eBPT_Right = 4,
		bottom_middle = 4,
		eBI_5 = 4,
		RightUp = 4,
	}

	
	/// <summary>
	/// Keyed by position, not by creation order.
	/// </summary>
	private Dictionary<int, SingleButton> dicButtons = new Dictionary<int, SingleButton>();
	
	void Start() {
		SetUICameraForAnchor("Anchor-Right");
	}
	
	void AddReference() {
        if (null == NormalAtlas) return;
        if (null == GrayAtlas) return;
	}
	
	// id start from index 0, example: 
	// 1.象征性的按钮，在游戏中只能调用一次，原程序中btnId采用1,2...。
	// 2.象征性的按钮只生成一次，两次生成的ID相同。在此升级重构中，在同一家族的两次生成，根据buttonPos替换原先的按钮
	public SingleButton SetButton(int buttonPos, ButtonColor color, string textId, string iconName, 
									UIEventListener.VoidDelegate onClicked = null, float fontSize = 24f, float scaleFactor = 1.0f, bool withNotifyLabel = false) {
		SingleButton singleBnt = null;
		// 如果已经存在，就在此基础上进行更改	
		if(dicButtons.ContainsKey(buttonPos)) {
			singleBnt = dicButtons[buttonPos];
		} else {
			// 新增按钮需要坐标的偏移
			if(dicButtons.Count > 0) {
				// The first button registered is the template itself; later ones are clones of it.
				// So the template must stay alive, and clones copy its current setup.
				singleBnt = NGUITools.AddChild(goButtonsSet.gameObject, goButtonTemplate).GetComponent<SingleButton>();
			} else {
				singleBnt = goButtonTemplate.GetComponent<SingleButton>();
			}
			dicButtons.Add(buttonPos, singleBnt);
		}
		
		// 局部坐标变化
		Vector3 v = singleBnt.transform.localPosition;
		v.x = roofButtonLocPos.x;
		// With the defaults, position 0 sits at y=193 and position 4 at 193 - 4*114 = -263.
		v.y = roofButtonLocPos.y - buttonPos * spaceY;
		singleBnt.transform.localPosition = v;
		// set button color
		singleBnt.SetButtonColor(buttonColorsSprtName[(int)color]);
		// set button text
		singleBnt.SetButtonText(textId);
		// set button icon
		singleBnt.SetButtonIcon(iconName);
		// set button click event
		singleBnt.SetClickedEventListener(onClicked);
		// set button font size
		singleBnt.SetFontSize(fontSize);
		// adjust font size
		if(isAutoAdjustFontSize) {
			singleBnt.AutoAdjustFontSize();
		}

        // set notify label

		if(withNotifyLabel) {
			singleBnt.notifyLabel = NGUITools.AddChild(singleBnt.gameObject, goNotifyLebelTemplate).GetComponent<NotifyLabelCtrl>();
			NGUITools.SetActive(singleBnt.notifyLabel.gameObject, true);
			// set notify label position
			singleBnt.notifyLabel.transform.localPosition = new Vector3(34, 34, -4);
		}

        // set scale
        if (isAutoZoomInFirstButton && buttonPos == 0)
        {
            scaleFactor = 1.1f;
        }

		singleBnt.SetScale(scaleFactor);

		// Position 4 is treated as the back button and gets click sound "1".
		if(buttonPos == 4) {
			//back button
			singleBnt.SetClickedSound("1");
		} else {
			singleBnt.SetClickedSound("0");
		}
		
		// 父节点赋值，为了Destroy children时的操作
		singleBnt.btnGroup = this;
		
		// 统一命名，便于GetButtonByPos
		singleBnt.gameObject.name = "Button" + buttonPos;
		
		return singleBnt;
	}
	
	public SingleButton SetButton(eButtonGroupBtnPos buttonPos, ButtonColor color, string textId, string iconName, 
									UIEventListener.VoidDelegate onClicked, float fontSize = 24f, float scaleFactor = 1.0f, bool withNotifyLabel = false) {
		return SetButton((int)buttonPos, color, textId, iconName, onClicked, fontSize, scaleFactor, withNotifyLabel);
	}
	
	public SingleButton GetButtonByPos(eButtonGroupBtnPos pos) {
		return GetButtonByPos((int)pos);
	}
	
	public SingleButton GetButtonByPos(int posIndex) {
		SingleButton ret;
		// Returns null for a position that was never set.
		dicButtons.TryGetValue(posIndex, out ret);
		return ret;
	}
	
	// Set scroll view whether move or not.
	// Is not same by set dragPanel.scale = 0 and set dragPanel.enable = false 
	public void SetDraggable(bool canDrag) {
		// A scale of (0,1,0) allows vertical drag only. Clipping turned off by the false branch is
		// not turned back on here.
		if(canDrag) {
			dragPanel.scale = new Vector3(0, 1, 0);
			dragPanel.restrictWithinPanel = true;
		}
		else {
			dragPanel.scale = Vector3.zero;
			dragPanel.restrictWithinPanel = false;
			dragPanel.panel.clipping = UIDrawCall.Clipping.None;
		}
	}
	
	public void SetAutoAdjustFontSize(bool state) {
		isAutoAdjustFontSize = state;
	}

    public void SetAutoZoomInFirstButton(bool state) {
        isAutoZoomInFirstButton = state;
    }

    // Wnd内的的SceneUI需要绑定一下UICamera
	void SetUICameraForAnchor(string anchorObjectName)
	{
		// 绑定cameraUI
        Transform anchorTransform = this.transform.Find(anchorObjectName);
		if(null != anchorTransform)
		{
			UIAnchor anchor = anchorTransform.GetComponent<UIAnchor>();
			if(null != anchor)
			{
				anchor.uiCamera = GameApp.GetUIManager().GetUICamera();
			}
		}
	}
}
