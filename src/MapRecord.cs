/*
 * Runs a waypoint editor for a map. Start loads saved points from an XML resource and spawns a
 * labelled marker under the "MapRecord" object for each one. An on-screen form reads an ID and X/Y
 * to move an existing point or add a new one, and Save writes every point back to the XML asset.
 * The two dictionaries are keyed by the same ID and are always filled together. EditePoint's
 * update path depends on that pairing.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class MapRecord : MonoBehaviour{
	
	public static MapRecord Instance;

    /// <summary>
    /// Text-field contents from OnGUI; right-click also overwrites the two position strings.
    /// </summary>
    public string SingId;
    public string positionX;
    public string positionY;

	/// <summary>
	/// Point data and its marker object share the ID key; add or remove in both together.
	/// </summary>
	public Dictionary<int, singleMapRecord> MapRecordList = new Dictionary<int, singleMapRecord>();
	public Dictionary<int, GameObject> pointObjectList = new Dictionary<int, GameObject>();

	public Camera MapRecCamera;

	public Transform Trans;
	public Transform ParentTrans;

	/// <summary>
	/// Marker template loaded in Start and cloned by EditePoint and LoadXml.
	/// </summary>
	public GameObject InstanceGo = null;
	public GameObject Prefab = null;


	private UIPanel panelRage;
	void Awake(){
		Instance = this;
	}
	void Start(){
		MapRecCamera = GameObject.Find("UICamera").GetComponent<Camera>();

		Trans = GameObject.Find("PushMapWndPanel").transform;
		panelRage = Trans.GetComponent<UIPanel>();

		ParentTrans = GameObject.Find ("MapRecord").transform;
		// Must be loaded before LoadXml, which clones it for every point.
		InstanceGo = (GameObject)Resources.Load ("LogicPrefab/WayPoint/Point");

		LoadXml ();
		Prefab.name = "Q";
	}

	/// <summary>
	/// Only an empty ID is skipped; int.Parse and float.Parse throw on non-numeric or null text.
	/// For example, ID "7" with X "100" and Y "50" moves point 7 and its marker to (100, 50, 0) if
	/// it exists, and otherwise spawns a marker named and labelled "7".
	/// </summary>
	public void EditePoint(){
		if(SingId == string.Empty)
			return ;

		int id = int.Parse (SingId);
		float x =float.Parse ( positionX);
		float y = float.Parse(positionY);

		if(MapRecordList.ContainsKey(id))
		{
			MapRecordList[id].M_Postion = new Vector2(x,y);
			pointObjectList[id].transform.localPosition = new Vector3(x,y,0);
		}
		else
		{
			singleMapRecord mapRecord = new singleMapRecord();
			mapRecord.M_id = id;
			mapRecord.M_Postion = new Vector2(x,y);
			
			GameObject newPoint = NGUITools.AddChild(ParentTrans.gameObject,InstanceGo);
			newPoint.name = mapRecord.M_id.ToString();
			newPoint.transform.localScale = Vector3.one;
			newPoint.transform.localPosition = new Vector3(mapRecord.M_Postion.x, mapRecord.M_Postion.y,0);
			newPoint.GetComponentInChildren<UILabel>().text = mapRecord.M_id.ToString();
			
			MapRecordList.Add(mapRecord.M_id,mapRecord);
			pointObjectList.Add(mapRecord.M_id, newPoint);
		}

	}
	public void LoadXml()
	{
		XmlDocument xmlDoc = new XmlDocument ();
		TextAsset xmlFile = (TextAsset)Resources.Load ("DB/PushMap/WayPoint");
		if (xmlFile == null) {
			Debuger.LogError ("<Load DBPetSkillData XML Failed>:filename = DB/SceneCamera/Custom_xiaoqiang_camera");
			return;
		}
		xmlDoc.Load (new StringReader (xmlFile.text));
		XmlElement xmlRoot = (XmlElement)xmlDoc.SelectSingleNode ("WayPoints");
		if (xmlRoot == null) {
			Debuger.Log ("Custom Camera Config File Not Found!!!");
			return;
		}
		// Comment nodes are skipped because the XmlElement cast would throw on them. A repeated ID
		// makes Dictionary.Add throw, which stops loading the remaining points.
		foreach (XmlNode node in xmlRoot)
		{
			if (node.NodeType == XmlNodeType.Comment)
				continue;
			
			XmlElement element = (XmlElement)node;		
			singleMapRecord mapRecord = new singleMapRecord();
			mapRecord.M_id = CommonFunc.XmlGetValue<int>(element, "ID", 1);
			mapRecord.M_Postion.x =	CommonFunc.XmlGetValue<float>(element, "X", 0.1f);
			mapRecord.M_Postion.y = CommonFunc.XmlGetValue<float>(element, "Y", 0.1f);
			
			GameObject go = NGUITools.AddChild(ParentTrans.gameObject,InstanceGo);
			go.name = mapRecord.M_id.ToString();
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(mapRecord.M_Postion.x, mapRecord.M_Postion.y,0);
			go.GetComponentInChildren<UILabel>().text = mapRecord.M_id.ToString();
			
			MapRecordList.Add(mapRecord.M_id,mapRecord);
			pointObjectList.Add(mapRecord.M_id, go);
		}	   
    }
    /// <summary>
    /// Writes one point element per record, in dictionary order, to the file that LoadXml reads as
    /// a resource. The path is relative to the working directory. Numbers use ToString with the
    /// current culture.
    /// </summary>
    public void SaveXml(){
        XmlDocument document = new XmlDocument();
        XmlElement file = document.CreateElement("WayPoints");
        document.AppendChild(file);

        foreach(KeyValuePair<int,singleMapRecord> item in MapRecordList)
        {
            XmlElement record = document.CreateElement("point");
            file.AppendChild(record);
            record.SetAttribute("ID", item.Value.M_id.ToString());
            record.SetAttribute("X",item.Value.M_Postion.x.ToString());
            record.SetAttribute("Y",item.Value.M_Postion.y.ToString());
        }
        document.Save("Assets/Resources/DB/PushMap/WayPoint.xml");
	}
	void OnGUI(){

        // The whole form is hidden while a pathWayRecord instance exists.
        if (pathWayRecord.Instance)
        {
            return ;
        }

        GUI.Label(new Rect(5, 25, 30, 20), "ID:");
		GUI.Label(new Rect(5, 55, 30, 20), "X:");
		GUI.Label(new Rect(70, 55, 30, 20), "Y:");

		SingId = GUI.TextField(new Rect(25, 25, 35, 20), SingId, 25);
		positionX = GUI.TextField(new Rect(25, 55, 35, 20), positionX, 25);
		positionY = GUI.TextField(new Rect(90, 55, 35, 20), positionY, 25);


		if(GUI.Button(new Rect(5, 90, 45, 20),"Edite"))
		{
			EditePoint();
		}
		if(GUI.Button(new Rect(60, 90, 45, 20),"Save"))
		{
            SaveXml();
		}
		// Input.mousePosition counts from the bottom-left, so this region is the high left strip.
		// Drag is disabled there; elsewhere a left click enables it.
		if (Input.mousePosition.x < 135 && Input.mousePosition.y > 510 ){

			UIDraggablePanelPlug.SingleDrag = false;
		}
		else{

			if(Input.GetMouseButtonDown(0))
			{
				UIDraggablePanelPlug.SingleDrag = true;
			}
			
			if(Input.GetMouseButtonDown(1))
			{
				Ray ray =  MapRecCamera.ScreenPointToRay( Input.mousePosition );	
				RaycastHit hitInfo ;
				// On a miss within 50 units, Prefab keeps its old place, but the X/Y fields below
				// are still refreshed from it.
				if ( Physics.Raycast( ray.origin, ray.direction, out hitInfo , 50f))
				{
					Prefab.transform.position = hitInfo.point ;
				}
                // Offsets the local position by 480 and 320, so a local x of -380 yields "100".
                positionX = (Prefab.transform.localPosition.x + 480f).ToString();
                positionY = (Prefab.transform.localPosition.y + 320f).ToString();

				Debuger.Log("X:  " + positionX + "Y:  " + positionY );
			}
		}
		if (Input.GetKeyDown (KeyCode.P))
		{
			// The scale is set, not multiplied, so repeated presses of P or L do not compound.
			gameObject.transform.localScale = new Vector3(1.3f, 1.3f, 1f) ;
		}
		
		if (Input.GetKeyDown (KeyCode.L))
		{
			gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f) ;		
		}	
	}



}
