/*
 * Reads two camera configuration XML resources into lists and maps that callers read directly.
 * LoadData rebuilds mRoundCameraList from the non-comment children of a skills root, each giving a
 * type, ID, target and delay. LoadRecordCameraData rebuilds the custom camera map from
 * Camera/CustomCameraList. It parses each entry's child elements, pairs the entry with the text of
 * a comment placed before it, and tracks the highest ID seen. Both methods empty their earlier
 * results before reading, even when the resource then turns out to be missing.
 */
using System.Xml;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

public class RoundCamerGroup
{
    public int r_Type;
    public string r_Target;
    public int r_Id;
    public float r_DelayTime;
}

public class CameraIndex
{
    public string   mFileName;
    public int      mItemNums;                   
}

public class CustomCamera
{
    public int m_ID;
    public bool m_bRelative;
    public Vector3 m_EyePosition;
    public float m_fPitch;
    public float m_fYaw;
    public float m_fTime;
}

public class DBCamera
{
    public List<CameraIndex> mCameraIndex = new List<CameraIndex>();
    /// <summary>
    /// Filled by LoadData in document order and emptied at the start of each call.
    /// </summary>
    public List<RoundCamerGroup> mRoundCameraList = new List<RoundCamerGroup>();
    /// <summary>
    /// Custom cameras from LoadRecordCameraData keyed by their ID element; a repeated ID makes
    /// Dictionary.Add throw, which ends the load.
    /// </summary>
    public Dictionary<int, CustomCamera> m_CustomCameraMap = new Dictionary<int, CustomCamera>();
    /// <summary>
    /// Comment text tied to a camera ID; only cameras preceded by at least one XML comment get an
    /// entry.
    /// </summary>
    public Dictionary<int, string> m_CustomCameraComent = new Dictionary<int, string>();

    public string loadPath;
    /// <summary>
    /// Highest custom camera ID from the last LoadRecordCameraData call, or 0 when no entries were
    /// read.
    /// </summary>
    public int m_MaxCustomCameraID;
    /// <summary>
    /// Set to the same value as m_MaxCustomCameraID at the end of a record load that reaches the
    /// end.
    /// </summary>
    public int mMaxCommCustomCameraNums;
    public int mBaseCustomCameraNums;

    /// <summary>
    /// When several comments come before one entry, only the last comment's text is kept here and
    /// stored.
    /// </summary>
    string tempT;//记录文本注释
    /// <summary>
    /// Serves as a flag: non-empty means a comment was seen since the last camera entry.
    /// LoadRecordCameraData never resets this field, so comments after the last entry are still
    /// counted on the next call.
    /// </summary>
    List<string> tempStr = new List<string>();//存储文本注释


    public void LoadData(string fileName)
    {
        mRoundCameraList.Clear();
        XmlDocument doc = new XmlDocument();

        TextAsset content = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);

        if (content == null)
        {
			UnityEngine.Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
            return;
        }
        doc.Load(new StringReader(content.text));

        XmlElement rootElemment = (XmlElement)doc.SelectSingleNode("skills");
        if (rootElemment == null)
        {
            UnityEngine.Debug.Log("Custom Camera Config File Not Found!!!");
            return;
        }
        // 遍历节点
        foreach (XmlNode childNode in rootElemment)
        {
			// Each non-comment child is cast to XmlElement and yields one entry, with the values
			// passed for missing fields being type 1, ID 1, target "me" and delay 1.0.
			if (childNode.NodeType != XmlNodeType.Comment)
			{
				XmlElement eleTemp = (XmlElement)childNode;
				RoundCamerGroup tempDBCamerData = new RoundCamerGroup();
				tempDBCamerData.r_Type = CommonFunc.XmlGetValue<int>(eleTemp, "type", 1);
				tempDBCamerData.r_Id = CommonFunc.XmlGetValue<int>(eleTemp, "ID", 1);
				tempDBCamerData.r_Target = CommonFunc.XmlGetValue<string>(eleTemp, "target", "me");
				tempDBCamerData.r_DelayTime = CommonFunc.XmlGetValue<float>(eleTemp, "delaySeconds", 1.0f);
				mRoundCameraList.Add(tempDBCamerData);
			}
        }

    }


    public bool LoadRecordCameraData(string fileName)
    {
        m_MaxCustomCameraID = 0;
        m_CustomCameraMap.Clear();
        m_CustomCameraComent.Clear();
        XmlDocument doc = new XmlDocument();

        TextAsset content = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
        
        if (content == null)
        {
            UnityEngine.Debug.Log("Camera Config File Not Found!!!");
            // A missing file still returns true, with the maps and the maximum already reset to
            // empty and 0; only a missing Camera root returns false.
            return true;
        }
        doc.Load(new StringReader(content.text));

        XmlNode rootElemment = (XmlElement)doc.SelectSingleNode("Camera");
        if (rootElemment == null)
        {
            return false;
        }
        // Each entry's values are attributes on child elements of the same name, for example an ID
        // child carrying an ID attribute.
        XmlNode CustomCameraListNode = rootElemment.SelectSingleNode("CustomCameraList");
        XmlElement CustomCameraNode = null;
        int index = 0;
        
        // 遍历节点
        foreach (XmlNode childNode in CustomCameraListNode.ChildNodes)
        {
            //遍历到当前的注释节点
            if (childNode.NodeType==XmlNodeType.Comment)
            {
                // Comments never become cameras; they are only remembered for the next element.
                tempT = childNode.InnerText;
                tempStr.Add(childNode.InnerText);
            }        

            if (childNode.NodeType != XmlNodeType.Comment)
            {
                XmlElement tempElement = (XmlElement)childNode;
                CustomCamera tempDBCamerData = new CustomCamera();
            
                //遍历到某一行节点
                CustomCameraNode = (XmlElement)tempElement.SelectSingleNode("ID");
                    // A missing child element, or a value that int.Parse, bool.Parse or
                    // float.Parse rejects, throws and aborts the load, and entries added before it
                    // stay in the map.
                    tempDBCamerData.m_ID = int.Parse(CustomCameraNode.GetAttribute("ID"));
                    
                CustomCameraNode = (XmlElement)tempElement.SelectSingleNode("Relative");
                    tempDBCamerData.m_bRelative = bool.Parse(CustomCameraNode.GetAttribute("Relative"));
                
                CustomCameraNode = (XmlElement)tempElement.SelectSingleNode("EyePosition");
                // EyePosition is optional; without it the position stays at the zero vector.
                if (CustomCameraNode != null)
                {
                    tempDBCamerData.m_EyePosition.x = float.Parse(CustomCameraNode.GetAttribute("X"));
                    tempDBCamerData.m_EyePosition.y = float.Parse(CustomCameraNode.GetAttribute("Y"));
                    tempDBCamerData.m_EyePosition.z = float.Parse(CustomCameraNode.GetAttribute("Z"));
                }
                
                CustomCameraNode = (XmlElement)tempElement.SelectSingleNode("Pitch");
                    tempDBCamerData.m_fPitch = float.Parse(CustomCameraNode.GetAttribute("Pitch"));
                    
                CustomCameraNode = (XmlElement)tempElement.SelectSingleNode("Yaw");
                    tempDBCamerData.m_fYaw = float.Parse(CustomCameraNode.GetAttribute("Yaw"));
                    
                CustomCameraNode = (XmlElement)tempElement.SelectSingleNode("Time");
                    tempDBCamerData.m_fTime = float.Parse(CustomCameraNode.GetAttribute("Time"));
                    
                m_CustomCameraMap.Add(tempDBCamerData.m_ID, tempDBCamerData);

                // Example: comments A then B before camera 4 store B for ID 4 and clear the flag,
                // so a following camera 5 with no comment of its own gets no entry.
                if (tempStr.Count > 0)
                {
                    //堵上注释文本的漏洞
                    m_CustomCameraComent.Add(tempDBCamerData.m_ID,  tempT);
                    tempStr.Clear();//当前文本注释用完了

                }
                
                // Example: IDs 3, 7 and 5 in that order leave the maximum at 7.
                if ( m_MaxCustomCameraID < tempDBCamerData.m_ID )
                {
                    m_MaxCustomCameraID = tempDBCamerData.m_ID;
                }
                ++index;
            }
        }

        mMaxCommCustomCameraNums = m_MaxCustomCameraID;
        return true;
    }
}
