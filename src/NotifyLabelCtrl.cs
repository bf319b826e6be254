/*
 * Holds three UI classes. NotifyLabelCtrl keeps a notification count and shows its GameObject when
 * the count is raised or set non-zero. On each Update it hides itself at zero and renders the
 * count as a digit, as "N" above nine, or not at all when negative, while clicks call back through
 * Init. NotifyTag is an empty marker component. PopExploreReward loads a reward popup through the
 * UI manager and queues a reward with PopupReward. Once a delay has passed and the prefab has
 * arrived, it shows per-type icons with green text and restarts an animation.
 */
using UnityEngine;

/// <summary>
/// 通知数量显示组件。当红点弹出时，显示当前通知数量。
/// </summary>
public class NotifyLabelCtrl : MonoBehaviour
{
    /// <summary>
    /// Update sets this label's enabled flag and text every frame while the object is active.
    /// </summary>
    public UILabel Label_Nums;
    /// <summary>
    /// Clicks on this object are routed to the callback; when it is unassigned, the control shows
    /// counts but never calls back.
    /// </summary>
    public GameObject Object_Click;

    public delegate void NotifyClickedCallback();
    NotifyClickedCallback mClickedCallback;

    /// <summary>
    /// Starts at 10, but Init's default of 0 replaces it; a control shown without Init would
    /// display "N".
    /// </summary>
    int mNotifyNums = 10;

    public int NotifyNums { get { return mNotifyNums; } }

    /// <summary>
    /// Hooks the click before hiding, so the listener is in place whenever the object is later
    /// shown; the object starts hidden regardless of the count.
    /// </summary>
    public void Awake()
    {
        if (Object_Click != null)
        {
            UIEventListener.Get(Object_Click).onClick = OnNotifyBtnClicked;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets both count and callback without touching visibility; with no arguments it sets the
    /// count to 0 and clears the callback.
    /// </summary>
    public void Init(int notifyNums = 0, NotifyClickedCallback clickedCallback = null)
    {
        mNotifyNums = notifyNums;
        mClickedCallback = clickedCallback;
    }

    /// <summary>
    /// Always shows the object; starting from -1 the count becomes 0 and the next Update hides it
    /// again.
    /// </summary>
    public void IncNotify()
    {
        mNotifyNums++;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Does not hide the object itself: reaching 0 leaves that to the next Update, and going below
    /// zero keeps it shown with the label disabled.
    /// </summary>
    public void DecNotify()
    {
        mNotifyNums--;
    }

    /// <summary>
    /// Any non-zero value, negative included, shows the object, while 0 leaves hiding to Update;
    /// for example 12 displays "N" and -1 shows a clickable badge with no number.
    /// </summary>
    public void SetNotify(int notifyNums)
    {
        mNotifyNums = notifyNums;
        if (mNotifyNums != 0)
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hiding follows on the next Update, provided the object is still active.
    /// </summary>
    public void ClearNotify()
    {
        mNotifyNums = 0;
    }

    /// <summary>
    /// Unity skips Update on inactive objects, so once hidden only IncNotify or SetNotify bring the
    /// badge back; on the frame it hides at zero, the rest still runs and writes "0".
    /// </summary>
    void Update()
    {
        if (mNotifyNums == 0)
        {
            gameObject.SetActive(false);
        }

        if (mNotifyNums < 0)   //只响应，不显示
        {
            Label_Nums.enabled = false;
        }
        else if(mNotifyNums > 9)
        {
            Label_Nums.enabled = true;
            Label_Nums.text = "N";
        }
        else
        {
            Label_Nums.enabled = true;
            Label_Nums.text = mNotifyNums.ToString();
        }
    }

    /// <summary>
    /// Does nothing when Init gave no callback.
    /// </summary>
    public void OnNotifyBtnClicked(GameObject go)
    {
        if( mClickedCallback != null)
        {
            mClickedCallback.Invoke();
        }
    }
}

/// <summary>
/// 标记脚本，用来告知脚本该组件是一个NotifyCtrl类型的ui。
/// </summary>
public class NotifyTag : MonoBehaviour
{
    
}

/// <summary>
/// 弹出探索奖励窗口。
/// </summary>
public class PopExploreReward : IEventHandler
{
    #region Variables
    /// <summary>
    /// Popup handed to OnResLoaded; it stays null until the UI manager finishes loading, and Update
    /// waits for it.
    /// </summary>
    private GameObject mGameObj     = null;
    private UILabel mExpLabel       = null;
    private UILabel mGoldLabel      = null;
    private UILabel mDiamondLabel   = null;

    private UISprite mExpSprite       = null;
    private UISprite mGoldSprite      = null;
    private UISprite mDiamondSprite   = null;

    private Animation mAnimation    = null;

    private UIFont mFontRed         = null;
    private UIFont mFontGreen       = null;

    private GameObject mSpawnObj    = null;

    /// <summary>
    /// Set by PopupReward and cleared by Update once the popup is shown.
    /// </summary>
    private bool  mbNeedPopup   = false;
    private float mDelayTime    = 0f;

    private int mExp     = 0;
    private int mGold    = 0;
    private int mDiamond = 0;

    // 以下是Delay变量。
    private float mDelayTimer = 0f;

    /// <summary>
    /// Offset passed to AddUI together with the spawn point transform.
    /// </summary>
    public Vector2 mOffset = new Vector2(0f, 0f);
    string mPrefix = string.Empty;

    PopRewardType mType = PopRewardType.eDefault;
    #endregion Variables

    public void PopupReward(PopRewardType type , int exp, int gold, int diamond = 0, float delay = 0f, string prefix = "")
    {
        // The z value comes from the root of whichever of the two windows is open, BoxInfoWnd
        // first. Turning off AddHUDToTarget keeps the adjusted position from being overridden.
        if (mGameObj != null && (BoxInfoWnd.Instance != null && BoxInfoWnd.Instance.IsOpen() || (MonstersInfoWnd.Instance != null && MonstersInfoWnd.Instance.IsOpen())))
        {
            //由于BoxInfoWnd宝箱抽取结果也是用Win界面,所以这里机制就改成用地图BoxInfoWnd做为基础uiform,同时修改其与BoxInfo的z值
            mGameObj.GetComponent<AddHUDToTarget>().enabled = false;
            Vector3 vec = mGameObj.transform.localPosition;
            // Places the popup 170 units below the open window's z so it draws relative to it.
            vec.z = (BoxInfoWnd.Instance != null && BoxInfoWnd.Instance.IsOpen() ? BoxInfoWnd.Instance.WndRootGameobject : MonstersInfoWnd.Instance.WndRootGameobject).transform.localPosition.z - 170f;
            mGameObj.transform.localPosition = vec;
        }

        // The arguments are only stored; nothing shows until Update sees the delay pass, so a
        // second call before then replaces the pending values and restarts the timer.
        mType = type;
        mExp  = exp;
        mGold = gold;
        mDiamond = diamond;
        mPrefix  = prefix;

        mDelayTime = delay;
        mDelayTimer = 0f;

        mbNeedPopup = true;
    }

    /// <summary>
    /// Re-finds the three labels if any is null, but the sprites and animation must already be set
    /// by OnResLoaded. The cases differ only in which icon and label pairs are enabled. eDefault
    /// shows experience and gold, plus diamond when above zero, eGold only gold, and eExp only
    /// experience. All three texts are still written.
    /// </summary>
    private void SetRewardNum(int exp, int gold, int diamond, string prefix = "", PopRewardType type = PopRewardType.eDefault )
    {
        string operation = "+";

        if (mExpLabel == null)
        {
            mExpLabel = mGameObj.transform.Find("Child/Exp/Label").gameObject.GetComponent<UILabel>();
        }

        if (mGoldLabel == null)
        {
            mGoldLabel = mGameObj.transform.Find("Child/Gold/Label").gameObject.GetComponent<UILabel>();
        }

        if (mDiamondLabel == null)
        {
            mDiamondLabel = mGameObj.transform.Find("Child/Diamond/Label").gameObject.GetComponent<UILabel>();
        }

        // A type matching none of these cases changes nothing, while Update has already made the
        // popup visible with its previous contents.
        switch( type )
        {
            case PopRewardType.eDefault:
                {
                    //经验图标
                    mExpSprite.enabled = true;
                    //金币图标
                    mGoldSprite.enabled = true;
                    //钻石
                    mDiamondSprite.enabled = diamond > 0;

                    //经验
                    mExpLabel.enabled = true;
                    //金钱
                    mGoldLabel.enabled = true;
                    //钻石
                    mDiamondLabel.enabled = diamond > 0;

                    //统一使用绿色
                    mExpLabel.font = mFontGreen;
                    mGoldLabel.font = mFontGreen;
                    mDiamondLabel.font = mFontGreen;

                    //经验文本
                    if (string.IsNullOrEmpty(prefix))
                    {
                        // The prefix goes before the sign: prefix "A" with 30 gives "A+30", and no
                        // prefix gives "+30".
                        mExpLabel.text = operation + exp.ToString();
                    }
                    else
                    {
                        mExpLabel.text = prefix + operation + exp.ToString();
                    }
                    //金钱文本
                    if (string.IsNullOrEmpty(prefix))
                    {
                        mGoldLabel.text = operation + gold.ToString();
                    }
                    else
                    {
                        mGoldLabel.text = prefix + operation + gold.ToString();
                    }

                    //钻石文本
                    if (string.IsNullOrEmpty(prefix))
                    {
                        mDiamondLabel.text = operation + diamond.ToString();
                    }
                    else
                    {
                        mDiamondLabel.text = prefix + operation + diamond.ToString();
                    }

                    //增加显示动态效果
                    if (mAnimation.isPlaying)
                    {
                        // Stopping first makes a repeated popup restart the clip from its start
                        // instead of continuing it.
                        mAnimation.Stop();
                    }

                    mAnimation.Play();
                }
                break;
            case PopRewardType.eGold:
                {
                    //经验图标
                    mExpSprite.enabled = false;
                    //金币图标
                    mGoldSprite.enabled = true;
                    //钻石
                    mDiamondSprite.enabled = false;

                    //经验
                    mExpLabel.enabled = false;
                    //金钱
                    mGoldLabel.enabled = true;
                    //钻石
                    mDiamondLabel.enabled = false;

                    //统一使用绿色
                    mExpLabel.font = mFontGreen;
                    mGoldLabel.font = mFontGreen;
                    mDiamondLabel.font = mFontGreen;

                    //经验文本
                    if (string.IsNullOrEmpty(prefix))
                    {
                        mExpLabel.text = operation + exp.ToString();
                    }
                    else
                    {
                        mExpLabel.text = prefix + operation + exp.ToString();
                    }
                    //金钱文本
                    if (string.IsNullOrEmpty(prefix))
                    {
                        mGoldLabel.text = operation + gold.ToString();
                    }
                    else
                    {
                        mGoldLabel.text = prefix + operation + gold.ToString();
                    }

                    //钻石文本
                    if (string.IsNullOrEmpty(prefix))
                    {
                        mDiamondLabel.text = operation + diamond.ToString();
                    }
                    else
                    {
                        mDiamondLabel.text = prefix + operation + diamond.ToString();
                    }

                    //增加显示动态效果
                    if (mAnimation.isPlaying)
                    {
                        mAnimation.Stop();
                    }

                    mAnimation.Play();
                }
                break;
            case PopRewardType.eExp:
                {
                    //经验图标
                    mExpSprite.enabled = true;
                    //金币图标
                    mGoldSprite.enabled = false;
                    //钻石
                    mDiamondSprite.enabled = false;

                    //经验
                    mExpLabel.enabled = true;
                    //金钱
                    mGoldLabel.enabled = false;
                    //钻石
                    mDiamondLabel.enabled = false;

                    //统一使用绿色
                    mExpLabel.font = mFontGreen;
                    mGoldLabel.font = mFontGreen;
                    mDiamondLabel.font = mFontGreen;

                    //经验文本
                    if (string.IsNullOrEmpty(prefix))
                    {
                        mExpLabel.text = operation + exp.ToString();
                    }
                    else
                    {
                        mExpLabel.text = prefix + operation + exp.ToString();
                    }
                    //金钱文本
                    if (string.IsNullOrEmpty(prefix))
                    {
                        mGoldLabel.text = operation + gold.ToString();
                    }
                    else
                    {
                        mGoldLabel.text = prefix + operation + gold.ToString();
                    }

                    //钻石文本
                    if (string.IsNullOrEmpty(prefix))
                    {
                        mDiamondLabel.text = operation + diamond.ToString();
                    }
                    else
                    {
                        mDiamondLabel.text = prefix + operation + diamond.ToString();
                    }

                    //增加显示动态效果
                    if (mAnimation.isPlaying)
                    {
                        mAnimation.Stop();
                    }

                    mAnimation.Play();
                }
                break;

        }
    }
	#region Life
	/// <summary>
	/// Creates an empty spawn object to parent the popup under, then requests the prefab.
	/// OnResLoaded receives it later, so mGameObj may be null for some frames. If either manager is
	/// missing, nothing loads and queued popups never show.
	/// </summary>
	void Start()
    {
        mSpawnObj = new GameObject("PopExploreReward_SpawnPoint");

        if (GameApp.GetUIManager() != null && GameApp.GetResourceManager() != null)
        {
            GameApp.GetUIManager().AddUI(OnResLoaded, "LogicPrefab/UI/Wnd/BattleWnd/PopExploreReward", false, false, eUILayer.UILayer9, mSpawnObj.transform, mOffset, true, false);

            // 其他资源。
            GameObject fontRedGO   = GameApp.GetResourceManager().Load("LogicPrefab/Font/RedNumFont") as GameObject;
            GameObject fontGreenGO = GameApp.GetResourceManager().Load("LogicPrefab/Font/GreenNumFont") as GameObject;
            mFontRed   = fontRedGO.GetComponent<UIFont>();
            mFontGreen = fontGreenGO.GetComponent<UIFont>();
        }
    }

    void Update()
    {
        if (mSpawnObj != null && Camera.main != null)
        {
            // Keeps the spawn point horizontally centred, 55% up the viewport and 5 units in front
            // of the main camera, so the parented popup follows the view.
            mSpawnObj.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.55f, 5f));
        }

        if (mbNeedPopup)
        {
            // The timer is checked before it advances, so even a zero delay waits one Update. With
            // delay 0.5 and 0.2 s frames, it reads 0, 0.2, 0.4, 0.6 and shows on the fourth. While
            // the prefab is loading, the timer keeps running and the popup shows on the first
            // Update after it arrives.
            if (mDelayTimer > mDelayTime && mGameObj != null)
            {
                mbNeedPopup = false;
                SetVisible(true);
                SetRewardNum(mExp, mGold, mDiamond, mPrefix, mType);
            }

            mDelayTimer += Time.deltaTime;
        }
    }
    #endregion

    /// <summary>
    /// Caches labels, icons and the animation from fixed child paths and disables all six widgets,
    /// so nothing is visible until SetRewardNum enables the set for the queued type.
    /// </summary>
    private void OnResLoaded(GameObject go)
    {
        mGameObj = go;

        mExpLabel     = mGameObj.transform.Find("Child/Exp/Label").gameObject.GetComponent<UILabel>();
        mGoldLabel    = mGameObj.transform.Find("Child/Gold/Label").gameObject.GetComponent<UILabel>();
        mDiamondLabel = mGameObj.transform.Find("Child/Diamond/Label").gameObject.GetComponent<UILabel>();

        mExpSprite     = mGameObj.transform.Find("Child/Exp/Icon").gameObject.GetComponent<UISprite>();
        mGoldSprite    = mGameObj.transform.Find("Child/Gold/Icon").gameObject.GetComponent<UISprite>();
        mDiamondSprite = mGameObj.transform.Find("Child/Diamond/Icon").gameObject.GetComponent<UISprite>();

         mExpSprite.enabled = false;
         mGoldSprite.enabled = false;
         mDiamondSprite.enabled = false;
         mExpLabel.enabled = false;
         mGoldLabel.enabled = false;
         mDiamondLabel.enabled = false;

        mAnimation = mGameObj.transform.Find("Child").animation;
    }

    /// <summary>
    /// Ignored until the prefab has loaded.
    /// </summary>
    public void SetVisible(bool value)
    {
        if (mGameObj == null)
        {
            return;
        }

        mGameObj.SetActive(value);
    }

    /// <summary>
    /// Sets the UIAlphaAni alpha to 0 and rewinds the clip so the next Play starts from the first
    /// frame; does nothing before loading.
    /// </summary>
    public void ReInit()
    {
        if (mAnimation != null)
        {
            (mAnimation.GetComponent("UIAlphaAni") as UIAlphaAni).alpha = 0f;
            mAnimation.Rewind();
        }
    }

    /// <summary>
    /// Destroys the loaded popup along with this handler.
    /// </summary>
    void OnDestroy()
    {
        UnityEngine.Object.Destroy(mGameObj);
    }
}
