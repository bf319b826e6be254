/*
 * Drives a vertical, slot-snapping scroll of an NGUI clipped panel. Drag stores the latest drag
 * delta, and Update moves the panel by it with decaying inertia, shifting clipRange so the visible
 * window stays put. Once the motion dies down after Drop, Update rounds the offset to the nearest
 * child slot, raises GetCurrentChoseEvent and eases the panel onto that slot. MoveToThis and
 * UIcentInit choose a slot directly, the first animated and the second instant. Update reads
 * contents and DragStartY, which contentsObjInit sets, and Drag, UIcentInit and MoveToThis call it
 * when contents is still null.
 */
using UnityEngine;
//这个挂在panel上
public class UIcenterPosition : MonoBehaviour
{
    public delegate void GetCurrentChose(int CurrentChose, GameObject Go);
    public event GetCurrentChose GetCurrentChoseEvent;
    /// <summary>
    /// Awake assigns this, so the most recently awakened instance is the one stored here.
    /// </summary>
    public static UIcenterPosition Instance = null;

    void Awake()
    {
        Instance = this;
        // The empty handler keeps the event non-null for as long as this component lives.
        GetCurrentChoseEvent += test;
    }
    void OnDestroy()
    {
        GetCurrentChoseEvent -= test;
    }
    void test(int ID, GameObject go)
    {
    }

    public UIPanel Ipanel;//panel
    /// <summary>
    /// Slot spacing in panel-local units; a slot index is round((y - DragStartY) / size), so with
    /// size 100 an offset of 240 gives slot 2.
    /// </summary>
    public int size;//滚动间隔

    private float DragStartY;
    private float DragStartX;
    /// <summary>
    /// Clip rectangle captured once; later updates reuse its z and w size and recompute only the y
    /// offset.
    /// </summary>
    private Vector4 clip; 
    private Vector3 alldelta;

    private UIDragPanelContents[] contents;//子物体，包括子物体的子物体

    /// <summary>
    /// 0 is idle; 1 is set by Drag when CanPanelDrag is false and the motion passes the direction
    /// test, and Drop resets it.
    /// </summary>
    public int DragState = 0;
    public int tempCol; //目前的编码
    private float TimeTr;

    public void contentsObjInit()
    {
        // When Ipanel is already assigned this block is skipped, so DragStartY, DragStartX and
        // clip keep their defaults.
        if (Ipanel == null)
        {
            //获得检索器
            var mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
            Ipanel = mPanel;
            if (Ipanel == null)
            {
                Debug.LogWarning(GetType() +
                    " requires " + typeof(UIDraggablePanel) +
                    " on a parent object in order to work", this);
                // Disabling the component stops Update, which would otherwise use the missing
                // panel.
                enabled = false;
                return;
            }
            DragStartY = Ipanel.transform.localPosition.y;
            DragStartX = Ipanel.transform.localPosition.x;
            clip = Ipanel.clipRange;
        }
        //获得所有的孩子包括孩子的孩子 组件
        contents = null;
        // Child order here defines slot order: contents[i] sits at offset i * size.
        contents = Ipanel.GetComponentsInChildren<UIDragPanelContents>();
    }
    public  Vector3 MoveScale = new Vector3(0.2f,0.2f,0.2f);
    public  float Moment = 0.15f;
    private bool isDraging = true;
    public bool CanPanelDrag = true;
    /// <summary>
    /// Multiplier for the direction test in Drag: with 4, a delta of (10, 3) passes because 10 &lt;
    /// 12.
    /// </summary>
    public float DragDropAffectPrecent = 4;
    public void Drag(Vector2 delta)
    {
        if (!CanPanelDrag)
        {
            if (DragState == 0 &&  Mathf.Abs(delta.x) < Mathf.Abs(delta.y)* DragDropAffectPrecent)
            {
                DragState = 1;
                TimeTr = 0;
                isDraging = true;
            }
            if (DragState <= 0)
            {
                return;
            }
          
        }
        if (contents == null) { contentsObjInit(); }

        // The delta replaces the previous one rather than adding to it, so the latest drag event
        // sets the inertia.
        alldelta = delta;//获得滑动值
    }
    public void Drop()
    {
        isDraging = false;
        DragState = 0;
    }
    
    void Update()
    {
        
        // 如果滑动得很，我才做惯性滑动
        if (Mathf.Abs(alldelta.x + alldelta.y) > 2)
        {
            // A new fling cancels any pending MoveToThis animation.
            if (MoveToThisSwitch) { MoveToThisSwitch = false; }

            //限制滑动范围
            if (Ipanel.transform.localPosition.y - DragStartY <= -15)
            {
                alldelta = Vector3.zero;
            }            
            else if (Ipanel.transform.localPosition.y - DragStartY >= (contents.Length - 1) * size + 15)
            {
                alldelta = Vector3.zero;
            }


            Ipanel.transform.Translate(Time.deltaTime * alldelta.x * MoveScale.x,
                Time.deltaTime * alldelta.y * MoveScale.y, 0, Space.Self);
            // The clip y offset is the negative of the panel offset, so the clip window stays
            // fixed while the contents move.
            Ipanel.clipRange = new Vector4(0, -Ipanel.transform.localPosition.y + DragStartY, clip.z, clip.w);
            
            // A click plays each time the rounded slot index changes during motion.
            JustMoveAudio = ((int)Mathf.Round(((Ipanel.transform.localPosition.y - DragStartY) / size)) ) ;
            if(NowJustMoveAudio != JustMoveAudio)
            {
                NowJustMoveAudio = JustMoveAudio;
                GameApp.GetAudioManager().PlayUIAudio("4", 0f);
            }
            

            // With Moment 0.15, fast motion loses 12.75% per frame, medium motion 15%, and slow
            // motion 52.5%, so it settles quickly near the threshold.
            if (Mathf.Abs(alldelta.x + alldelta.y) > 15)
            {
                alldelta = alldelta - alldelta * Moment * 0.85f;
            }
            else if (Mathf.Abs(alldelta.x + alldelta.y) >= 4.5)
            {
                alldelta = alldelta - alldelta * Moment;
            }
            else if (Mathf.Abs(alldelta.x + alldelta.y) < 4.5)
            {
                alldelta = alldelta - alldelta * Moment * 3.5f;
            }
        }
        else
        {
            if (!isDraging)//停止拖拽
            {
                //一次性抓取编码信息
                if (TimeTr == 0)
                {
                    int tempInt = (int)Mathf.Round(((Ipanel.transform.localPosition.y - DragStartY) / size));//抓取编码
                    // The index is clamped to the children: with 3 children, size 100 and an
                    // offset of 320, round gives 3, which becomes 2.
                    if (tempInt > contents.Length - 1) { tempInt = contents.Length - 1; }
                    if (tempInt < 0) { tempInt = 0; }
                    tempCol = tempInt;
                    if (GetCurrentChoseEvent != null && contents.Length > 0) { GetCurrentChoseEvent(tempCol,contents[tempCol].gameObject); }
                }


                //平滑缓动
                if (Vector3.Distance(Ipanel.transform.localPosition,
                      new Vector3(Ipanel.transform.localPosition.x, DragStartY + tempCol * size, Ipanel.transform.localPosition.z)) > 0.05f)
                {
                    TimeTr += Time.deltaTime * 4;
                    // t grows by 4 per second, so the Lerp reaches the slot in about a quarter of
                    // a second; z is forced to 0.
                    Ipanel.transform.localPosition = Vector3.Lerp(Ipanel.transform.localPosition, 
                        new Vector3(Ipanel.transform.localPosition.x, DragStartY + tempCol * size, 0), TimeTr);
                    Ipanel.clipRange = new Vector4(0, -Ipanel.transform.localPosition.y + DragStartY, clip.z, clip.w);
                }
                else
                {
                    // Setting isDraging back to true ends the snap until the next Drop.
                    TimeTr = 0;
                    DragState = 0;
                    isDraging = true;
                }
            }
        }


        //这里是【老拖拽】时作处理  为了 让 按键  发挥作用  老拖拽状态不会被处理 DragState ==1 则老拖拽成立
        if (TimeTr == 0 && DragState == 1 && Mathf.Abs(alldelta.x + alldelta.y) < 1)
        {
            int j = (int)Mathf.Round((Ipanel.transform.localPosition.y - DragStartY) / size);//抓取编码
            if (j > contents.Length - 1) { j = contents.Length - 1; }
            if (j < 0) { j = 0; }
            tempCol = j;
            if (GetCurrentChoseEvent != null && contents.Length > 0) { GetCurrentChoseEvent(tempCol,contents[tempCol].gameObject); }
        }


        if (MoveToThisSwitch)
        {
            if (Vector3.Distance(Ipanel.transform.localPosition,
                  new Vector3(Ipanel.transform.localPosition.x, DragStartY + MoveToThisNum * size, Ipanel.transform.localPosition.z)) > 0.05f)
            {
                // This animation runs slower than the snap, with t reaching 1 after about a third
                // of a second.
                TimeTrToThis += Time.deltaTime * 3;
                Ipanel.transform.localPosition = Vector3.Lerp(Ipanel.transform.localPosition,
                    new Vector3(Ipanel.transform.localPosition.x, DragStartY + MoveToThisNum * size, 0), TimeTrToThis);
                Ipanel.clipRange = new Vector4(0, -Ipanel.transform.localPosition.y + DragStartY, clip.z, clip.w);

                if (contents.Length == 0)
                {
                    MoveToThisNum = 0;
                }
            }
            else
            {
                // The event fires only on arrival, for the requested slot.
                tempCol = MoveToThisNum;
                if (GetCurrentChoseEvent != null && contents.Length > 0) { GetCurrentChoseEvent(tempCol, contents[tempCol].gameObject); }
                TimeTrToThis = 0;
                isDraging = true;
                MoveToThisSwitch = false;
            }
        }
    }

    public void UIcentInit(int typeID)
    {
        contentsObjInit();

        tempCol = typeID;
        // Only the upper bound is clamped: typeID 7 with 5 children becomes 4.
        if (tempCol >= contents.Length && contents.Length > 0) { tempCol = contents.Length - 1; }

        if (contents.Length != 0)
        {
            if (GetCurrentChoseEvent != null) { GetCurrentChoseEvent(tempCol, contents[tempCol].gameObject); }
        }
        // The panel is placed at once, with no easing.
        Ipanel.gameObject.transform.localPosition = new Vector3(Ipanel.transform.localPosition.x,
            DragStartY + tempCol * size, 0);

        Ipanel.clipRange = new Vector4(0, -Ipanel.transform.localPosition.y + DragStartY, clip.z, clip.w);
    }
    private bool MoveToThisSwitch = false;
    private int MoveToThisNum = 0;
    private float TimeTrToThis = 0;
    private int JustMoveAudio;
    private int NowJustMoveAudio;
    /// <summary>
    /// MoveToThis finds the target by reference; if it is not found, MoveToThisNum keeps its
    /// previous value. It returns false only when the target is already tempCol, though the
    /// animation still starts.
    /// </summary>
    public bool MoveToThis(UIDragPanelContents MoveIndex, bool isEndNum = false)
    {
        if (contents == null) { contentsObjInit(); }
        for (int i = 0; i < contents.Length; i++)
        {
            if (MoveIndex == contents[i])
            {
                MoveToThisNum = i;
                break;
            }
        }
        // With isEndNum, a request for the last of several children targets the one before it.
        if (isEndNum && MoveToThisNum == contents.Length - 1 && contents.Length > 1)
        {
            MoveToThisNum--;
        }
        else if (tempCol == MoveToThisNum)
        {
            TimeTrToThis = 0;
            MoveToThisSwitch = true;
            return false;
        }
        TimeTrToThis = 0;
        MoveToThisSwitch = true;
        return true;
    }
}
