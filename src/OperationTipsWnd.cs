/*
 * Shows stacked tip popups that rise and fade, drawn from a queue. TryPop records a request, and
 * Update releases one request every fCanPopTime seconds to Pop. Pop clones the hidden template,
 * tweens the clone upward and fades it after a short stay, and appends its position tween to
 * tweenPosList. Each finished fade calls PopEnd, which destroys the oldest clone and closes the
 * window when popTipsNum reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OperationTipsWnd : BaseWnd
{
    public string textId;

    /// <summary>
    /// Counts the tips on screen. Pop increments it and PopEnd decrements it.
    /// </summary>
    private int popTipsNum = 0;

    private struct PopData
    {
        public string txtId;
        public bool defaultCol;
        public bool isModal;
    }

    private float fPopTime = 0.8f;
    private float fStayTime = 0.3f;
    private float fCanPopTime = 0.5f;

    private Vector3 tweenPosFrom;
    private Vector3 tweenPosTo;
    private float tweenAlfFrom = 1.0f;
    private float tweenAlfTo = 0.0f;

    private int layerCounter = 0;

    private Queue<TweenPosition> tweenPosList = new Queue<TweenPosition>();
    private Queue<PopData> popList = new Queue<PopData>();

    private GameObject template;
    private Vector3 originScale;
    private Vector3 originPos;
    private Quaternion originRot;
    private int popHeight = 160;
    private int padY = 0;

    private int maxTipsNum = 5;
    /// <summary>
    /// Starts equal to fCanPopTime, so the first queued tip appears on the first Update without
    /// waiting.
    /// </summary>
    private float popTimer = 0.5f;

    protected override void OnOpen()
    {
        // Child is only a template. Its panel alpha is set to 0 so it stays invisible, and clones
        // of it become the visible tips. Each tip rises popHeight units from the template
        // position, for example from y 0 to 160.
        Transform child = WndRootGameobject.transform.Find("Child");
        child.GetComponent<UIPanel>().alpha = 0;
        tweenPosFrom = child.localPosition;
        tweenPosTo = child.localPosition;
        tweenPosTo.y += popHeight;
        template = child.gameObject;

        originPos = child.localPosition;
        originRot = child.localRotation;
        originScale = child.localScale;
    }

    protected override void OnClose()
    {
        popTipsNum = 0;
    }

    public override void Update()
    {
        popTimer += Time.deltaTime;

        if (popTimer >= fCanPopTime)
        {
            popTimer = 0.0f;
            if (popList.Count > 0)
            {
                // Once maxTipsNum (5) tips are showing, the oldest is ended early through PopEnd
                // before the new one is added.
                if (tweenPosList.Count >= maxTipsNum)
                {
                    PopEnd(tweenPosList.Peek().GetComponent<TweenAlpha>());
                }

                PopData pd = popList.Dequeue();

                //set modal
                m_bModal = pd.isModal;

                // Restores the text and modal flag captured by TryPop, because Pop reads textId
                // from the field.
                this.textId = pd.txtId;
                this.Pop(pd.defaultCol);

            }
        }
    }

    /// <summary>
    /// Shows nothing by itself. It snapshots the current textId and m_bModal, and the tip appears
    /// on a later Update.
    /// </summary>
    public void TryPop(bool bDefaultColor)
    {
        PopData pd;

        pd.txtId = this.textId;
        pd.defaultCol = bDefaultColor;
        pd.isModal = m_bModal;

        popList.Enqueue(pd);
    }

    public void Pop(bool bDefaultColor)
    {

        popTipsNum++;
        layerCounter++;

        Transform child = (Object.Instantiate(template) as GameObject).transform;
        child.parent = WndRootGameobject.transform;
        child.localPosition = originPos;
        child.localRotation = originRot;
        child.localScale = originScale;

        var e = tweenPosList.GetEnumerator();
        while (e.MoveNext())
        {
            e.Current.from.y += padY;
            e.Current.to.y += padY; 
        }
        

        this.AttachTween(child);

        TweenPosition tweenPos = child.GetComponent<TweenPosition>();
        TweenAlpha tweenAlf = child.GetComponent<TweenAlpha>();

        tweenPosList.Enqueue(tweenPos);
        // layerCounter grows on every Pop and is never reset. Each tip therefore gets its own,
        // more negative z, which stays fixed for the whole tween.
        tweenPos.from.z = -layerCounter;
        tweenPos.to.z = -layerCounter;

        UILabel label = child.Find("Label").GetComponent<UILabel>();


        string tipText = GameApp.GetLocalization().GetText("TipsLocal", textId);
        // A lookup result of "no string" is treated as a missing entry, and the raw textId is
        // shown instead.
        if (tipText.Equals("no string"))
        {
            tipText = textId;
        }

        if(bDefaultColor)
        {
            tipText = FontMgr.FontColor_LightYellow + tipText;
        }

        label.text = tipText;

        tweenPos.Reset();
        tweenPos.Play(true);

        tweenAlf.Reset();
        tweenAlf.Play(true);
    }


    private void AttachTween(Transform child)
    {
        TweenPosition tweenPos = child.GetComponent<TweenPosition>();
        if( null == tweenPos)
        {
            tweenPos = child.gameObject.AddComponent<TweenPosition>();
        }

        TweenAlpha tweenAlf = child.GetComponent<TweenAlpha>();
        if( null == tweenAlf )
        {
            tweenAlf = child.gameObject.AddComponent<TweenAlpha>();
        }

        tweenPos.from = tweenPosFrom;
        tweenPos.to = tweenPosTo;
        tweenPos.duration = fPopTime;
        tweenPos.delay = fStayTime;

        tweenAlf.from = tweenAlfFrom;
        tweenAlf.to = tweenAlfTo;
        // Every clone's fade ends in PopEnd. All clones share one delay and duration, so they
        // finish in the order they were queued. This matches PopEnd's dequeue of the oldest clone
        // rather than the tween it is given.
        tweenAlf.onFinished+= this.PopEnd;
        tweenAlf.duration = fPopTime;
        tweenAlf.delay = fStayTime;
    }

    public void AnimationEnd(GameObject go)
    {
        popTipsNum--;
        if (popTipsNum == 0)
        {
            this.CloseWnd();
            
        }
 
    }

    public void PopEnd( UITweener tween )
    {
        GameObject.Destroy(tweenPosList.Dequeue().gameObject);
        popTipsNum--;
        if( popTipsNum == 0)
        {
            this.CloseWnd();
            
        }
   
    }

}
