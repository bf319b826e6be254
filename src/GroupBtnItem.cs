/*
 * Wraps one button GameObject, caching its label localizer, background sprite, collider and the
 * collider's original size at construction. Show and Hide only record whether the button should
 * appear; EnableShow applies that record or forces the button hidden. Enabled switches between the
 * cached background and collider size and a fixed disabled sprite with a zero-size collider.
 */
using UnityEngine;


public class GroupBtnItem
{
    private const string mStrDisabledBg = "anniuhui";

    /// <summary>
    /// Stays empty when the button has no Background child, and Enabled(true) then restores
    /// nothing.
    /// </summary>
    string mStrOrgBg = string.Empty;

    GameObject mBtnObj;
    UILocalize mLocalize;
    UISprite mBackground;

    BoxCollider mBoxCollider;
    /// <summary>
    /// Cached so that Enabled(true) can restore the clickable area after Enabled(false) shrinks it
    /// to zero.
    /// </summary>
    Vector3 mClickerSize = Vector3.zero;

    bool mbIsShow;

    /// <summary>
    /// The button must carry a BoxCollider, because its size is read here without a null check.
    /// </summary>
    public GroupBtnItem(GameObject btnObj)
    {
        mBtnObj = btnObj;

        Transform tmpTF;

        tmpTF = btnObj.transform.FindChild("Label");
        if (tmpTF != null)
        {
            mLocalize = tmpTF.gameObject.GetComponent<UILocalize>();
        }

        tmpTF = btnObj.transform.FindChild("Background");
        if (tmpTF != null)
        {
            mBackground = tmpTF.gameObject.GetComponent<UISprite>();

            mStrOrgBg = mBackground.spriteName;
        }

        mBoxCollider = mBtnObj.GetComponent<BoxCollider>();
        mClickerSize = mBoxCollider.size;
    }

    public GameObject GetObject()
    {
        return mBtnObj;
    }

    public void SetListener(UIEventListener.VoidDelegate eventListener)
    {
        if (mBtnObj != null)
        {
            // Assigning onClick replaces any earlier click handler instead of adding another one.
            UIEventListener.Get(mBtnObj).onClick = eventListener;
        }
    }

    public void SetLabelKey(int key)
    {
        // A negative key leaves the label unchanged; a non-negative key needs a Label child with a
        // UILocalize component.
        if (key >= 0)
        {
            mLocalize.key = key;
            mLocalize.Refresh(key);
        }
    }

    public void Show()
    {
        mbIsShow = true;
    }

    public void Hide()
    {
        mbIsShow = false;
    }

    /// <summary>
    /// Passing false hides the button whatever was recorded; passing true applies the flag from
    /// Show or Hide. Example: after Hide(), EnableShow(true) still leaves the button inactive.
    /// </summary>
    public void EnableShow(bool bShow)
    {
        if (bShow)
        {
            SetActive(mbIsShow);
        }else
        {
            SetActive(false);
        }
    }

    public void SetActive(bool bActive,int key = -1)
    {
        if (mBtnObj != null)
        {
            mBtnObj.SetActive(bActive);
        }
        // A label key is applied only when the button is being activated; hiding ignores the key.
        if (bActive && key >= 0)
        {
            SetLabelKey(key);
        }
    }

    public void Enabled(bool bEnabled)
    {
        if (bEnabled)
        {
            if (mBackground != null)
            {
                mBackground.spriteName = mStrOrgBg;
            }

            if (mBoxCollider != null)
            {
                mBoxCollider.size = mClickerSize;
            }
        }
        else
        {
            if (mBackground != null)
            {
                mBackground.spriteName = mStrDisabledBg;
            }

            // A zero-size collider blocks clicks while the button stays visible.
            if (mBoxCollider != null)
            {
                mBoxCollider.size = Vector3.zero;
            }
        }
    }
}
