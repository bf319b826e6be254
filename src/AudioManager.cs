/*
 * Plays three kinds of sound from sources on the UI camera: one looping music source and growing
 * pools of one-shot UI and effect sources. Init must run first, because Update, FadeOut,
 * GetMusicVolume and the SetAll methods use the music source without a null check. A music request
 * only stores NextMusicName; Update then fades the current track out frame by frame, and at zero
 * volume starts the load, the play-when-loaded coroutine and the fade-in coroutine. FadeOut and
 * FadeIn share the time field as their interpolation factor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//=================
////声音管理器
//=================
public class AudioManager : MonoBehaviour
{
    //声音组件 Maybe Vector
    private AudioSource MusicSource = null;
    /// <summary>
    /// Full resource path of the track playing or loading; it is empty before the first switch,
    /// which makes FadeOut drop straight to silence.
    /// </summary>
    private string CurMusicName = string.Empty;
    /// <summary>
    /// Pending track path set by PlayBackgroundMusic; while it is non-empty, Update fades out
    /// toward a switch, and it is cleared once the switch starts.
    /// </summary>
    private string NextMusicName = string.Empty;
    /// <summary>
    /// Playback reuses the first source in a pool that isn't playing and adds a source when all are
    /// busy. Entries are only ever added, so each pool grows to the peak number of overlapping
    /// sounds.
    /// </summary>
    private List<AudioSource> m_EffectAudioSourceList = new List<AudioSource>();  
    private List<AudioSource> m_UIAudioSourceList = new List<AudioSource>();  
    //声音开关的状态
    private bool IsMusicOpen = true;
    //声音开关的状态
    private bool IsEffectAudioOpen = true;
    //声音开关的状态
    private bool IsUIAudioOpen = true;
    //当前声音的大小
    private float MusicVolume = 0;
    //当前声音的大小
    private float EffectAudioVolume = 0;
    //当前声音的大小
    private float UIAudioVolume = 0;
    //声音音量淡入淡出的时间
    private float FadeTime = 0.2f;
    /// <summary>
    /// Target of the fade-in and start point of the fade-out, copied from MusicVolume when a track
    /// is requested.
    /// </summary>
    private float CurMusicVolume = 0f;

    /// <summary>
    /// Update resets this to 0 at the switch so that the fade-in starts from silence.
    /// </summary>
    private float time = 0.0f;
    private int Iterate = 0;//循环用的遍历器

    public string AudioUIOpenPath = "LogicPrefab/Scene/SceneMusic/WndOpen";
    public string AudioUIClosePath = "LogicPrefab/Scene/SceneMusic/WndClose";
    public string MusicPath = "Audio/Music/";
    /// <summary>
    /// Cap on music clips kept loaded in LstMusicRes; beyond it the oldest is unloaded.
    /// </summary>
    private int MaxMusicRes = 5;
    private List<string> LstMusicRes = new List<string>();
    /// <summary>
    /// Makes the next PlayBackgroundMusic call do nothing, and that call clears it again.
    /// </summary>
    private bool mbDisableNextMusicSwitch = false;
    //第一次初始化声源

    public void Init()
    {
        //默认音量
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.3f);
        // Effect and UI audio share one saved volume key and one saved on/off key.
        EffectAudioVolume = PlayerPrefs.GetFloat("AudioVolume", 1);
        UIAudioVolume = PlayerPrefs.GetFloat("AudioVolume", 1);
        IsMusicOpen = System.Convert.ToBoolean(PlayerPrefs.GetInt("MusicState", 1));
        IsEffectAudioOpen = System.Convert.ToBoolean(PlayerPrefs.GetInt("AudioState", 1));
        IsUIAudioOpen = System.Convert.ToBoolean(PlayerPrefs.GetInt("AudioState", 1));
        CurMusicVolume = PlayerPrefs.GetFloat("MusicVolume");

        CurMusicName = string.Empty;
        // An AudioSource already on the UI camera becomes the music source; otherwise one is
        // added.
        Component nSource = GameApp.GetUIManager().GetUICamera().gameObject.GetComponent("AudioSource");
        if (nSource != null)
        {
            MusicSource = nSource as AudioSource;
            MusicSource.volume = MusicVolume;
            MusicSource.loop = true;
            MusicSource.mute = !IsMusicOpen;
        }
        else
        {
            MusicSource = GameApp.GetUIManager().GetUICamera().gameObject.AddComponent("AudioSource") as AudioSource;
            MusicSource.volume = MusicVolume;
            MusicSource.loop = true;
            MusicSource.mute = !IsMusicOpen;
        }
        // Each pool starts with one source, so the first one-shot sound needs no new component.
        AudioSource UIAudioSource = null;
        UIAudioSource = GameApp.GetUIManager().GetUICamera().gameObject.AddComponent("AudioSource") as AudioSource;
        UIAudioSource.playOnAwake = false;
        UIAudioSource.volume = UIAudioVolume;
        UIAudioSource.loop = false;
        UIAudioSource.mute = !IsUIAudioOpen;
        m_UIAudioSourceList.Add(UIAudioSource);

        AudioSource EffectAudioSource = null;
        EffectAudioSource = GameApp.GetUIManager().GetUICamera().gameObject.AddComponent("AudioSource") as AudioSource;
        EffectAudioSource.playOnAwake = false;
        EffectAudioSource.volume = UIAudioVolume;
        EffectAudioSource.loop = false;
        EffectAudioSource.mute = !IsUIAudioOpen;
        m_EffectAudioSourceList.Add(EffectAudioSource);
    }

    void Update()
    {
        if (NextMusicName != string.Empty)
        {
            FadeOut();

            // Once the fade-out reaches zero, the whole switch happens in one frame. CurMusicName
            // is set before the coroutine starts, so PlayBackgroundMusicCoroutine can drop this
            // track if another switch replaces it before the load ends.
            if (MusicSource.volume <= 0)
            {
                time = 0f;
                CurMusicName = NextMusicName;
                GameApp.GetResourceManager().LoadAsync(NextMusicName);

                StartCoroutine(PlayBackgroundMusicCoroutine(NextMusicName));

                // The fade-in starts while the clip may still be loading, so the volume can rise
                // before playback begins.
                StartCoroutine(FadeIn());
                // Clearing the name stops Update from fading out again until the next request.
                NextMusicName = string.Empty;
            }
        }
    }
    /// <summary>
    /// 淡入
    /// </summary>
    public IEnumerator FadeIn()
    {
        // The loop ends when the source reaches the target; a target of 0 ends it at once.
        while (MusicSource.volume < CurMusicVolume)
        {
            float voluem = 0;
            // The factor grows by CurMusicVolume / FadeTime per second, and Lerp clamps it at 1.
            // With volume 0.3 and FadeTime 0.2 it grows 1.5 per second, so the fade takes about
            // 0.67 s; at volume 1 it takes 0.2 s.
            time += CurMusicVolume / FadeTime * Time.deltaTime;
            voluem = Mathf.Lerp(0, CurMusicVolume, time);

            if (voluem > CurMusicVolume)
            {
                voluem = CurMusicVolume;
            }
            MusicSource.volume = voluem;
            yield return null;
        }
        StopCoroutine("FadeIn");
        time = 0;
    }
    /// <summary>
    /// 淡出
    /// </summary>
    public void FadeOut()
    {
        // With no track yet there is nothing to fade, so the volume drops to 0 and Update switches
        // on this same frame.
        if (CurMusicName == string.Empty)
        {
            MusicSource.volume = 0f;
            return;
        }
        float voluem = CurMusicVolume; ;

        time += CurMusicVolume / FadeTime * Time.deltaTime;
        // Uses the same rate as FadeIn, so a volume of 0.3 reaches 0 after about 0.67 s of frames,
        // which is the zero Update waits for.
        voluem = Mathf.Lerp(CurMusicVolume, 0, time);

        if (voluem < 0)
        {
            voluem = 0;
        }
        MusicSource.volume = voluem;
    }
    /// <summary>
    /// 改变背景音乐状态
    /// </summary>
    /// <param name="value">状态(true或false)</param>
    public void EnableMusic(bool value)
    {
        // An unchanged state returns early; otherwise only the mute flag changes, so the track
        // keeps its position and volume.
        if (value == IsMusicOpen)
        {
            return;
        }
        IsMusicOpen = value;
        if (MusicSource != null)
        {
            MusicSource.mute = !IsMusicOpen;
        }
    }
    /// <summary>
    /// 改变UI声音状态
    /// </summary>
    /// <param name="value">true或false</param>
    public void EnableUIAudio(bool value)
    {
        if (value == IsUIAudioOpen)
        {
            return;
        }
        IsUIAudioOpen = value;
        // Every pooled UI source is updated, including ones playing now; sources created later
        // read the flag when they are made.
        for (int i = 0;i< m_UIAudioSourceList.Count;i++ )
        {
            if(m_UIAudioSourceList!=null)
            {
                m_UIAudioSourceList[i].mute = !IsUIAudioOpen;
            }
        }
    }
    /// <summary>
    /// 改变特效声音状态
    /// </summary>
    /// <param name="value">true或false</param>
    public void EnableEffectAudio(bool value)
    {
        if (value == IsEffectAudioOpen)
        {
            return;
        }
        IsEffectAudioOpen = value;
        for (int i = 0; i < m_EffectAudioSourceList.Count; i++)
        {
            if (m_EffectAudioSourceList != null)
            {
                m_EffectAudioSourceList[i].mute = !IsEffectAudioOpen;
            }
        }
    }
    /// <summary>
    /// 改变背景声音的大小
    /// </summary>
    /// <param name="value">声音音量的值</param>
    public void SetMusicVolume(float value)
    {
        // Clamps to 0..1, so 1.5 becomes 1 and -0.2 becomes 0, and applies the value to the music
        // source at once, even mid-fade. The fade target CurMusicVolume picks it up only on the
        // next PlayBackgroundMusic call.
        if (value > 1f)
        {
            value = 1f;
        }
        else if (value < 0f)
        {
            value = 0f;
        }
        MusicVolume = value;
        if (MusicSource != null)
        {
            MusicSource.volume = MusicVolume;
        }
    }
    /// <summary>
    /// 改变UI的大小
    /// </summary>
    /// <param name="value">声音大小的值</param>
    public void SetUIAudioVolume(float value)
    {
        // Same clamp; the value goes to every pooled UI source and to sources created afterwards.
        if (value > 1f)
        {
            value = 1f;
        }
        else if (value < 0f)
        {
            value = 0f;
        }
        UIAudioVolume = value;
        for (int i = 0; i < m_UIAudioSourceList.Count; i++)
        {
            if (m_UIAudioSourceList != null)
            {
                m_UIAudioSourceList[i].volume = UIAudioVolume;
            }
        }
    }
    /// <summary>
    /// 改变特效声音的大小
    /// </summary>
    /// <param name="value">声音音量的值</param>
    public void SetEffectAudioVolume(float value)
    {
        if (value > 1f)
        {
            value = 1f;
        }
        else if (value < 0f)
        {
            value = 0f;
        }
        // Effect playback reapplies this stored value to any source it reuses, as well as to new
        // ones.
        EffectAudioVolume = value;
        for (int i = 0; i < m_EffectAudioSourceList.Count; i++)
        {
            if (m_EffectAudioSourceList != null)
            {
                 m_EffectAudioSourceList[i].volume = EffectAudioVolume;
            }
        }
    }
    /// <summary>
    /// 获取背景声音的大小
    /// </summary>
    public float GetMusicVolume()
    {
        // Returns the live source volume, which differs from the stored MusicVolume setting during
        // a fade.
        return MusicSource.volume;
    }
    /// <summary>
    /// 获取UI声音的大小
    /// </summary>
    public float GetUIAudioVolume()
    {
        return UIAudioVolume;
    }
    /// <summary>
    /// 获取副本声音的大小
    /// </summary>
    public float GetEffectAudioVolume()
    {
        return EffectAudioVolume;
    }
    /// <summary>
    /// 获取声音的调节
    /// </summary>
    public bool GetMusicState()
    {
        return IsMusicOpen;
    }
    /// <summary>
    /// 获取UI的声音调节开关
    /// </summary>
    public bool GetUIAudioState()
    {
        return IsUIAudioOpen;
    }
    /// <summary>
    /// 获取副本的声音调节开关
    /// </summary>
    public bool GetEffectAudioState()
    {
        return IsEffectAudioOpen;
    }
    /// <summary>
    /// 开始所有声音
    /// </summary>
    public void SetAllPlay()
    {
        // Calls Play on every source, so pooled sources that have finished replay the clip they
        // still hold.
        MusicSource.Play();
        for (int i = 0; i < m_EffectAudioSourceList.Count;i++ )
        {
            m_EffectAudioSourceList[i].Play();
        }
        for (int i = 0; i < m_UIAudioSourceList.Count; i++)
        {
            m_UIAudioSourceList[i].Play();
        }
    }
    /// <summary>
    /// 暂停所有声音
    /// </summary>
    public void SetAllPause()
    {
        MusicSource.Pause();
        // Iterate is a class field reused here as the loop counter.
        Iterate = 0;
        while (Iterate < m_EffectAudioSourceList.Count)
        {
            m_EffectAudioSourceList[Iterate].Pause();
            Iterate++;
        }
        Iterate = 0;
        while (Iterate < m_UIAudioSourceList.Count)
        {
            m_UIAudioSourceList[Iterate].Pause();
            Iterate++;
        }
    }
    /// <summary>
    /// 停止所有声音
    /// </summary>
    public void SetAllStop()
    {
        MusicSource.Stop();
        for (int i = 0; i < m_EffectAudioSourceList.Count; i++)
        {
            m_EffectAudioSourceList[i].Stop();
        }
        for (int i = 0; i < m_UIAudioSourceList.Count; i++)
        {
            m_UIAudioSourceList[i].Stop();
        }
    }
    /// <summary>
    /// 获取当前播放音乐名字
    /// </summary>
    public string GetCurMusicName()
    {
        return CurMusicName;
    }

    /// <summary>
    /// 屏蔽掉下一个BGM 切换，供内部使用 
    /// </summary>
    public void DisableNextMusicSwitch()
    {
        mbDisableNextMusicSwitch = true;
    }

    public void PlayBackgroundMusic(string ResName)
    {
        // The flag swallows exactly one request.
        if (mbDisableNextMusicSwitch)
        {
            mbDisableNextMusicSwitch = false;
            return;
        }

        // Accepts the name with or without the MusicPath prefix, so a request for the playing
        // track does nothing in either form.
        if (CurMusicName == MusicPath + ResName || CurMusicName == ResName)
        {
            return;
        }
        //战斗里不切换音效
        ExploreScene nExploreScene = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
        // While the explore info's Param is one of the two encounter values, requests are ignored
        // and the current track keeps playing.
        if (nExploreScene != null && nExploreScene.GetExploreInfo() != null)
        {
            if ((nExploreScene.GetExploreInfo().Param == ExploreParam.eEncounterMonster_FromExplore)
                || (nExploreScene.GetExploreInfo().Param == ExploreParam.eEncounterMonster_FromInfoPanel))
            {
                //战斗播放中进行UI操作
                return;
            }

        }
        
        // Normalizes the name to a full path: "Battle" becomes "Audio/Music/Battle", and a name
        // that already contains the prefix is kept as is.
        if (ResName.Contains(MusicPath))
        {
            NextMusicName = ResName;
        }
        else
        {
            NextMusicName = MusicPath + ResName;
        }
       
        // Fixes the fade-in target at the current music setting.
        CurMusicVolume = MusicVolume;
      
    }
    /// <summary>
    /// 播放UI声音
    /// </summary>
    /// <param name="ResName">声音名(资源的名字)</param>
    public void PlayUIAudio(string ResName, float fDelayTime = 0)
    {
        // ResName is a key into the audio table, and the row's sAudioName is the clip path; a
        // missing row or an empty clip name plays nothing.
        if (DBManager.GetDBAudio().GetSingleAudio(ResName) != null)
        {
            if (DBManager.GetDBAudio().GetSingleAudio(ResName).sAudioName == string.Empty)
            {
                return;
            }
            GameApp.GetResourceManager().LoadAsync(
                             DBManager.GetDBAudio().GetSingleAudio(ResName).sAudioName);
            StartCoroutine(PlayUIAudioCoroutine(DBManager.GetDBAudio().GetSingleAudio(ResName).sAudioName, fDelayTime));
        }
    }
    /// <summary>
    /// Takes a clip path directly and skips the audio table.
    /// </summary>
    public void PlayUIAudios(string ResName, float fDelayTime)
    {
        GameApp.GetResourceManager().LoadAsync(ResName);
        StartCoroutine(PlayUIAudioCoroutine(ResName, fDelayTime));
    }
    /// <summary>
    /// 播放特效声音
    /// </summary>
    /// <param name="ResName">声音名(资源的名字)</param>
    public void PlayEffectAudio(string ResName, float fDelayTime = 0)
    {
        GameApp.GetResourceManager().LoadAsync(ResName);
        StartCoroutine(PlayEffectAudioCoroutine(ResName, fDelayTime));
    }
    /// <summary>
    /// Variant that returns the source playing the clip. If the clip isn't loaded yet when
    /// LoadAsync returns, nothing plays and null comes back.
    /// </summary>
    public AudioSource PlayEffectAudioWithObj(string ResName, float fDelayTime = 0)
    {
        GameApp.GetResourceManager().LoadAsync(ResName);
      
        if (GameApp.GetResourceManager().IsResLoaded(ResName))
        {
            bool Boolean = false;
            for (int i = 0; i < m_EffectAudioSourceList.Count; i++)
            {
                if (!m_EffectAudioSourceList[i].isPlaying)
                {
                    m_EffectAudioSourceList[i].clip = GameApp.GetResourceManager().GetResource(ResName) as AudioClip;
                    m_EffectAudioSourceList[i].playOnAwake = false;
                    // A reused source takes the effect volume and mute, like a new one.
                    m_EffectAudioSourceList[i].volume = EffectAudioVolume;
                    m_EffectAudioSourceList[i].mute = !IsEffectAudioOpen;
                    m_EffectAudioSourceList[i].loop = false;
                    m_EffectAudioSourceList[i].Play();
                    Boolean = true;
                    return m_EffectAudioSourceList[i];
                }
            }
            if (Boolean == false)
            {
                // All effect sources are busy, so one is added with the current effect settings
                // and returned.
                AudioSource EffectAudioSource = null;
                EffectAudioSource = (GameApp.GetUIManager().GetUICamera().gameObject.AddComponent("AudioSource") as AudioSource);
                EffectAudioSource.playOnAwake = false;
                EffectAudioSource.volume = EffectAudioVolume;
                EffectAudioSource.loop = false;
                EffectAudioSource.mute = !IsEffectAudioOpen;

                EffectAudioSource.clip = GameApp.GetResourceManager().GetResource(ResName) as AudioClip;
                EffectAudioSource.Play();
                m_EffectAudioSourceList.Add(EffectAudioSource);
                return EffectAudioSource;
            }
        }
        return null;
    }
    /// <summary>
    /// 异步方法读取背景声音
    /// </summary>
    private IEnumerator PlayBackgroundMusicCoroutine(string ResName)
    {
        // Polls once per frame until the resource manager reports the clip as loaded.
        while (!GameApp.GetResourceManager().IsResLoaded(ResName))
        {
            yield return 0;
        }
        // LstMusicRes holds each loaded track once, in order of addition. When a sixth distinct
        // track arrives, the oldest is unloaded and dropped, which keeps at most MaxMusicRes
        // entries.
        if (!LstMusicRes.Contains(ResName))
        {
            LstMusicRes.Remove(ResName);
            LstMusicRes.Add(ResName);
        }
        if (LstMusicRes.Count > MaxMusicRes)
        {
            GameApp.GetResourceManager().UnloadRes(LstMusicRes[0], true);
            LstMusicRes.RemoveAt(0);
        }


        // A later switch may have replaced CurMusicName while this clip loaded; the stale clip
        // then stays cached but isn't played.
        if (ResName != CurMusicName)
        {
            yield break;
        }
        MusicSource.clip = GameApp.GetResourceManager().GetResource(ResName) as AudioClip;
        MusicSource.Play();
    }
    /// <summary>
    /// 异步方法读取UI声音
    /// </summary>
    private IEnumerator PlayUIAudioCoroutine(string ResName, float fDelayTime)
    {
        // The delay runs before the wait for the load, so a slow load adds to it.
        yield return new WaitForSeconds(fDelayTime);
        while (!GameApp.GetResourceManager().IsResLoaded(ResName))
        {
            yield return 0;
        }
        bool bUseOld = false;
        for (int i = 0; i < m_UIAudioSourceList.Count; i++)
        {
            // A reused UI source keeps the volume and mute it already has; only its clip changes.
            if (!m_UIAudioSourceList[i].isPlaying)
            {
                m_UIAudioSourceList[i].clip = GameApp.GetResourceManager().GetResource(ResName) as AudioClip;
                m_UIAudioSourceList[i].Play();
                bUseOld = true;
                break;
            }
        }
        if (bUseOld == false)
        {
            AudioSource UIAudioSource = null;
            UIAudioSource = (GameApp.GetUIManager().GetUICamera().gameObject.AddComponent("AudioSource") as AudioSource);
            UIAudioSource.playOnAwake = false;
            UIAudioSource.volume = UIAudioVolume;
            UIAudioSource.loop = false;
            UIAudioSource.mute = !IsUIAudioOpen;
            UIAudioSource.clip = GameApp.GetResourceManager().GetResource(ResName) as AudioClip;
            UIAudioSource.Play();
            m_UIAudioSourceList.Add(UIAudioSource);
        }
    }

    /// <summary>
    /// 异步方法读取副本声音
    /// </summary>
    private IEnumerator PlayEffectAudioCoroutine(string ResName, float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        while (!GameApp.GetResourceManager().IsResLoaded(ResName))
        {
            yield return 0;
        }
        bool bUseOld = false;
        // Same pooling as the UI coroutine, except that a reused effect source also gets the
        // current effect volume and mute.
        for (int i = 0; i < m_EffectAudioSourceList.Count; i++)
        {
            if (!m_EffectAudioSourceList[i].isPlaying)
            {
                m_EffectAudioSourceList[i].clip = GameApp.GetResourceManager().GetResource(ResName) as AudioClip;
                m_EffectAudioSourceList[i].playOnAwake = false;
                m_EffectAudioSourceList[i].volume = EffectAudioVolume;
                m_EffectAudioSourceList[i].mute = !IsEffectAudioOpen;
                m_EffectAudioSourceList[i].loop = false;
                m_EffectAudioSourceList[i].Play();
                bUseOld = true;
                break;
            }
        }
        if (bUseOld == false)
        {
            AudioSource EffectAudioSource = null;
            EffectAudioSource = (GameApp.GetUIManager().GetUICamera().gameObject.AddComponent("AudioSource") as AudioSource);
            EffectAudioSource.playOnAwake = false;
            EffectAudioSource.volume = EffectAudioVolume;
            EffectAudioSource.loop = false;
            EffectAudioSource.mute = !IsEffectAudioOpen;

            EffectAudioSource.clip = GameApp.GetResourceManager().GetResource(ResName) as AudioClip;
            EffectAudioSource.Play();
            m_EffectAudioSourceList.Add(EffectAudioSource);
        }
    }
}
