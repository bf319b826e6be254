/*
 * A reusable info button. Show sets its sprites, its click handler and an optional callback, and
 * Update then passes the notify control to that callback every fifth frame so it can refresh its
 * counts.
 */
using UnityEngine;

public class PlayerinfoButton : MonoBehaviour {
    public UISprite sprtTitle;
    public UISprite sprtIcon;
    public MulNotifyLabelCtrl notifyCtrl;  // 封装的多个数字提示控件

    private System.Action<MulNotifyLabelCtrl> notifyUpdate;  // 更新提示arrow num的回掉

    /// <summary>
    /// Runs only on frames whose count is a multiple of 5.
    /// </summary>
    void Update()
    {
        if (Time.frameCount % 5 != 0)
        {
            return;
        }

        if (notifyUpdate != null)
        {
            if (null != notifyCtrl)
            {
                notifyUpdate(notifyCtrl);
            }
            else
            {
                Debug.Log("Warning: No suitable notify ctrl handle the callback!");
            }
            
        } 
    }

    // scale参数主要是为了自动调节relative size的（也可以去掉）
    public void Show(string titleSprt, string iconSprt, UIEventListener.VoidDelegate clickCallBack, 
        System.Action<MulNotifyLabelCtrl> notifyUpdateCallBack = null, float scale = 1.0f)
    {
        gameObject.SetActive(true);

        // The assignment sits inside the condition: the title sprite is enabled only for a
        // non-empty name and stays disabled otherwise.
        if (sprtTitle.enabled = (!string.IsNullOrEmpty(titleSprt)))
        {
            sprtTitle.spriteName = titleSprt;
            sprtTitle.MakePixelPerfect();
        }
        
        sprtIcon.spriteName = iconSprt;
        sprtIcon.MakePixelPerfect();
        // scale multiplies the icon scale left by MakePixelPerfect; 1.0 keeps it unchanged.
        Vector3 aVector3 = sprtIcon.cachedTransform.localScale;
        aVector3 *= scale;
        sprtIcon.cachedTransform.localScale = aVector3;

        UIEventListener.Get(gameObject).onClick = clickCallBack;

        // A null callback stops the periodic updates.
        notifyUpdate = notifyUpdateCallBack;
    }

    /// <summary>
    /// The sound plays on press down only, not on release.
    /// </summary>
    void OnPress(bool isPressed)
    {
        // 播放按钮音效
        if (isPressed)
        {
            GameApp.GetAudioManager().PlayUIAudio("0", 0f);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
