/*
 * Loads audio entries from an XML resource and serves them by name. LoadData turns each element
 * under the root into a DBAudioData whose sound name gets the Audio/Sound/ folder put in front of
 * it. It then files the entry in two tables: one keeps the first entry seen for each name, the
 * other collects every entry for that name in file order. GetAudio reads the collected list and
 * GetSingleAudio reads the first entry, so both only return data after LoadData has run.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;



public class DBAudioData
{
    public int      nType               = 0;                          ///<声音类型(背景音，效果音。。)
    public string   sAudioName          = null;                       ///<声音名字
    public float    fDelayTime          = 0.0f;                       ///<延长时间
}

public class DBAudio
{
    /// <summary>
    /// 这里相当于是boss场景音乐和关键字的对应。
    /// key为名称，对应一个数组，该数据为背景音乐名字.
    /// 数组原先的目的是防止后面加入随机播放，目前程序只使用第一个.
    /// </summary>
    private Dictionary<string, List<DBAudioData>> m_DicAudioInfo = new Dictionary<string, List<DBAudioData>>();
    /// <summary>
    /// 也是和boss对应。不过是boss的相关音乐，播放有次数限制
    /// </summary>
    Dictionary<string, DBAudioData> AudioPlayList = new Dictionary<string, DBAudioData>();

    /// <summary>
    /// Prefix placed before every SoundName in LoadData, so a SoundName of X is stored as
    /// Audio/Sound/X.
    /// </summary>
    string sAudioPath = "Audio/Sound/";
    /// <summary>
    /// Neither table is cleared here, so a second call appends its entries after the first call's,
    /// and the first-seen table keeps the earlier ones.
    /// </summary>
    public void LoadData(string fileName)
    {
        XmlDocument doc = new XmlDocument();

        // 读取xml文件
        TextAsset content = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        // A missing resource only logs a warning and leaves both tables as they were.
        if (content == null)
        {
			UnityEngine.Debug.LogWarning("Load AudioData DB Failed!");
            return;
        }
        doc.Load(new StringReader(content.text));

        // 遍历节点
        XmlElement rootElement = doc.DocumentElement;
        XmlNodeList allNodelist = rootElement.ChildNodes;

		foreach(XmlNode childNode in allNodelist)
        {
			// Comments and other non-element nodes under the root are skipped.
			if( childNode is XmlElement )
            {
                DBAudioData tempDBAudioData = new DBAudioData();

                tempDBAudioData.nType               = CommonFunc.XmlGetValue<int>((childNode as XmlElement), "Type", 0);
                string tempId                        = CommonFunc.XmlGetValue<string>((childNode as XmlElement), "Name", "Name");
                tempDBAudioData.sAudioName          = sAudioPath + CommonFunc.XmlGetValue<string>((childNode as XmlElement), "SoundName", "SoundName");
                tempDBAudioData.fDelayTime          = CommonFunc.XmlGetValue<float>((childNode as XmlElement), "DelayTime", 0);
                
                //为播放Boss声音的字典赋值
                if (!AudioPlayList.ContainsKey(tempId))
                {
                    // Later entries with the same name do not replace this one, so GetSingleAudio
                    // returns the first one in file order.
                    AudioPlayList.Add(tempId, tempDBAudioData);
                }
                
                //检测是否已经存在Name为tempId的字典(意思也有可能存在类同的地图id.比如武道赛，怪物的音频加载。假设武道赛1/2都需要加载Boss01_001.mp3,但是多键盘不允许这样)
                //其实还有更加高效率的算法可以屏蔽重复的检测。这里的数据只用初始化加载的时候使用，不在模拟和链接中截取，相当于空间换取时间的处理。
                if (!m_DicAudioInfo.ContainsKey(tempId))
                {
                    //如果不存在，创建一个新的数组
                    List<DBAudioData> arrayData = new List<DBAudioData>();

                    arrayData.Add(tempDBAudioData);

                    //将ID和数组数据传递给字典
                    m_DicAudioInfo.Add(tempId, arrayData);
                }
                else
                {
                    //如果已经存在，给该ID关联的内容新增一组数组数据
                    m_DicAudioInfo[tempId].Add(tempDBAudioData);
                }

            }
        }

        rootElement = null;
        doc = null;
    }

    //根据进入场景升级相应的地图下标，返回指定的场景音乐
    public List<DBAudioData> GetAudio(string sName)
    {
        List<DBAudioData> dataList = new List<DBAudioData>();
        // TryGetValue overwrites the list created above, so an unknown name yields null rather
        // than an empty list.
        m_DicAudioInfo.TryGetValue(sName, out dataList);

        return dataList;
    }

    //获取单个音频的数据
    public DBAudioData GetSingleAudio(string audioName)
    {
        DBAudioData audioData = new DBAudioData();
        // On a miss TryGetValue sets the result to null and discards the object made above, so
        // callers must check for null.
        AudioPlayList.TryGetValue(audioName, out audioData);
        return audioData;
    }
}
