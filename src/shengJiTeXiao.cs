/*
 * Plays a level-up panel that compares a card's stats before and after. SetInfoStart records the
 * old level, attack, HP and total experience, writes them into both the Now and Pre labels, and
 * hides the panel. SetAnimationStart then records the new values, shows the panel and restarts its
 * TweenPosition. GoldExpAndCardAnimStep3 starts a chain that iTween drives by method name: the
 * card scales in, NoRewardAnimStep4 punches, then _EndCrash counts the Pre labels and the
 * experience bar from old to new values. When the experience count ends, the callback given to
 * SetInfoStart runs, and HideTupo hides the panel again.
 */
using UnityEngine;

public class shengJiTeXiao : UnityEngine.MonoBehaviour 
{
    public UILabel NowDengjiLabel;
    public UILabel PreDengjiLabel;

    public UILabel NowAtkLabel;
    public UILabel PreAtkLabel;

    public UILabel NowHpLabel;
    public UILabel PreHpLabel;

    public GameObject SheXian;

    public CardTemplateControl myCard;

    private Pet Apet;
    private int Level;
    private int NowMaxDengji;
    private int PreMaxDengJi;

    private int NowATk;
    private int PreAtk;

    private int NowHp;
    private int PreHp;

    /// <summary>
    /// NowExp and PreExp are total experience: current-level experience plus the total for the
    /// level by rank. This lets them be tweened across level boundaries.
    /// </summary>
    private int NowExp;
    private int NowLevelMaxExp;
    private int PreExp;

    public UILabel expLabel; //总经验
    public Transform ExpTrans;//进度条记录
    
    //技能
    public UISprite SkillIcon1;
    public UISprite SkillIcon2;
    public UILabel SkillName1;
    public UILabel SkillName2;

    public delegate void TexiaoCallBack();
    public event TexiaoCallBack TexiaoCallBackEvent;
  

    /// <summary>
    /// 卡片在列表里最开始进出的时候调用
    /// </summary>
    public void SetInfoStart(Pet myPet, TexiaoCallBack TexiaoCallBackEvents)
    {
        SkillIcon1.gameObject.SetActive(false);
        SkillIcon2.gameObject.SetActive(false);
        SkillName1.enabled = false;
        SkillName2.enabled = false;

        // Plain assignment replaces any earlier subscriber, so only the latest caller is notified.
        TexiaoCallBackEvent = TexiaoCallBackEvents;
        Apet = myPet;
        Level = (int)myPet.Level;
        NowMaxDengji = (int)myPet.PropertyValue.MaxLevel;//最大等级

        NowATk = myPet.PropertyValue.ATK;     
        NowHp = myPet.PropertyValue.HP;
      

        NowDengjiLabel.text = Level + "/" + NowMaxDengji;
        PreDengjiLabel.text = Level + "/" + NowMaxDengji;

        NowAtkLabel.text = NowATk.ToString();
        PreAtkLabel.text = NowATk.ToString();
        NowHpLabel.text = NowHp.ToString();
        PreHpLabel.text = NowHp.ToString();

        NowExp = (int)myPet.CurExp + DBManager.GetDBCardLevelup().GetTotalExpByRank((int)myPet.Level, myPet.DBData.Rank);//总经验

        //当前这一级经验上限，不处理满级情况
        NowLevelMaxExp = DBManager.GetDBCardLevelup().GetThisLevelExpByRank((int)(myPet.Level + 1), myPet.DBData.Rank);

        expLabel.text = ((int)(myPet.CurExp)).ToString() + "/" + NowLevelMaxExp.ToString();

        // A CurExp of 0 is drawn as 1 so the bar keeps a sliver of width. With a level cap of 500,
        // the x scale is 1/500*250 = 0.5, where 250 is a full bar.
        if (myPet.CurExp == 0)
        {
            ExpTrans.transform.localScale = new Vector3((float)1 / NowLevelMaxExp * 250, 18, 1); 
        
        }
        else
        {
            ExpTrans.transform.localScale = new Vector3((float)myPet.CurExp / NowLevelMaxExp * 250, 18, 1); 

        }

        myCard.CardInit(false, false, 1f, Apet, false);
        // Parked at this position and inactive until SetAnimationStart shows it.
        gameObject.transform.localPosition = new Vector3(0, 750, -800);
        gameObject.SetActive(false);
    }


    /// <summary>
    /// 切换动画的入口
    /// </summary>
    public void SetAnimationStart(Pet LevelUpPet)
    {
        Apet = LevelUpPet;

        PreMaxDengJi = (int)LevelUpPet.PropertyValue.MaxLevel;

        //卡牌属性
        PreAtk = LevelUpPet.PropertyValue.ATK;
      
        PreHp = LevelUpPet.PropertyValue.HP;
       

        // Computed the same way as NowExp so the two totals are comparable.
        PreExp = (int)LevelUpPet.CurExp + DBManager.GetDBCardLevelup().GetTotalExpByRank((int)LevelUpPet.Level, LevelUpPet.DBData.Rank); ;//总经验

        // The card stays hidden until GoldExpAndCardAnimStep3 scales it in.
        myCard.gameObject.SetActive(false);

        gameObject.SetActive(true);
        gameObject.GetComponent<TweenPosition>().enabled = true;
        gameObject.GetComponent<TweenPosition>().Reset();
    }


    public void GoldExpAndCardAnimStep3()
    {
        SheXian.SetActive(true);

        myCard.gameObject.SetActive(true);

        Vector3 finalScale = new Vector3(1, 1, 1);
        myCard.transform.localScale = finalScale * 4;

        // iTween calls NoRewardAnimStep4 on this object by name, so renaming that method breaks
        // the chain. ignoretimescale lets the scale run regardless of Time.timeScale.
        iTween.ScaleTo(myCard.gameObject, iTween.Hash(
                               "scale", finalScale,
                               "time", 0.2f,
                               "easetype", iTween.EaseType.easeInCirc,
                               "oncompletetarget", gameObject,
                               "oncomplete", "NoRewardAnimStep4",
                               "ignoretimescale", true
                               ));
    }

    void NoRewardAnimStep4()
    {

        GameApp.GetAudioManager().PlayUIAudio("18");
        // Chained the same way by name: _EndCrash runs when the punch ends.
        iTween.PunchScale(gameObject, iTween.Hash(
                                "x", -0.8f,
                                "y", -0.8f,
                                "time", 0.5f,
                                "delay", 0f,
                                "oncompletetarget", gameObject,
                                "oncomplete", "_EndCrash"
                                ));
    }



    void _EndCrash()
    {
        //最后的NGUI文字动画
        iTween.ValueTo(gameObject, iTween.Hash(
                                   "from", NowExp,
                                   "to", PreExp,
                                   "time", 1.6f,
                                   "easetype", iTween.EaseType.linear,
                                   "onupdatetarget", gameObject,
                                   "onupdate", "LevelNumUp",
                                   "oncompletetarget", gameObject,
                                   "oncomplete", "AllEndCallBack"
                               ));

        //卡牌属性
        iTween.ValueTo(gameObject, iTween.Hash(
                           "from", NowATk,
                           "to", PreAtk,
                           "time", 1.6f,
                           "easetype", iTween.EaseType.linear,
                           "onupdatetarget", gameObject,
                           "onupdate", "ATKNumUp"
                       ));

        iTween.ValueTo(gameObject, iTween.Hash(
                          "from", NowHp,
                          "to", PreHp,
                          "time", 1.6f,
                          "easetype", iTween.EaseType.linear,
                          "onupdatetarget", gameObject,
                          "onupdate", "HpNumUp"
        ));

    }

    //经验文字变化
    void LevelNumUp(int Value)
    {
        //获取当前卡的进度条累计量
        PreviewLevelUpData previewData = DBManager.GetDBCardLevelup().GetPreviewData(Value, Apet.DBData.Rank, (int)Apet.PropertyValue.MaxLevel);

        PreDengjiLabel.text = previewData.Level + "/" + (int)Apet.PropertyValue.MaxLevel;

        // Level 100 is handled as the top: the label shows Max and the bar is full at 250.
        if (previewData.Level != 100)
        {
            expLabel.text = previewData.ThisTimeCurrentExp + "/" + previewData.ThisTimeMaxExp;

            // Same zero case as in SetInfoStart: 0 is drawn as 1 so the bar is not empty.
            if (previewData.ThisTimeCurrentExp == 0)
            {
                ExpTrans.transform.localScale = new Vector3((float)1 / previewData.ThisTimeMaxExp * 250, 18, 1);

            }
            else
            {
                ExpTrans.transform.localScale = new Vector3((float)previewData.ThisTimeCurrentExp / previewData.ThisTimeMaxExp * 250, 18, 1);
            }
        }
        else
        {
            expLabel.text = previewData.ThisTimeCurrentExp + "/" + "Max";//Max表示满级  
            ExpTrans.transform.localScale = new Vector3(250, 18, 1);
        }
    }

    void ATKNumUp(int Value)
    {
        PreAtkLabel.text = Value.ToString();
    }

    void HpNumUp(int Value)
    {
        PreHpLabel.text = Value.ToString();
    }

    void AllEndCallBack()
    {
        // Runs the callback that was passed to SetInfoStart.
        TexiaoCallBackEvent();
    }


    public void HideTupo()
    {
        // Hides the beam and the whole panel; SetAnimationStart reactivates the panel, and
        // GoldExpAndCardAnimStep3 reactivates the beam.
        SheXian.SetActive(false);
        gameObject.SetActive(false);
    }


}
