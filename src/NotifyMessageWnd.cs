/*
 * Shows a single notification banner that unfolds, stays for stayTime seconds or until the player
 * taps, folds away and then calls an optional callback. PopNotify replaces anything pending with
 * one message. While the window is open and nothing is playing, Update starts the next queued
 * message, or closes the window when the queue is empty. The animation is a chain of tween
 * callbacks: StartAnim widens the background strip, AnimStep2 grows it and the text to full
 * height, NotifyStay waits, AnimStep3 shrinks the heights, AnimStep4 narrows the strip to nothing,
 * and AnimFinished clears isPlaying and fires the callback. isPlaying is the state shared by
 * Update and PopNotify to decide when a new message may start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

	public class NotifyMessageWnd : BaseWnd
	{
        public delegate void VoidDelegate();

        /// <summary>
        /// The open phase and the close phase each take foldTime, split into two tweens of foldTime
        /// / 2; with 0.15, each tween lasts 0.075 seconds.
        /// </summary>
        public float foldTime = 0.15f;
        public float stayTime = 2.0f;

        private VoidDelegate mFadeOutCallback = null;

        private GameObject goClickArea;            //按键
		private GameObject goNotifyBoard;					//公告板面
        private UISprite sprtBackground;                //背景
        private UILabel lblMessage;
        private bool isPlaying = false;

        private Vector3 originBackgroundScale;
        private Vector3 originMessageScale;

        /// <summary>
        /// Set when the player taps during the stay, so the timed fold in NotifyStay does not run a
        /// second time.
        /// </summary>
        private bool isInterrupted;

        /// <summary>
        /// One pending notification: a TipsLocal key or literal text, whether it is modal, and the
        /// callback to run once it has folded away.
        /// </summary>
        private struct NotifyMessageData
        {
            public string textIdOrText;
            public bool isModal;
            public VoidDelegate mFadeOutCallback;
        }
        private Queue<NotifyMessageData> notifysQueue = new Queue<NotifyMessageData>();

        protected override void OnOpen()
        {
            AddReference();
        }
        private void AddReference()
        {
            if (null == goClickArea)
            {
                goClickArea = WndRootGameobject.transform.Find("Anchor-Center/InterruptClickArea").gameObject;
                // The tap area is stretched over the screen and stays hidden except during the
                // stay phase.
                AddStretch(goClickArea);
                UIEventListener.Get(goClickArea).onClick += OnUserInterruptClicked;
                goClickArea.SetActive(false);
            }

            if (null == goNotifyBoard)
            {
                goNotifyBoard = WndRootGameobject.transform.Find("Anchor-Center/NotifyBoard").gameObject;
                // The whole root stays hidden until StartAnim shows it.
                NGUITools.SetActive(WndRootGameobject, false);
            }

            if (null == sprtBackground)
            {
                sprtBackground = goNotifyBoard.transform.Find("Background").GetComponent<UISprite>();
                // In a BattleScene the background scale is multiplied by the aspect ratio times
                // 2/3, so 1920 by 1080 gives about 1.78 × 0.667 ≈ 1.19; elsewhere the prefab scale
                // is kept. This is computed only once, when sprtBackground is first found.
                if (GameApp.GetScenesManager().CurrentScene as BattleScene)
                {
                    originBackgroundScale = (Screen.width/ (float)Screen.height)* (2.0f/ 3.0f) * sprtBackground.transform.localScale;
                }
                else
                {
                    originBackgroundScale = sprtBackground.transform.localScale;
                }
                
            }

            if (null == lblMessage)
            {
                lblMessage = goNotifyBoard.transform.Find("Message").GetComponent<UILabel>();
                originMessageScale = lblMessage.transform.localScale;
            }
        }

        public override void Update()
        {
            // Acts only while open and idle; after AnimFinished clears isPlaying, an empty queue
            // closes the window on the next frame.
            if ( IsOpen() && ( !isPlaying ) )
            {
                if ( notifysQueue.Count > 0 )
                {
                    StartAnim(notifysQueue.Dequeue());
                }
                else
                {
                    CloseWnd();
                }
            }
        }

        /// <summary>
        /// Clearing the queue and isPlaying lets the new message start on the next Update without
        /// waiting for the current one to finish; the window must be open for Update to pick it up.
        /// </summary>
        public void PopNotify( string textId, bool modal, VoidDelegate fadeOutCallback)
        {
            Debuger.Log("Notify pop, text : " + textId);
            isPlaying = false;
            notifysQueue.Clear();
            notifysQueue.Enqueue(new NotifyMessageData() { textIdOrText = textId, isModal = modal, mFadeOutCallback = fadeOutCallback });
        }

        private void StartAnim(NotifyMessageData data)
        {
            if (null == goNotifyBoard)
            {
                AddReference();
            }

            if (null == goNotifyBoard)
            {
                Debuger.LogError("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!Go notify board is still null!");
                // If the board still cannot be found while the window is closed, the window is
                // opened and the message requeued so Update retries it.
                if (!IsOpen())
                {
                    OpenWnd();
                    notifysQueue.Enqueue(data);
                }
                return;
            }

            NGUITools.SetActive(WndRootGameobject, true);

            // Stopping coroutines on the background cancels any NotifyStay still waiting from an
            // earlier message.
            sprtBackground.StopAllCoroutines();
            goClickArea.SetActive(false);

            m_bModal = data.isModal;

            string messageText = GameApp.GetLocalization().GetText("TipsLocal", data.textIdOrText);
            // Uses the same "no string" fallback, so text that is not a TipsLocal key is shown as
            // given.
            if (messageText.Equals("no string"))
            {
                messageText = data.textIdOrText;
            }
            lblMessage.text = messageText;

            // Both start collapsed: the background at zero width and one unit high, the message at
            // zero in both axes.
            sprtBackground.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
            lblMessage.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

            // The first tween widens the background to its full x while the height stays 1, giving
            // a thin line.
            Vector3 backgroundTargetScale = originBackgroundScale; backgroundTargetScale.y = 1.0f;
            TweenScale backgroundTween = TweenScale.Begin(sprtBackground.gameObject, foldTime / 2.0f, backgroundTargetScale);
            backgroundTween.onFinished += AnimStep2;

            isPlaying = true;

            isInterrupted = false;

            mFadeOutCallback = data.mFadeOutCallback;

            GameApp.GetAudioManager().PlayUIAudio("15", 0f);
        }

        private void AnimStep2(UITweener tween)
        {
            TweenScale backgroundTween = TweenScale.Begin(sprtBackground.gameObject, foldTime / 2.0f, originBackgroundScale);
            backgroundTween.delay = 0.0f;
            backgroundTween.onFinished += WaitForFoldBack;

            // The message starts at full width and zero height and grows to its prefab scale
            // alongside the background.
            Vector3 messageStartScale = originMessageScale; messageStartScale.y = 0.0f;
            lblMessage.transform.localScale = messageStartScale;
            TweenScale messageTween = TweenScale.Begin(lblMessage.gameObject, foldTime / 2.0f, originMessageScale);
            messageTween.delay = 0.0f;
        }

        private void WaitForFoldBack(UITweener tween)
        {
            sprtBackground.StartCoroutine(NotifyStay());
        }

        private IEnumerator NotifyStay()
        {
            // The tap area is active only during the stay, so taps made before the banner has
            // unfolded are not caught.
            goClickArea.SetActive(true);
            yield return new WaitForSeconds(stayTime);
            goClickArea.SetActive(false);

            // Skipped when a tap has already started the fold.
            if ( !isInterrupted )
            {
                AnimStep3();
            }
        }

        private void OnUserInterruptClicked(GameObject go)
        {
            if ( !isInterrupted )
            {
                isInterrupted = true;
                AnimStep3();
            }
        }

        private void AnimStep3()
        {
            // Folds the heights back, the background to 1 and the message to 0, while both keep
            // their widths.
            Vector3 backgroundTargetScale = originBackgroundScale; backgroundTargetScale.y = 1.0f;
            TweenScale backgroundTween = TweenScale.Begin(sprtBackground.gameObject, foldTime / 2.0f, backgroundTargetScale);
            backgroundTween.onFinished += AnimStep4;

            Vector3 messageTargetScale = originMessageScale; messageTargetScale.y = 0.0f;
            TweenScale messageTween = TweenScale.Begin(lblMessage.gameObject, foldTime / 2.0f, messageTargetScale);
        }

        private void AnimStep4(UITweener tween)
        {
            // The final tween narrows the background to zero width; only this tween's finish ends
            // the message.
            TweenScale backgroundTween = TweenScale.Begin(sprtBackground.gameObject, foldTime / 2.0f, new Vector3(0.0f, 1.0f, 1.0f));
            backgroundTween.delay = 0.0f;
            backgroundTween.onFinished += AnimFinished;
        }

        private void AnimFinished(UITweener tween)
        {
            // Clearing isPlaying lets Update start the next message or close the window.
            isPlaying = false;

            if ( null != mFadeOutCallback )
            {
                mFadeOutCallback();
            }
        }

        private void AddStretch(GameObject go)
        {
            UIStretch uis = go.GetComponent<UIStretch>();
            if ( null == uis )
            {
                uis = go.AddComponent<UIStretch>();
            }
            uis.uiCamera = GameApp.GetUIManager().GetUICamera();
            uis.style = UIStretch.Style.Both;
            // Both sizes are the object's scale divided by 1130 and 640, so a scale of 565 by 320
            // gives 0.5 by 0.5.
            uis.initialSize = new Vector2(go.transform.localScale.x / 1130.0f, go.transform.localScale.y / 640.0f);
            uis.relativeSize = new Vector2(go.transform.localScale.x / 1130.0f, go.transform.localScale.y / 640.0f);
        }
	}
