/*
 * Loads map layout records and their textures, waypoint records, an item atlas and a point prefab
 * from Resources. It then builds one UITexture child under uiGuid/Map for each map with a
 * non-negative ID. Start calls LoadData first, because LoadData fills both mapDataList and
 * MapTexture and loads the SourceMap prefab that the build loop clones. Records from both XML
 * files are kept in dictionaries keyed by their ID value.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 地图相关数据类
/// </summary>
public class testMap : MonoBehaviour {

    public Dictionary<int, MapData> mapDataList = new Dictionary<int, MapData>();
    public Vector3 Size = Vector3.zero;
    public Dictionary<int, Texture> MapTexture = new Dictionary<int, Texture>();
    public Dictionary<int, singleMapRecord> MapRecordList = new Dictionary<int, singleMapRecord>();
    public UIAtlas headList;
    /// <summary>
    /// 地图Uitexture的原型
    /// </summary>
    public GameObject SourcePoint;
    public GameObject SourceMap;
    /// <summary>
    /// 地图的父节点
    /// </summary>
    GameObject MapParentTrans;

    private GameObject tempT;
	// Use this for initialization
	void Start () {
        LoadData("DB/PushMap/map_Data");
        LoadWayPoint("DB/PushMap/WayPoint");

        headTextureLoad("LogicPrefab/UI/Common/Item/ItemAtlas");

        MapParentTrans = GameObject.Find("uiGuid/Map");

        foreach (KeyValuePair<int, MapData> kvp in this.mapDataList)
        {
            // Negative IDs still get a texture loaded but are not placed.
            if (kvp.Key < 0)
            {
                continue;
            }
            GameObject y = NGUITools.AddChild(MapParentTrans, SourceMap);
            y.GetComponent<UITexture>().pivot = UIWidget.Pivot.BottomLeft;
            y.name = kvp.Value.m_ID.ToString();
            y.transform.localScale = kvp.Value.m_Scale;
            // Shifts by (-480, -320) and puts the ID on z, so a map at (100, 50) with ID 3 lands
            // at (-380, -270, 3).
            y.transform.localPosition = kvp.Value.m_Vector + new Vector3(-480f, -320f, (float)kvp.Key);
            y.GetComponent<UITexture>().mainTexture = MapTexture[kvp.Key];
            // Tinted black with full alpha, since Color(r, g, b) sets alpha to 1.
            y.GetComponent<UITexture>().color = new Color(0,0,0);
            // tempT ends up holding the last child created by the enumeration.
            tempT = y;
        }
	}

    /// <summary>
    /// 加载地图数据和贴图
    /// </summary>
    /// <param name="fileName"></param>
    public void LoadData(string fileName)
    {
        // Only mapDataList is cleared and MapTexture keeps earlier entries, so reloading the same
        // IDs makes Dictionary.Add throw.
        this.mapDataList.Clear();
        XmlDocument xmlDocument = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load(fileName);
        if (textAsset == null)
        {
            Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
            return;
        }
        else
        {
            xmlDocument.Load(new StringReader(textAsset.text));
            XmlElement xmlElement = (XmlElement)xmlDocument.SelectSingleNode("maps");
            if (xmlElement == null)
            {
                Debug.Log("Custom Camera Config File Not Found!!!");
                return;
            }
            else
            {
                // Set only once the maps element is found.
                Size.y = 5404f;
                foreach (XmlNode xmlNode in xmlElement)
                {
                    // Only comment nodes are skipped; any other non-element child, such as a text
                    // node, fails the XmlElement cast.
                    if (xmlNode.NodeType != XmlNodeType.Comment)
                    {
                        XmlElement childElement = (XmlElement)xmlNode;
                        MapData item = new MapData();
                        item.m_ID = CommonFunc.XmlGetValue<int>(childElement, "ID", 1);
                        item.m_Vector.x = CommonFunc.XmlGetValue<float>(childElement, "Position_x", 0.1f);
                        item.m_Vector.y = CommonFunc.XmlGetValue<float>(childElement, "Position_y", 0.1f);
                        item.m_Scale.x = CommonFunc.XmlGetValue<float>(childElement, "Scale_x", 0.1f);
                        item.m_Scale.y = CommonFunc.XmlGetValue<float>(childElement, "Scale_y", 0.1f);
                        // Dictionary.Add throws ArgumentException on a repeated ID, which aborts
                        // the rest of the load.
                        this.mapDataList.Add(item.m_ID, item);
                    }
                }
            }
        }

        SourceMap = Resources.Load("LogicPrefab/WayPoint/SingleMapPrefab") as GameObject;
        foreach (int i in this.mapDataList.Keys)
        {
            // Textures come from DB/Map_Res/<ID>; a missing asset is stored as null and later
            // assigned as a null mainTexture in Start.
            MapTexture.Add(i, (Texture)Resources.Load("DB/Map_Res/" + i.ToString()));
        }
    }

    /// <summary>
    /// 加载路标的数据
    /// </summary>
    /// <param name="path"></param>
    public void LoadWayPoint(string path)
    {
        XmlDocument xmlDocument = new XmlDocument();
        // If the file or the WayPoints element is missing, the record list is left unchanged.
        TextAsset textAsset = (TextAsset)Resources.Load(path);
        if (textAsset == null)
        {
            Debug.LogError("<Load DBPetSkillData XML Failed>:filename = DB/SceneCamera/Custom_xiaoqiang_camera");
        }
        else
        {
            xmlDocument.Load(new StringReader(textAsset.text));
            XmlElement xmlElement = (XmlElement)xmlDocument.SelectSingleNode("WayPoints");
            if (xmlElement == null)
            {
                Debug.Log("Custom Camera Config File Not Found!!!");
            }
            else
            {
                foreach (XmlNode xmlNode in xmlElement)
                {
                    if (xmlNode.NodeType != XmlNodeType.Comment)
                    {
                        XmlElement childElement = (XmlElement)xmlNode;
                        singleMapRecord item = new singleMapRecord();
                        item.M_id = CommonFunc.XmlGetValue<int>(childElement, "ID", 1);
                        item.M_Postion.x = CommonFunc.XmlGetValue<float>(childElement, "X", 0.1f);
                        item.M_Postion.y = CommonFunc.XmlGetValue<float>(childElement, "Y", 0.1f);
                        // Existing records are not cleared, so a repeated ID, whether within the
                        // file or from an earlier call, throws.
                        this.MapRecordList.Add(item.M_id, item);
                    }
                }
            }
        }
    }

    public void headTextureLoad(string path)
    {
        // Start itself reads neither headList nor SourcePoint.
        this.headList = (Resources.Load(path, typeof(UIAtlas)) as UIAtlas);
        SourcePoint = Resources.Load("LogicPrefab/WayPoint/Point") as GameObject;
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
