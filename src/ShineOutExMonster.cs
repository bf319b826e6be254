/*
 * Plays a timed swap from one explore object to another. Init makes the original opaque and the
 * new one invisible, and prepares an inactive glow effect. Update then advances a timer and fires
 * each stage once, guarded by its flag. The glow appears at the original's position, and past 1.2
 * seconds the visibility swaps and a localized notice pops. After 2 seconds the final visibility
 * is reapplied every frame.
 */
using UnityEngine;

public class ShineOutExMonster : MonoBehaviour
{
    private BaseExploreObjMgr mObjMgr = null;
    private BaseExploreObject mOrgPet = null;
    private BaseExploreObject mNewPet = null;

    /// <summary>
    /// Times are in seconds, and each stage needs mTimer to be strictly greater than its threshold.
    /// With mShineOutTime at 0 the glow starts on the second Update, once one frame's delta has
    /// been added.
    /// </summary>
    private float mDuration = 2.0f;
    private float mChangeTime = 1.2f;
    private float mNotifyTime = 1.2f;

    private float mTimer = 0;
    private float mShineOutTime = 0;

    private bool mbShineOut = false;
    private bool mbChange = false;
    private bool mbPopNotify = false;

    private GameObject mWhiteGlowObj = null;

    /// <summary>
    /// Must run before the first Update, because Update uses mNewPet and ShineOutEffect uses
    /// mWhiteGlowObj.
    /// </summary>
    public GameObject Init(BaseExploreObjMgr objMgr, BaseExploreObject orgPet, BaseExploreObject newPet)
    {
        mObjMgr = objMgr;
        mOrgPet = orgPet;
        mNewPet = newPet;

        mOrgPet.SetTransparent(1.0f, false);
        mNewPet.SetTransparent(0.0f, false);

        Object resObj = GameApp.GetResourceManager().Load("LogicPrefab/Effect/SunWuKong_Super_2");
        mWhiteGlowObj =  Instantiate(resObj) as GameObject;
        mWhiteGlowObj.SetActive(false);
        return mWhiteGlowObj;
    }

    void ShineOutEffect()
    {
        if (!mbShineOut)
        {
            mbShineOut = true;
                    
            mWhiteGlowObj.SetActive(true);
            mWhiteGlowObj.transform.position = mOrgPet.GetInstance().transform.position;

            // The glow is destroyed 4 seconds after it appears, so it outlasts the 2-second
            // sequence.
            Destroy(mWhiteGlowObj, 4.0f);
        }
    }

    void ChangeBody()
    {
        if (!mbChange)
        {
            mbChange = true;

            mOrgPet.SetTransparent(0.0f, false);
            mNewPet.SetTransparent(1.0f, false);
        }
    }

    void PopNotify()
    {
        if (!mbPopNotify)
        {
            mbPopNotify = true;

            string tipText = GameApp.GetLocalization().GetText("UILocal", "30521");
            ExploreWnd wnd = GameApp.GetUIManager().GetWnd("ExploreWnd") as ExploreWnd;

            tipText = GameApp.GetLocalization().GetText("UILocal", "30520");
            GameApp.GetUIManager().PopNotifyMessageWnd(tipText, true, null);
        }
    }

    void Update()
    {
        if (mTimer < mDuration)
        {
            if (mTimer > mShineOutTime)
            {
                ShineOutEffect();
            }

            if (mTimer > mChangeTime)
            {
                ChangeBody();
            }

            if (mTimer > mNotifyTime)
            {
                PopNotify();
            }
        }
        else
        {
            if (mOrgPet != null)
            {
                mOrgPet.SetTransparent(0.0f, true);
            }
            mNewPet.SetTransparent(1.0f, false);
        }

        mTimer += Time.deltaTime;
    }
}
