/*
 * Plays the upgrade result popup in stages: a drop-in effect, a title zoom, a punch, and then a
 * count of the attack and HP labels from the old values to the new ones. SetData must come first,
 * because it stores the values the count reads. OpenPop then resets positions, clears bEntered and
 * shows any newly opened skill, and StartEnterEffect starts the chain. Each stage starts the next
 * from its completion callback, and the iTween stages name their callbacks by method-name strings,
 * so renaming those methods breaks the chain. Close taps are ignored until the title zoom begins,
 * and ClosePop also clears the mask on CardZhuanJingWnd.
 */
using UnityEngine;

public class CardShengJiPopComponent : MonoBehaviour
{
    public UISprite FromSprite, ToSprite;
    public UILabel FromBlood, ToBlood, FromAttack, ToAttack, ExtraAdd;
    public GameObject EffectObject, BackObject;

    public delegate void CallBackListener();

    //////////////play upgrade animation////////////////

    //粉光效果挂载的对象,用来控制位移
    public GameObject MoveEffectRoot;

    //本体
    public GameObject TitleObject;

    //新开启的技能图标
    public UISprite SkillIcon1, SkillIcon2;

    //新开启的技能名字
    public UILabel SkillName1, SkillName2;

    ///////////////////////////////////////////////////

    //动画数值部分变量
    float iAttackFromValue;
    float iBloodFromValue;
    float iAttackToValue;
    float iBloodToValue;

    /// <summary>
    /// Selects which skill slot to reveal: 2 and 3 each choose a slot in SetOpenSkill, and any
    /// other value hides both.
    /// </summary>
    int iOpenSkillID;

    /// <summary>
    /// Set when the drop-in tween finishes; OnTouchClose does nothing until then.
    /// </summary>
    bool bEntered;

    public CallBackListener OnTouchCloseListener;

    public void StartEnterEffect(float delay = 0)
    {
        // Moves the effect root from its start position (y 640, set by Initialize) to the origin
        // over 1 s with a bounce, after the optional delay.
        TweenPosition tweenEnd = TweenPosition.Begin(MoveEffectRoot, 1, Vector3.zero);
        tweenEnd.method = UITweener.Method.BounceIn;
        tweenEnd.steeperCurves = true;
        tweenEnd.delay = delay;
        tweenEnd.onFinished = OnMoveEffectFinish;
        GameApp.GetAudioManager().PlayUIAudio("17", 0);
    }

    public void OnMoveEffectFinish(UITweener tween)
    {
        Vector3 trueScale = new Vector3(1f, 1f, 1f);

        // The title starts at 4 times its size and shrinks to 1 over 0.2 s. bEntered is set here,
        // so a close tap works from this point even while the later stages run.
        TitleObject.transform.localScale = trueScale * 4;
        iTween.ScaleTo(TitleObject.gameObject, iTween.Hash("scale", trueScale, "time", 0.2f, "easetype", iTween.EaseType.easeInCirc, "oncompletetarget", gameObject,
                                                             "oncomplete", "OnMoveEffectFinish2"));
        bEntered = true;
    }

    public void OnMoveEffectFinish2()
    {
        GameApp.GetAudioManager().PlayUIAudio("18", 0);
        // A punch scale of -0.8 on x and y over 0.5 s, followed by the number count.
        iTween.PunchScale(MoveEffectRoot, iTween.Hash("x", -0.8f, "y", -0.8f,
            "time", 0.5f, "delay", 0f, "oncompletetarget", gameObject, "oncomplete", "OnMoveEffectFinish3"));
    }

    public void OnMoveEffectFinish3()
    {
        //开始合并数值
        iTween.ValueTo(gameObject, iTween.Hash("from", iAttackFromValue, "to", iAttackToValue, "time", 1.5f, "easetype", iTween.EaseType.easeInCirc,
                                                                                     "onupdatetarget", gameObject, "onupdate", "ATKNumUpFloat"));

        // Both counts run in parallel over 1.5 s. iTween reports float values, which the Float
        // handlers round to the nearest integer before writing "+value".
        iTween.ValueTo(gameObject, iTween.Hash("from", iBloodFromValue, "to", iBloodToValue, "time", 1.5f, "easetype", iTween.EaseType.easeInCirc,
                                                                                     "onupdatetarget", gameObject, "onupdate", "HpNumUpFloat"));
    }

    private void HpNumUp(int Value)
    {
        if (ToBlood != null)
            ToBlood.text = "+" + Value.ToString();
    }

    private void ATKNumUp(int Value)
    {
        if (ToAttack)
            ToAttack.text = "+" + Value.ToString();
    }

    private void HpNumUpFloat(float Value)
    {
        HpNumUp(Mathf.RoundToInt(Value));
    }

    private void ATKNumUpFloat(float Value)
    {
        ATKNumUp(Mathf.RoundToInt(Value));
    }

    //////////////play upgrade animation////////////////
    public void Initialize()
    {
        UIEventListener.Get(BackObject).onClick = OnTouchClose;

        // Keeps the popup's z position but centres it in x and y.
        transform.localPosition = new Vector3(0, 0, transform.localPosition.z);


        MoveEffectRoot.transform.localPosition = new Vector3(0f, 640f, 0f);

    }
    public void SetData(string fromSprit, string toSprite, uint fromBlood, uint toBlood, uint fromAttack, uint toAttack, string extraAdd, int openSkillID)
    {
        iAttackToValue = toAttack;
        iBloodToValue = toBlood;
        iAttackFromValue = fromAttack;
        iBloodFromValue = fromBlood;
        iOpenSkillID = openSkillID;

        if (FromSprite != null)
            FromSprite.spriteName = fromSprit;
        if (ToSprite != null)
            ToSprite.spriteName = toSprite;
        if (FromBlood != null)
            FromBlood.text = "+" + fromBlood;
        // Both "to" labels start at the old values, so the count visibly begins from them.
        if (ToBlood != null)
            ToBlood.text = "+" + fromBlood;
        if (FromAttack != null)
            FromAttack.text = "+" + fromAttack;
        if (ToAttack != null)
            ToAttack.text = "+" + fromAttack;
        if (ExtraAdd != null)
            ExtraAdd.text = extraAdd;
    }
    public void OnTouchClose(GameObject go)
    {
        // Taps before the drop-in finishes are ignored.
        if (bEntered)
        {
            if (OnTouchCloseListener != null)
                OnTouchCloseListener();

            ClosePop();
        }
    }
    public void ClosePop()
    {
        // The card window's mask is cleared on every close, before the popup and its effect are
        // hidden.
        var wnd = GameApp.GetUIManager().GetWnd("CardZhuanJingWnd") as CardZhuanJingWnd;
        wnd.SetMengBanBox(false);

        NGUITools.SetActive(gameObject, false);
        NGUITools.SetActive(EffectObject, false);
    }
    public void OpenPop()
    {
        Initialize();
        bEntered = false;
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(EffectObject, true);


        SetOpenSkill();
    }
    /// <summary>
    /// 设置新开启的技能
    /// </summary>
    private void SetOpenSkill()
    {
        // Slot 1 shows the second skill of ZhuanJingGetPet's IndexPet. The icon comes from the pet
        // skill table and the name from localization plus a level parsed from the ID's last two
        // characters, so an ID ending in "05" gives level 5.
        if (iOpenSkillID == 2)
        {
            SkillIcon1.enabled = true;
            SkillName1.enabled = true;

            SkillIcon1.atlas = DBManager.GetDBPetSkill().SkillAtlas.GetComponent<UIAtlas>();
            SkillIcon1.spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill2ID)).Icon;

            int level = int.Parse(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill2ID.
                                                   Substring(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill2ID.Length - 2, 2));

            SkillName1.text = GameApp.GetLocalization().GetText("SkillNameLocal", ZhuanJingGetPet.Instance.IndexPet.DBData.Skill2ID) + level;
        }
        else if (iOpenSkillID == 3)
        {
            // For 3, slot 1 is hidden and slot 2 shows the third skill in the same way.
            SkillIcon1.enabled = false;
            SkillName1.enabled = false;

            SkillIcon2.enabled = true;
            SkillName2.enabled = true;

            SkillIcon2.atlas = DBManager.GetDBPetSkill().SkillAtlas.GetComponent<UIAtlas>();
            SkillIcon2.spriteName = DBManager.GetDBPetSkill().GetPetData(int.Parse(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3ID)).Icon;

            int level = int.Parse(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3ID.
                                       Substring(ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3ID.Length - 2, 2));

            SkillName2.text = GameApp.GetLocalization().GetText("SkillNameLocal", ZhuanJingGetPet.Instance.IndexPet.DBData.Skill3ID) + level;
        }
        else
        {
            // Any other ID hides both slots.
            SkillIcon1.enabled = false;
            SkillIcon2.enabled = false;

            SkillName1.enabled = false;
            SkillName2.enabled = false;
        }
    }
}
