/*
 * Editor-style tool for laying out numbered path points on the push map. Start finds the camera
 * and the parent objects by name, loads the marker prefab and reads the points from an XML file in
 * Resources, creating a labelled marker for each point under MapRecord. OnGUI shows fields for
 * route ID, point index and X and Y. A right-click fills X and Y from a raycast, and the Edit
 * button or the space key applies the fields through EditePoint. Save writes pathWayList back to
 * the XML file under Assets/Resources. Data and markers share the key route#point.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class pathWayRecord : MonoBehaviour
{
    /// <summary>
    /// 单件
    /// </summary>
    public static pathWayRecord Instance;

    /// <summary>
    /// Strings bound to the GUI fields and read by EditePoint; when editing they must parse as int,
    /// int, float and float, or Parse throws.
    /// </summary>
    public string SingId;
    public string indexStr;
    public string positionX;
    public string positionY;
    public Camera PahtWaycamera;

    public Transform Trans;
    public Transform ParentTrans;
    public GameObject InstanceGo;
    public GameObject Prefab;



    public Dictionary<int, singleMapRecord> MapRecordList = new Dictionary<int, singleMapRecord>();
    /// <summary>
    /// Marker objects keyed route#point, for example 3#5, kept in step with pathWayList.
    /// </summary>
    public Dictionary<string, GameObject> pointObjectList = new Dictionary<string, GameObject>();
    /// <summary>
    /// Points for each route ID in insertion order; this is the data SaveXml writes.
    /// </summary>
    public Dictionary<int, List<PathWay>> pathWayList = new Dictionary<int, List<PathWay>>();
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Objects are found by name; if one is missing, Start throws before LoadXml runs.
        PahtWaycamera = GameObject.Find("UICamera").camera;
        Trans = GameObject.Find("PushMapWndPanel").transform;
        ParentTrans = GameObject.Find("MapRecord").transform;
        InstanceGo = (GameObject)Resources.Load("LogicPrefab/WayPoint/pathWayPoint");
        LoadXml();
    }

    /// <summary>
    /// Applies the field values: an existing point with that index in the route is moved; otherwise
    /// a new point and marker are added, and the route is created if needed. An empty route ID does
    /// nothing.
    /// </summary>
    public void EditePoint()
    {
        if (SingId == string.Empty) return;
        int tempSingedID = int.Parse(SingId);
        int tempIndex = int.Parse(indexStr);
        float tempPositionX = float.Parse(positionX);
        float tempPositionY = float.Parse(positionY);
        if (pathWayList.ContainsKey(tempSingedID))
        {
            // Moving a point updates both the data and its marker; the marker is found by the key
            // built from the field text.
            foreach (PathWay pt in pathWayList[tempSingedID])
            {
                if (pt.M_id == tempIndex)
                {
                    pt.M_Position = new Vector2(tempPositionX, tempPositionY);
                    pointObjectList[(SingId + "#") + indexStr].transform.localPosition = new Vector3(tempPositionX, tempPositionY, 0);
                    AutoSortId(tempSingedID);
                    return;
                }
            }
            // No point with this index exists yet, so one is added unless a marker with the same
            // key already exists.
            if (!pointObjectList.ContainsKey((SingId + "#") + indexStr))
            {
                PathWay pathPoint = new PathWay();
                pathPoint.M_id = tempIndex;
                pathPoint.M_Position = new Vector2(tempPositionX, tempPositionY);
                pathWayList[tempSingedID].Add(pathPoint);
                GameObject pointObj = NGUITools.AddChild(ParentTrans.gameObject, InstanceGo);
                pointObj.name = (SingId + "#") + indexStr;
                pointObj.transform.localScale = Vector3.one;
                pointObj.transform.localPosition = new Vector3(pathPoint.M_Position.x, pathPoint.M_Position.y, 0);
                pointObj.GetComponentInChildren<UILabel>().text = (SingId + "#") + indexStr;
                pointObjectList.Add((SingId + "#") + indexStr, pointObj);
                AutoSortId(tempSingedID);
            }
        }
        else
        {
            PathWay pathPoint = new PathWay();
            pathPoint.M_id = tempIndex;
            pathPoint.M_Position = new Vector2(tempPositionX, tempPositionY);
            List<PathWay> pathPoints = new List<PathWay>();
            pathPoints.Add(pathPoint);
            pathWayList.Add(tempSingedID, pathPoints);
            GameObject pointObj = NGUITools.AddChild(ParentTrans.gameObject, InstanceGo);
            pointObj.name = (SingId + "#") + indexStr;
            pointObj.transform.localScale = Vector3.one;
            pointObj.transform.localPosition = new Vector3(pathPoint.M_Position.x, pathPoint.M_Position.y, 0);
            pointObj.GetComponentInChildren<UILabel>().text = (SingId + "#") + indexStr;
            pointObjectList.Add((SingId + "#") + indexStr, pointObj);
            AutoSortId(tempSingedID);
        }
    }

    /// <summary>
    /// Sets the index field to the route's point count plus one, so the next edit appends a point
    /// by default; for example, a route with 4 points gives 5.
    /// </summary>
    void AutoSortId(int tempID)
    {
        if (pathWayList.ContainsKey(tempID))
        {
            indexStr = (pathWayList[tempID].Count + 1).ToString();
            Debuger.Log(indexStr);
        }
    }

    //读取Xml文件// 
    public void LoadXml()
    {
        //read XML  
        XmlDocument xmlDoc = new XmlDocument();
        // Turns off external resource resolution while the file is parsed.
        xmlDoc.XmlResolver = null;
        TextAsset pathWayAsset = (TextAsset)Resources.Load("DB/PushMap/pathWay");
        // A missing asset or root element is logged and the method returns with no points loaded.
        if (pathWayAsset == null)
        {
            Debuger.LogError("<Load DBPetSkillData XML Failed>:filename = DB/SceneCamera/Custom_sample_camera");
            return;
        }
        xmlDoc.Load(new StringReader(pathWayAsset.text));
        XmlElement rootElement = (XmlElement)xmlDoc.SelectSingleNode("pathWay");
        if (rootElement == null)
        {
            Debuger.Log("Custom Camera Config File Not Found!!!");
            return;
        }
        // Each non-comment child of the root is a route with an ID attribute; each child of a
        // route is a point with ID, X and Y, defaulting to 1, 0.1 and 0.1.
        foreach (XmlNode topNode in rootElement.ChildNodes)
        {
            if (topNode.NodeType != XmlNodeType.Comment)
            {
                XmlElement singleNode = (XmlElement)topNode;
                string mID = CommonFunc.XmlGetValue<string>(singleNode, "ID", "A");
                List<PathWay> pathPoints = new List<PathWay>();
                foreach (XmlElement pointNode in singleNode)
                {
                    PathWay pathPoint = new PathWay();
                    pathPoint.M_id = CommonFunc.XmlGetValue<int>(pointNode, "ID", 1);
                    pathPoint.M_Position.x = CommonFunc.XmlGetValue<float>(pointNode, "X", 0.1f);
                    pathPoint.M_Position.y = CommonFunc.XmlGetValue<float>(pointNode, "Y", 0.1f);
                    GameObject pointObj = NGUITools.AddChild(ParentTrans.gameObject, InstanceGo);
                    pointObj.name = (mID + "#") + pathPoint.M_id.ToString();
                    pointObj.transform.localScale = Vector3.one;
                    pointObj.transform.localPosition = new Vector3(pathPoint.M_Position.x, pathPoint.M_Position.y, 0);
                    pointObj.GetComponentInChildren<UILabel>().text = (mID + "#") + pathPoint.M_id.ToString();
                    pathPoints.Add(pathPoint);
                    // Dictionary.Add throws on a repeated route#point key, and the pathWayList.Add
                    // below throws on a repeated route ID.
                    pointObjectList.Add((mID + "#") + pathPoint.M_id.ToString(), pointObj);
                }
                pathWayList.Add(int.Parse(mID), pathPoints);
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole file from pathWayList in the layout LoadXml reads: a pathWay root, one
    /// SinglePathWay per route and one point element per point. The relative path is resolved
    /// against the current directory.
    /// </summary>
    public void SaveXml()
    {
        XmlDocument doc = new XmlDocument();//创建XML（DOM型）文档对象   
        XmlElement rootElement = doc.CreateElement("pathWay");
        doc.AppendChild(rootElement);

        foreach (KeyValuePair<int, List<PathWay>> BB in pathWayList)
        {
            XmlElement root = doc.CreateElement("SinglePathWay");
            root.SetAttribute("ID", BB.Key.ToString());
            rootElement.AppendChild(root);
            foreach (PathWay pt in BB.Value)
            {
                XmlElement point = doc.CreateElement("point");
                point.SetAttribute("ID", pt.M_id.ToString());
                point.SetAttribute("X", pt.M_Position.x.ToString());
                point.SetAttribute("Y", pt.M_Position.y.ToString());
                root.AppendChild(point);
            }
        }
        doc.Save("Assets/Resources/DB/PushMap/pathWay.xml");
    }
    void Update()
    {
        // Space applies the fields just as the Edit button does.
        if (Input.GetKeyUp("space"))
        {
            EditePoint();
        }
    }

    /// <summary>
    /// Draws the editing fields on each GUI event and also handles mouse and key input here.
    /// </summary>
    void OnGUI()
    {
        GUI.Label(new Rect(5, 25, 30, 20), "ID:");
        GUI.Label(new Rect(73, 25, 30, 20), "Pi:");
        GUI.Label(new Rect(5, 55, 30, 20), "X:");
        GUI.Label(new Rect(70, 55, 30, 20), "Y:");
        SingId = GUI.TextField(new Rect(25, 25, 35, 20), SingId, 25);
        indexStr = GUI.TextField(new Rect(100, 25, 35, 20), indexStr, 25);
        positionX = GUI.TextField(new Rect(25, 55, 35, 20), positionX, 25);
        positionY = GUI.TextField(new Rect(90, 55, 35, 20), positionY, 25);
        if (GUI.Button(new Rect(5, 90, 45, 20), "Edite"))
        {
            EditePoint();
        }
        if (GUI.Button(new Rect(60, 90, 45, 20), "Save"))
        {
            SaveXml();
        }
        // Input.mousePosition y grows upward from the bottom, so x < 170 with y > 510 is near the
        // top-left corner, where the fields are drawn. Map dragging is turned off there, and a
        // left click anywhere else turns it back on.
        if (Input.mousePosition.x < 170 && Input.mousePosition.y > 510)
        {
            UIDraggablePanelPlug.SingleDrag = false;
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                UIDraggablePanelPlug.SingleDrag = true;
            }
            if (Input.GetMouseButtonDown(1))
            {
                // Right-click casts a ray from the UI camera up to 50 units and moves Prefab to
                // the hit point. The fields then take Prefab's local position shifted by 480 and
                // 320, for example (-100, 20) gives X 380 and Y 340, even when nothing was hit.
                Ray ray = PahtWaycamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray.origin, ray.direction, out hit, 50))
                {
                    Prefab.transform.position = hit.point;
                }
                positionX = (Prefab.transform.localPosition.x + 480).ToString();
                positionY = (Prefab.transform.localPosition.y + 320).ToString();
                Debuger.Log("X:  " + positionX + "Y:  " + positionY);
            }
        }
        // P and L switch this object between full scale and about half scale.
        if (Input.GetKeyDown(KeyCode.P))
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            gameObject.transform.localScale = new Vector3(0.5f, 0.51f, 1);
        }
    }
}
