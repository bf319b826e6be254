/*
 * Lets the player change music and sound, frame performance and push notices. On open,
 * SysSettingWndInit loads values from PlayerPrefs and from the main role's push mask into sliders
 * and checkboxes, and wires their handlers. Music and sound changes go to the audio manager at
 * once. OnSave writes the values back to PlayerPrefs, stores the push mask and sends it, then
 * closes. OnClose reapplies the stored PlayerPrefs to the audio manager, so changes made without
 * saving are undone.
 */
using UnityEngine;

public class SysSettingWnd : BaseWnd
{

    public GameObject goBack;
    public GameObject goSave;
    public GameObject goChangeName;
    public GameObject goMusic;
    public GameObject goAudio;
    public UICheckbox checkBoxMusic;
    public UICheckbox checkBoxAudio;

    public GameObject goOpenNotice;                     
    public GameObject goCloseNotice;
    public UICheckbox checkBoxBestPerformance;
    public UICheckbox checkBoxNormalPerformance;
    public UISlider MusicBar;
    public UISlider AudioBar;

    public UICheckbox checkBoxMonsterNormal;                //消息推送中"小怪一般会给银箱子"
    public UICheckbox checkBoxMonsterElite;                 //消息推送中"精英怪掉落银箱子"
    public UICheckbox checkGoldBox;                         //消息推送中"玉箱子是否刷新"        
    public UICheckbox checkSilverBox;                       //消息推送中"银箱子是否刷新"

    /// <summary>
    /// Created in AddEventListener and destroyed in OnClose, so each open builds a new button
    /// group.
    /// </summary>
    ButtonGroup btnSet = null;

    protected override void OnOpen()
    {
        SysSettingWndInit();
    }

    protected override void OnClose()
    {
        base.OnClose();
        NGUITools.Destroy(btnSet.gameObject);
        btnSet = null;

        if (GameApp.GetUIManager().GetWnd("MenuWnd").IsOpen())
        {
            GameApp.GetUIManager().GetWnd("MenuWnd").SetActive(true);
        }

        // Defaults match SysSettingWndInit: sound on, music volume 0.3, sound volume 1.0.
        // AudioState and AudioVolume drive both UI and effect audio.
        GameApp.GetAudioManager().EnableMusic(System.Convert.ToBoolean(PlayerPrefs.GetInt("MusicState",1)));
        GameApp.GetAudioManager().EnableUIAudio(System.Convert.ToBoolean(PlayerPrefs.GetInt("AudioState",1)));
        GameApp.GetAudioManager().EnableEffectAudio(System.Convert.ToBoolean(PlayerPrefs.GetInt("AudioState", 1)));
        GameApp.GetAudioManager().SetMusicVolume(PlayerPrefs.GetFloat("MusicVolume",0.3f));
        GameApp.GetAudioManager().SetUIAudioVolume(PlayerPrefs.GetFloat("AudioVolume", 1.0f));
        GameApp.GetAudioManager().SetEffectAudioVolume(PlayerPrefs.GetFloat("AudioVolume", 1.0f));
    }

    public void SysSettingWndInit()
    {
        if (MusicBar == null)
        {
            MusicBar = WndRootGameobject.transform.Find("MainView/Voice/T_Music").transform.Find("Slider").GetComponent<UISlider>();
        }
        // Sliders are looked up only while null, but their values are reloaded from PlayerPrefs on
        // each open.
        MusicBar.sliderValue = PlayerPrefs.GetFloat("MusicVolume",0.3f);
        if (AudioBar == null)
        {
            AudioBar = WndRootGameobject.transform.Find("MainView/Voice/T_Audio").transform.Find("Slider").GetComponent<UISlider>();
        }
        AudioBar.sliderValue = PlayerPrefs.GetFloat("AudioVolume",1f);
        if (checkBoxBestPerformance == null)
        {
            checkBoxBestPerformance = WndRootGameobject.transform.Find("MainView/View/T_Frames/Check/CheckBest").GetComponent<UICheckbox>();
        }
        if (checkBoxNormalPerformance == null)
        {
            checkBoxNormalPerformance = WndRootGameobject.transform.Find("MainView/View/T_Frames/Check/CheckNormal").GetComponent<UICheckbox>();
        }

        // Performance reads as 0 when nothing is saved, so the normal option starts checked; the
        // two boxes are set to opposite states.
        checkBoxBestPerformance.isChecked = System.Convert.ToBoolean(PlayerPrefs.GetInt("Performance"));
        checkBoxNormalPerformance.isChecked = !System.Convert.ToBoolean(PlayerPrefs.GetInt("Performance"));

        // Must run before the lines below, since it finds goMusic and goAudio, whose checkboxes
        // are read next.
        AddEventListener();

        checkBoxMusic = goMusic.GetComponent<UICheckbox>();
        checkBoxAudio = goAudio.GetComponent<UICheckbox>();
        checkBoxMusic.isChecked = System.Convert.ToBoolean(PlayerPrefs.GetInt("MusicState",1));
        checkBoxAudio.isChecked = System.Convert.ToBoolean(PlayerPrefs.GetInt("AudioState", 1));
     

        if (null == checkBoxMonsterNormal)
        {
            // Each notice checkbox is found and given its click handler only while null, so the
            // handler is attached once per field; its state comes from one bit of the push mask.
            checkBoxMonsterNormal = WndRootGameobject.transform.Find("MainView/Notice/T_Monster/Check/CheckNormal").GetComponent<UICheckbox>();
            checkBoxMonsterNormal.isChecked = _IsSelected(1);
            UIEventListener.Get(checkBoxMonsterNormal.gameObject).onClick = _OnMonsterNormal;
        }
        if (null == checkBoxMonsterElite)
        {
            checkBoxMonsterElite = WndRootGameobject.transform.Find("MainView/Notice/T_Monster/Check/CheckElite").GetComponent<UICheckbox>();
            checkBoxMonsterElite.isChecked = _IsSelected(2);
            UIEventListener.Get(checkBoxMonsterElite.gameObject).onClick = _OnMonsterElite;
        }


        if (null == checkSilverBox)
        {
            checkSilverBox = WndRootGameobject.transform.Find("MainView/Notice/T_Box/Check/CheckSilver").GetComponent<UICheckbox>();
            checkSilverBox.isChecked = _IsSelected(4);
            UIEventListener.Get(checkSilverBox.gameObject).onClick = _SilverBoxOnChange;
        }
        if (null == checkGoldBox)
        {
            checkGoldBox = WndRootGameobject.transform.Find("MainView/Notice/T_Box/Check/CheckGold").GetComponent<UICheckbox>();
            checkGoldBox.isChecked = _IsSelected(8);
            UIEventListener.Get(checkGoldBox.gameObject).onClick = _GoldBoxOnChange;
        }
    }

    /// <summary>
    /// 界面上需要响应的事件
    /// </summary>
    private void AddEventListener()
    {
        if (null == btnSet)
        {
            btnSet = NGUITools.AddChild(this.WndRootGameobject, GameApp.GetUIManager().GetButtonGroupPrefab()).GetComponent<ButtonGroup>();
            btnSet.SetDraggable(false);
        }
        // Position 0 is the save button and position 4 the back button.
        btnSet.SetButton(0, ButtonGroup.ButtonColor.eBC_RED, "50017", "QueDing", OnSave);
        btnSet.SetButton(4, ButtonGroup.ButtonColor.eBC_GRAY, "30015", "FanHui", OnBack);

        btnSet.GetButtonByPos(0).SetClickedSound("0");
        btnSet.GetButtonByPos(4).SetClickedSound("1");

        goMusic = WndRootGameobject.transform.Find("MainView/Voice/T_Music/Checkbox").gameObject;
        UIEventListener.Get(goMusic).onClick = OnMusic;

        goAudio = WndRootGameobject.transform.Find("MainView/Voice/T_Audio/Checkbox").gameObject;
        UIEventListener.Get(goAudio).onClick = OnAudio;

        // Slider changes apply to the audio manager at once and are kept only if OnSave stores
        // them.
        MusicBar.onValueChange += SetMusicScrollBar;
        AudioBar.onValueChange += SetAudioScrollBar;
       


    }


    public void OnMusic(GameObject go)
    {
        GameApp.GetAudioManager().EnableMusic(checkBoxMusic.isChecked);
    
    }

    /// <summary>
    /// One checkbox switches both UI and effect audio.
    /// </summary>
    public void OnAudio(GameObject go)
    {
        GameApp.GetAudioManager().PlayUIAudio("0");
        GameApp.GetAudioManager().EnableUIAudio(checkBoxAudio.isChecked);
        GameApp.GetAudioManager().EnableEffectAudio(checkBoxAudio.isChecked);
    }

    public void SetMusicScrollBar(float val)
    {
        GameApp.GetAudioManager().SetMusicVolume(val);
    }

    /// <summary>
    /// Sound volume covers both UI and effect audio, matching how OnClose restores it.
    /// </summary>
    public void SetAudioScrollBar(float val)
    {
        GameApp.GetAudioManager().SetUIAudioVolume(val);
        GameApp.GetAudioManager().SetEffectAudioVolume(val);
    }

    public void OnMonsterNormal(bool isselected)
    {
        _SetMask();
    }

    void _OnMonsterNormal(GameObject go)
    {
        _SetMask();
    }

    public void OnMonsterElite(bool isselected)
    {
        _SetMask();
    }
    void _OnMonsterElite(GameObject go)
    {
        _SetMask();
    }


    public void GoldBoxOnChange(bool isselected)
    {
        _SetMask();
    }
    void _GoldBoxOnChange(GameObject go)
    {
        _SetMask();
    }


    public void SilverBoxOnChange(bool isselected)
    {
        _SetMask();
    }
    void _SilverBoxOnChange(GameObject go)
    {
        _SetMask();
    }
    

    /// <summary>
    /// True only when every bit of maskNO is set in the main role's push mask. With mask 5, bit 4
    /// gives 5 &amp; 4 = 4, so true, and bit 2 gives 0, so false.
    /// </summary>
    bool _IsSelected(uint maskNO)
    {
        uint uMask = 0;
        uint uOldMask = GameApp.GetMainRole().UPushMask;
        uMask = uOldMask & maskNO;
        if (uMask == maskNO)  //表示此处被选中
        {
            return true;
        }
        return false;
    }

    void _SetMask()
    {
        uint mask = _ComputeMaskNum();
    }
 
    /// <summary>
    /// Builds the mask from the four notice boxes: normal monster 1, elite 2, silver box 4, gold
    /// box 8, so normal and silver checked give 5. SysSettingWndInit must have found the boxes
    /// first.
    /// </summary>
    uint _ComputeMaskNum()
    {
        uint mask = 0;
        if (checkBoxMonsterNormal.isChecked)
        {
            ++mask;
        }
        if (checkBoxMonsterElite.isChecked)
        {
            mask += 2;
        }

        if (checkSilverBox.isChecked)
        {
            mask += 4;
        }

        if (checkGoldBox.isChecked)
        {
            mask += 8;
        }

        return mask;
    }

    /// <summary>
    /// The new mask is stored on the main role, which _IsSelected reads on the next open, and a
    /// request is sent through the net manager.
    /// </summary>
    void _SaveMask()
    {
        uint mask = _ComputeMaskNum();
        GameApp.GetMainRole().UPushMask = mask;

        GameApp.GetNetManager().ReqSetPushMask(mask);
    }



    /// <summary>
    /// 点返回按钮
    /// </summary>
    /// <param name="go"></param>
    public void OnBack(GameObject go)
    {
        CloseWnd();
    }

    /// <summary>
    /// 点保存按钮
    /// </summary>
    /// <param name="go"></param>
    public void OnSave(GameObject go)
    {
        // The on/off states are read from the audio manager, which the checkbox handlers already
        // updated, not from the checkboxes; AudioState stores the UI audio state.
        PlayerPrefs.SetFloat("MusicVolume", MusicBar.sliderValue);
        PlayerPrefs.SetFloat("AudioVolume", AudioBar.sliderValue);
        PlayerPrefs.SetInt("MusicState", GameApp.GetAudioManager().GetMusicState() == true ? 1 : 0);
        PlayerPrefs.SetInt("AudioState", GameApp.GetAudioManager().GetUIAudioState() == true ? 1 : 0);
        PlayerPrefs.SetInt("Performance", checkBoxBestPerformance.isChecked == true ? 1 : 0);

        // The push window is fetched by name and cast, and EffectOpen is called on it before the
        // mask is saved.
        PushMapWnd SfPushMap = GameApp.GetUIManager().GetWnd("PushMapWnd") as PushMapWnd;
        SfPushMap.EffectOpen();

        _SaveMask();
        CloseWnd();
    }
}
