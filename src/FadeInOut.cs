/*
 * Fades a child "BlackMask" sprite over this object. StartFade, also run from Start, sets alpha to
 * 0 and status to FadeIn. Update then raises alpha at mFadeSpeed per second; once it passes 1 it
 * is clamped, the status becomes FadeWaiting and OnFadeOut fires. A caller must then set Status to
 * FadeOut, and alpha falls. Once it drops below 0, OnFadeIn fires, both callbacks are cleared and
 * the object deactivates.
 */
using System;
using UnityEngine;

public class FadeInOut : MonoBehaviour
{
	// Fade Delegate.
	public delegate void FadeFinish();
	public FadeFinish OnFadeIn;
	public FadeFinish OnFadeOut;

	// Fade enum.
	public enum FadeStatus
	{
		Paused = 0,
		FadeIn,
		FadeWaiting,
		FadeOut
	}

	// Fade Sprite.
	private UISprite mFadeSprite;

	// Fade Speed.
	private float mFadeSpeed = 2.0f;

	// Fade alpha.
	private float mFadeAlpha = 1.0f;
	private float mLastFadeAlpha = 1.0f;

	// status.
	private FadeStatus mStatus = FadeStatus.FadeIn;

	void Start()
	{
		StartFade();
	}

	void Update()
	{
		switch (mStatus)
		{
			case FadeStatus.FadeIn:
				// At speed 2, going from 0 to 1 takes about half a second.
				mFadeAlpha += mFadeSpeed * Time.deltaTime;
				break;

			case FadeStatus.FadeWaiting:
				break;

			case FadeStatus.FadeOut:
				mFadeAlpha -= mFadeSpeed * Time.deltaTime;
				break;
		}

		if (mFadeAlpha > 1.0f)
		{
			// Clamping to exactly 1 keeps this branch from firing again while the status is
			// FadeWaiting.
			mStatus = FadeStatus.FadeWaiting;
			mFadeAlpha = 1.0f;
			FadeOut();

		}

		if (mFadeAlpha < 0.0f)
		{
			mFadeAlpha = 0.0f;
			FadeIn();
		}

		if (mFadeSprite != null)
		{
			mFadeSprite.alpha = mFadeAlpha;
		}
	}

	public FadeStatus Status
	{
		get
		{
			return mStatus;
		}
		set
		{
			mStatus = value;
		}
	}

	public void StartFade()
	{
		if (mFadeSprite == null)
		{
			mFadeSprite = transform.Find("BlackMask").GetComponent<UISprite>();
		}

		mFadeAlpha = 0.0f;
		mLastFadeAlpha = 0.0f;

		mFadeSprite.alpha = 0.0f;
		mStatus = FadeStatus.FadeIn;

		gameObject.SetActive(true);
	}

	private void FadeOut()
	{
		if (OnFadeOut != null)
			OnFadeOut();
	}

	private void FadeIn()
	{
		if (OnFadeIn != null)
			OnFadeIn();

		OnFadeIn = null;
		OnFadeOut = null;

		gameObject.SetActive(false);
	}
}
