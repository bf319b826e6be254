/*
 * Lays out one chat input row each frame as an optional three-part prefix (a leading label, the
 * target name and a trailing label) followed by the chat text. The text's line width shrinks by
 * the prefix width, and two click colliders are resized to match. SetTargetNameDisplay switches
 * the prefix on or off and fills or clears its labels; Update reads that flag and recomputes
 * positions, widths and colliders. Start must find both required labels, or it stops before
 * caching the maximum text width.
 */
using UnityEngine;

public class ChatInputTransformSelfAdapt : MonoBehaviour 
{
    public int targetNameLabelMinWidth = 50;                     //targetNameLabel的最小宽度
    
    public UILabel targetNameLabel;                             //目标名字
    public UILabel chatContentLabel;                            //聊天内容
    public BoxCollider contentBoxCollider;                      //内容的碰撞器
    public BoxCollider targetNameBoxCollider;                         //目标名字碰撞器

    public UILabel target0Label;                                //“对”label
    public UILabel target1Label;                                //“说：”label

    private float _defaultSize = 24.0f;                    //字体默认大小
    private float _defaultHight = 52.0f;                    //碰撞器默认高度

    private int _maxContentWidth;                           //聊天内容的最大宽度
    private Vector3 _targetNameLabelPos;                    //“对xxx”的位置
    private Vector3 _chatContentLabelPos;                   //聊天内容的位置

    private bool _isTargetNameShow = false;                 //对谁说标志
    private string _targetName = string.Empty;              //对谁说字符串

    public string TargetName
    {
        get { return _targetName; }
        set { _targetName = value; }
    }
	// Use this for initialization
	void Start () 
    {

        // Without both labels, Start returns before caching anything, which leaves the maximum
        // width at 0.
        if(targetNameLabel == null || chatContentLabel == null)
        {
            Debug.LogError("Please set targetNameLabel and chatContentLabel!");
            return;
        }

        _targetNameLabelPos = targetNameLabel.transform.localPosition;
        _chatContentLabelPos = chatContentLabel.transform.localPosition;
        // The chat label's starting lineWidth is the full width shared by prefix and text. The
        // default size becomes the name label's x scale, which Update multiplies by each label's
        // relativeSize to get pixel widths.
        _maxContentWidth = chatContentLabel.lineWidth;
        _defaultSize = targetNameLabel.transform.localScale.x;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // A hidden prefix gives a multiplier of 0, so all three prefix widths are 0 and the chat
        // text starts at x 0 with the full cached width.
        float curSize = 0.0f;
        if(_isTargetNameShow)
        {
            curSize = _defaultSize;
        }
        else
        {
            curSize = 0.0f;
        }

        // Each width is relativeSize.x times the scale, cut to an int: a relativeSize of 1.5 at
        // scale 24 gives 36.
        int target0Width = (int)(target0Label.relativeSize.x * curSize);
        int targetNameWidth = (int)(targetNameLabel.relativeSize.x * curSize);
        int target1Width = (int)(target1Label.relativeSize.x * curSize);

		// The minimum applies only while the prefix is shown: a name measuring 30 is widened to
		// the default 50, which pushes the trailing label and the text 20 further right.
		if(_isTargetNameShow && targetNameWidth < targetNameLabelMinWidth)
		{
			targetNameWidth = targetNameLabelMinWidth;
		}

        // Labels are placed left to right, each at the running sum of the widths before it, so the
        // name label starts right after the leading label.
        Vector3 rowPos = new Vector3(target0Width,0.0f,-1.0f);
        targetNameLabel.transform.localPosition = rowPos;

        rowPos.x += targetNameWidth;
        target1Label.transform.localPosition = rowPos;

        rowPos.x += target1Width;
        chatContentLabel.transform.localPosition = rowPos;

        // With a cached width of 400 and prefix widths 24, 50 and 48, the text wraps at 278.
        chatContentLabel.lineWidth = _maxContentWidth - target0Width - targetNameWidth - target1Width;
        chatContentLabel.pivot = UIWidget.Pivot.Left;
        // The name collider is as wide as all three prefix widths, but it is centred at the
        // leading width plus half the name width, using integer division.
        targetNameBoxCollider.center = new Vector3(target0Width + targetNameWidth/2,0.0f,-1.0f);
        targetNameBoxCollider.size = new Vector3(target0Width + targetNameWidth + target1Width,_defaultHight,1);
        // The content collider is centred half a line width past the end of the prefix, so it
        // covers the text area.
        contentBoxCollider.center = new Vector3(chatContentLabel.lineWidth/2 + target0Width + targetNameWidth + target1Width,0.0f,0.0f);
        contentBoxCollider.size = new Vector3(chatContentLabel.lineWidth,_defaultHight,1);
	}


    /// <summary>
    /// Showing uses the stored name, or a localized fallback when none is stored. Hiding after a
    /// shown state first copies the label's current text into the stored name, so the next show
    /// restores it, including the fallback text if that was what was showing.
    /// </summary>
    public void SetTargetNameDisplay(bool isNeed)
    {
        if(isNeed)
        {
            if(string.IsNullOrEmpty(_targetName))
            {
                targetNameLabel.text = GameApp.GetLocalization().GetText("UILocal", 40203);
            }
            else
            {
                targetNameLabel.text = _targetName;
            }

            target0Label.text = GameApp.GetLocalization().GetText("UILocal", 40201);
            target1Label.text = GameApp.GetLocalization().GetText("UILocal", 40202);
        }
        else
        {
            if(_isTargetNameShow != isNeed)
            {
                _targetName = targetNameLabel.text;
            }

            targetNameLabel.text = string.Empty;
            target0Label.text = string.Empty;
            target1Label.text = string.Empty;
        }

        _isTargetNameShow = isNeed;
    }
}
