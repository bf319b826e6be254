/*
 * Plays a popup that compares five from/to stat pairs for TuPo, attack, attack grow, blood and
 * blood grow. Callers give SetPreData the baseline and SetCurData the targets, tips and icon, then
 * call OpenPop. OpenPop runs Init, then a chain of tween callbacks: a bounce drop of
 * MoveEffectRoot, a title scale-in, a punch scale, then five counting tweens that write the To
 * labels. Only after the counting ends is BackObject's click wired to OnTouchClose, which fires
 * OnTouchCloseListener and hides the popup.
 */
using UnityEngine;

public class ShenQiTuPoComponent : MonoBehaviour
{
    public delegate void CallBackListener();

    public UILabel FromTuPo;

    public UILabel ToTuPo;

    public UILabel FromAttack;

    public UILabel ToAttack;

    public UILabel FromAttackGrow;

    public UILabel ToAttackGrow;

    public UILabel FromBlood;

    public UILabel ToBlood;

    public UILabel FromBloodGrow;

    public UILabel ToBloodGrow;

    public UILabel OpenSkillNote;

    public UISprite IconSprite;

    public UISprite RankSprite;

    public GameObject EffectObject;

    public GameObject BackObject;

    public GameObject MoveEffectRoot;

    public GameObject TitleObject;

    private string strSkillOpenTips = string.Empty;

    private string strIconSpriteName = string.Empty;

    private int iTuPoFromValue;

    private int iTuPoToValue;

    private int iAttackFromValue;

    private int iAttackToValue;

    private int iAttackGrowFromValue;

    private int iAttackGrowToValue;

    private int iBloodFromValue;

    private int iBloodToValue;

    private int iBloodGrowFromValue;

    private int iBloodGrowToValue;

    /// <summary>
    /// OpenPop sets this false and the drop tween's end sets it true; OnTouchClose does nothing
    /// while it is false.
    /// </summary>
    private bool bEntered;

    /// <summary>
    /// Invoked by OnTouchClose before the popup hides; may be left null.
    /// </summary>
    public CallBackListener OnTouchCloseListener;

    public void OnTouchClose(GameObject go)
    {
        if (bEntered)
        {
            if (OnTouchCloseListener != null)
            {
                OnTouchCloseListener();
            }
            ClosePop();
        }
    }

    public void ClosePop()
    {
        gameObject.SetActive(false);
        EffectObject.SetActive(false);
    }

    public void OpenPop()
    {
        Init();
        bEntered = false;
        gameObject.SetActive(true);
        EffectObject.SetActive(true);
        StartEnterEffect();
    }

    private void StartEnterEffect(float delay = 0f)
    {
        // Moves MoveEffectRoot from the y of 640 set in Init down to zero over 1 second, then
        // continues in OnMoveEffectFinish.
        TweenPosition moveTween = TweenPosition.Begin(MoveEffectRoot, 1f, Vector3.zero);
        moveTween.method = UITweener.Method.BounceIn;
        moveTween.steeperCurves = true;
        moveTween.delay = delay;
        moveTween.onFinished = OnMoveEffectFinish;
        GameApp.GetAudioManager().PlayUIAudio("17", 0f);
    }

    private void OnMoveEffectFinish(UITweener tween)
    {
        Vector3 normalScale = new Vector3(1f, 1f, 1f);
        // The title starts at four times normal size and shrinks to 1 in 0.2 s; iTween calls
        // OnMoveEffectFinish2 by name on this object, so renaming that method breaks the chain.
        TitleObject.transform.localScale = normalScale * 4f;
        iTween.ScaleTo(TitleObject.gameObject, iTween.Hash("scale", normalScale, "time", 0.2f, "easetype", iTween.EaseType.easeInCirc, "oncompletetarget", base.gameObject, "oncomplete", "OnMoveEffectFinish2"));
        bEntered = true;
    }

    private void OnMoveEffectFinish2()
    {
        GameApp.GetAudioManager().PlayUIAudio("18", 0f);
        // Negative punch amounts make the root briefly shrink; the callback string must match
        // OnMoveEffectFinish3.
        iTween.PunchScale(MoveEffectRoot, iTween.Hash("x", -0.8f, "y", -0.8f, "time", 0.5f, "delay", 0f, "oncompletetarget", base.gameObject, "oncomplete", "OnMoveEffectFinish3"));
    }

    private void OnMoveEffectFinish3()
    {
        // Only the attack tween carries oncomplete; it runs 1 s like the blood and grow tweens
        // while TuPo counts in 0.5 s, so OnEndAnimation fires once all five reach their targets.
        // Each onupdate string must match a handler name below.
        iTween.ValueTo(base.gameObject, iTween.Hash("from", iAttackFromValue, "to", iAttackToValue, "time", 1f, "easetype", iTween.EaseType.easeInCirc, "onupdatetarget", base.gameObject, "onupdate", "ATKNumUp", "oncomplete", "OnEndAnimation"));
        iTween.ValueTo(base.gameObject, iTween.Hash("from", iTuPoFromValue, "to", iTuPoToValue, "time", 0.5f, "easetype", iTween.EaseType.easeInCirc, "onupdatetarget", base.gameObject, "onupdate", "TuPoNumUp"));
        iTween.ValueTo(base.gameObject, iTween.Hash("from", iAttackGrowFromValue, "to", iAttackGrowToValue, "time", 1f, "easetype", iTween.EaseType.easeInCirc, "onupdatetarget", base.gameObject, "onupdate", "ATKGrowNumUp"));
        iTween.ValueTo(base.gameObject, iTween.Hash("from", iBloodFromValue, "to", iBloodToValue, "time", 1f, "easetype", iTween.EaseType.easeInCirc, "onupdatetarget", base.gameObject, "onupdate", "HpNumUp"));
        iTween.ValueTo(base.gameObject, iTween.Hash("from", iBloodGrowFromValue, "to", iBloodGrowToValue, "time", 1f, "easetype", iTween.EaseType.easeInCirc, "onupdatetarget", base.gameObject, "onupdate", "HpGrowNumUp"));
    }

    /// <summary>
    /// Each NumUp handler writes the value it is passed to its To label, so attack counting from
    /// 100 to 150 shows the numbers in between.
    /// </summary>
    private void TuPoNumUp(int Value)
    {
        SetLabelContent(ToTuPo, Value.ToString());
    }

    private void HpNumUp(int Value)
    {
        SetLabelContent(ToBlood, Value.ToString());
    }

    private void HpGrowNumUp(int Value)
    {
        SetLabelContent(ToBloodGrow, Value.ToString());
    }

    private void ATKNumUp(int Value)
    {
        SetLabelContent(ToAttack, Value.ToString());
    }

    private void ATKGrowNumUp(int Value)
    {
        SetLabelContent(ToAttackGrow, Value.ToString());
    }

    private void OnEndAnimation()
    {
        // Copying each target into its from field makes a later OpenPop without new SetPreData
        // count from the values just shown.
        iTuPoFromValue = iTuPoToValue;
        iAttackFromValue = iAttackToValue;
        iAttackGrowFromValue = iAttackGrowToValue;
        iBloodFromValue = iBloodToValue;
        iBloodGrowFromValue = iBloodGrowToValue;
        // Closing through BackObject becomes possible only here, since Init cleared this handler.
        UIEventListener.Get(BackObject).onClick = OnTouchClose;
    }

    public void SetPreData(int fromTuPo, int fromAttack, int fromAttackGrow, int fromBlood, int fromBloodGrow)
    {
        // From and to both start at the baseline, so without SetCurData the counting tweens run
        // from a value to itself and the To labels stay unchanged.
        iTuPoFromValue = fromTuPo;
        iTuPoToValue = fromTuPo;
        iAttackFromValue = fromAttack;
        iAttackToValue = fromAttack;
        iAttackGrowFromValue = fromAttackGrow;
        iAttackGrowToValue = fromAttackGrow;
        iBloodFromValue = fromBlood;
        iBloodToValue = fromBlood;
        iBloodGrowFromValue = fromBloodGrow;
        iBloodGrowToValue = fromBloodGrow;
        SetLabelContent(FromTuPo, fromTuPo.ToString());
        SetLabelContent(ToTuPo, fromTuPo.ToString());
        SetLabelContent(FromAttack, fromAttack.ToString());
        SetLabelContent(ToAttack, fromAttack.ToString());
        SetLabelContent(FromAttackGrow, fromAttackGrow.ToString());
        SetLabelContent(ToAttackGrow, fromAttackGrow.ToString());
        SetLabelContent(FromBlood, fromBlood.ToString());
        SetLabelContent(ToBlood, fromBlood.ToString());
        SetLabelContent(FromBloodGrow, fromBloodGrow.ToString());
        SetLabelContent(ToBloodGrow, fromBloodGrow.ToString());
    }

    public void SetCurData(int toTuPo, int toAttack, int toAttackGrow, int toBlood, int toBloodGrow, string skillOpenTips, string iconSpriteName)
    {
        // Only stores targets; nothing changes on screen until OpenPop runs Init and the tween
        // chain.
        iTuPoToValue = toTuPo;
        iAttackToValue = toAttack;
        iAttackGrowToValue = toAttackGrow;
        iBloodToValue = toBlood;
        iBloodGrowToValue = toBloodGrow;
        strSkillOpenTips = skillOpenTips;
        strIconSpriteName = iconSpriteName;
    }

    private void Init()
    {
        // Clearing the click keeps BackObject from closing a popup whose animation has not yet
        // reached OnEndAnimation.
        UIEventListener.Get(BackObject).onClick = null;
        base.transform.localPosition = new Vector3(0f, 0f, base.transform.localPosition.z);
        MoveEffectRoot.transform.localPosition = new Vector3(0f, 640f, 0f);
        IconSprite.spriteName = strIconSpriteName;
        IconSprite.MakePixelPerfect();
        // The rank sprite follows the target TuPo: 1 to 3 get their own sprites, 0 and any other
        // value share one, and only 3 shows OpenSkillNote with the stored tips.
        switch (iTuPoToValue)
        {
            case 0:
                OpenSkillNote.enabled = false;
                RankSprite.spriteName = "ZhuangBeiCao1";
                break;
            case 1:
                OpenSkillNote.enabled = false;
                RankSprite.spriteName = "rank1";
                break;
            case 2:
                OpenSkillNote.enabled = false;
                RankSprite.spriteName = "rank2";
                break;
            case 3:
                OpenSkillNote.enabled = true;
                OpenSkillNote.text = strSkillOpenTips;
                RankSprite.spriteName = "rank3";
                break;
            default:
                OpenSkillNote.enabled = false;
                RankSprite.spriteName = "ZhuangBeiCao1";
                break;
        }
        // Only From labels are refreshed here; To labels keep what SetPreData or the last counting
        // wrote until the tweens update them.
        SetLabelContent(FromTuPo, iTuPoFromValue.ToString());
        SetLabelContent(FromAttack, iAttackFromValue.ToString());
        SetLabelContent(FromAttackGrow, iAttackGrowFromValue.ToString());
        SetLabelContent(FromBlood, iBloodFromValue.ToString());
        SetLabelContent(FromBloodGrow, iBloodGrowFromValue.ToString());
    }

    /// <summary>
    /// Skips unassigned labels, so any of the ten label fields may be left empty.
    /// </summary>
    private void SetLabelContent(UILabel label, string content)
    {
        if (null != label)
        {
            label.text = content;
        }
    }
}
