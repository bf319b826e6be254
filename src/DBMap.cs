/*
 * Loads map layout data from XML text assets fetched through the game's resource manager, and
 * keeps it in dictionaries keyed by integer IDs next to a few prefab references. Most loaders
 * select a fixed root element, turn every non-comment child into a small record and add it under
 * its ID, so a repeated ID makes Dictionary.Add throw. The static MapHight, allMapCount and
 * allMapTop are shared by all DBMap instances. LoadData and LoadWayPoint clear their collections
 * first, while LoadStarCountPoints, LoadPathWay and LoadStoryText add to what is already there.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml;

/// <summary>
/// LoadData fills only x and y of both vectors; z stays 0 from Vector3.zero.
/// </summary>
public class MapData
{
	public int m_ID;
	public Vector3 m_Vector = Vector3.zero;
	public Vector3 m_Scale = Vector3.zero;
}

public class singleMapRecord
{
	public int M_id;
	public Vector2 M_Postion;
}

public class StarCountRecord
{
	public int mID;
	public Vector2 mPosition;
}

public class ExploreMapRecord
{
	public int mID;
	public Vector2 mPosition;
}

public class PathWay
{
	public int M_id;
	public Vector2 M_Position;
}

public class DBMap
{
	/// <summary>
	/// Static, so the heights parsed by LoadData on any instance are what every instance sees;
	/// LoadData clears the list before refilling it.
	/// </summary>
	public static List<float> MapHight = new List<float>();
	public static int allMapCount = 0;
	/// <summary>
	/// LoadWayPoint overwrites this on each record, so it ends as the last ID in document order.
	/// For example, IDs 1, 2, 7 give 7, but IDs 7, 2 give 2.
	/// </summary>
	public static int allMapTop = 0;

	public Dictionary<int, MapData> mapDataList = new Dictionary<int, MapData>();
	public Dictionary<int, singleMapRecord> MapRecordList = new Dictionary<int, singleMapRecord>();
	public Dictionary<int, StarCountRecord> StarCountRecord = new Dictionary<int, StarCountRecord>();
	public Dictionary<string, GameObject> EffectObjList = new Dictionary<string, GameObject>();
	public Dictionary<int, string> JuanZhouText = new Dictionary<int, string>();
	public Dictionary<int, List<string>> JuanZhouBottonText = new Dictionary<int, List<string>>();
	public List<int> MapArea = new List<int>();
	public Dictionary<int, List<PathWay>> pathWayList = new Dictionary<int, List<PathWay>>();   //路线  int area  int单个路线点

	//卡牌头像预设
	public GameObject ItemAltas;

	public  GameObject SourcePoint;
	public GameObject SourceMap;
	public GameObject blackMapPoint;
	public Shader ColorSharder;
	public GameObject IconList;
	public GameObject pathPrefab;
	public GameObject starCountPrefab;

	/// <summary>
	/// Returns a new one-entry dictionary keyed by idex on each call; for idex 3 it requests
	/// "DB/Map_Res/3". A non-null resource that is not a Texture makes the cast throw
	/// InvalidCastException.
	/// </summary>
	public Dictionary<int, Texture> GetMapText(int idex)
	{
		Dictionary<int, Texture> MapThumbnail = new Dictionary<int, Texture>();

		Texture texture = (Texture)GameApp.GetResourceManager().GetResource("DB/Map_Res/" + idex);
		MapThumbnail.Add(idex, texture);

		return MapThumbnail;
	}
	public Texture GetMiniMapText(int idex)
	{
		return (Texture)GameApp.GetResourceManager().GetResource("DB/MapMini/" + idex);
	}
	// 加载数据

	public void LoadData(string fileName)
	{
		mapDataList.Clear();
		MapArea.Clear();
		MapHight.Clear();

		XmlDocument doc = new XmlDocument();
		TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(fileName);
		if (textAsset == null)
		{
			Debug.LogError("<Load DBPetSkillData XML Failed>:filename = " + fileName);
			return;
		}
		doc.Load(new StringReader(textAsset.text));
		XmlElement root = doc.SelectSingleNode("maps") as XmlElement;
		if (root == null)
		{
			Debug.Log("Custom Camera Config File Not Found!!!");
			return;
		}
		// areaSplit holds space-separated integers, so "1 5 9" gives MapArea [1, 5, 9]. Two spaces
		// in a row, or an empty value, leave an empty token, which int.Parse rejects with a
		// FormatException.
		string[] content = CommonFunc.XmlGetValue<string>(root, "areaSplit", string.Empty).Split(' ');
		for (int i = 0; i < content.Length; ++i)
		{
			MapArea.Add(int.Parse(content[i]));
		}
		content = CommonFunc.XmlGetValue<string>(root, "size_y", string.Empty).Split(' ');
		for (int i = 0; i < content.Length; ++i)
		{
			MapHight.Add(float.Parse(content[i]));
		}

		allMapCount = CommonFunc.XmlGetValue<int>(root, "allMapCount", 1);
		// Each non-comment child must be an element, because the cast below fails on text nodes.
		// Its ID must also be unique, or Dictionary.Add throws ArgumentException.
		foreach (XmlNode node in root)
		{
			if (node.NodeType != XmlNodeType.Comment)
			{
				XmlElement element = (XmlElement) node;
				MapData data = new MapData();
				data.m_ID = CommonFunc.XmlGetValue<int>(element, "ID", 1);
				data.m_Vector.x = CommonFunc.XmlGetValue<float>(element, "Position_x", 0.1f);
				data.m_Vector.y = CommonFunc.XmlGetValue<float>(element, "Position_y", 0.1f);
				data.m_Scale.x = CommonFunc.XmlGetValue<float>(element, "Scale_x", 0.1f);
				data.m_Scale.y = CommonFunc.XmlGetValue<float>(element, "Scale_y", 0.1f);
				mapDataList.Add(data.m_ID, data);
			}
		}

		// Reached only after parsing succeeds, so either early return above leaves SourceMap as it
		// was.
		SourceMap = GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/SingleMapPrefab") as GameObject;
	}

	public void LoadWayPoint(string path)
	{
		MapRecordList.Clear();
		XmlDocument doc = new XmlDocument();
		TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(path);
		if (textAsset == null)
		{
			Debug.LogError("<Load DBPetSkillData XML Failed>:filename = DB/SceneCamera/Custom_xiaoqiang_camera");
			return;
		}
		doc.Load(new StringReader(textAsset.text));
		XmlElement root = doc.SelectSingleNode("WayPoints") as XmlElement;
		if (root == null)
		{
			Debug.Log("Custom Camera Config File Not Found!!!");
			return;
		}
		foreach (XmlNode node in root)
		{
			if (node.NodeType != XmlNodeType.Comment)
			{
				XmlElement element = (XmlElement)node;
				singleMapRecord record = new singleMapRecord();
				record.M_id = CommonFunc.XmlGetValue<int>(element, "ID", 1);
				record.M_Postion.x = CommonFunc.XmlGetValue<float>(element, "X", 0.1f);
				record.M_Postion.y = CommonFunc.XmlGetValue<float>(element, "Y", 0.1f);
				MapRecordList.Add(record.M_id, record);
				allMapTop = record.M_id;
			}
		}
	}

	/// <summary>
	/// StarCountRecord is not cleared first, so loading the same file twice throws
	/// ArgumentException at the first repeated ID.
	/// </summary>
	public void LoadStarCountPoints(string path)
	{
		XmlDocument doc = new XmlDocument();
		TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(path);
		if (textAsset == null)
		{
			Debug.LogError("<Load DBPetSkillData XML Failed>:filename = DB/SceneCamera/Custom_xiaoqiang_camera");
			return;
		}
		doc.Load(new StringReader(textAsset.text));
		XmlElement root = doc.SelectSingleNode("StarCount") as XmlElement;
		// Returns silently when the root is missing, whereas the other loaders log.
		if (root == null)
		{
			return;
		}
		foreach (XmlNode node in root)
		{
			if (node.NodeType != XmlNodeType.Comment)
			{
				XmlElement element = (XmlElement)node;
                StarCountRecord record = new StarCountRecord();
				record.mID = CommonFunc.XmlGetValue<int>(element, "ID", 1);
				record.mPosition.x = CommonFunc.XmlGetValue<float>(element, "X", 0.1f);
				record.mPosition.y = CommonFunc.XmlGetValue<float>(element, "Y", 0.1f);
				this.StarCountRecord.Add(record.mID, record);
			}
		}
	}

	public void LoadExplorePoints(string path)
	{
		XmlDocument doc = new XmlDocument();
		TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(path);
		if (textAsset == null)
		{
			Debug.LogError("<Load DBPetSkillData XML Failed>:filename = DB/SceneCamera/Custom_xiaoqiang_camera");
			return;
		}
		doc.Load(new StringReader(textAsset.text));
		XmlElement root = doc.SelectSingleNode("ExplorePoints") as XmlElement;
		if (root == null)
		{
			Debug.Log("Custom Camera Config File Not Found!!!");
			return;
		}
	}

	public void LoadPathWay(string path)
	{
		XmlDocument doc = new XmlDocument();
		TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(path);
		if (textAsset == null)
		{
			Debug.LogError("<Load DBPetSkillData XML Failed>:filename = DB/SceneCamera/Custom_xiaoqiang_camera");
			return;
		}
		doc.Load(new StringReader(textAsset.text));
		XmlElement root = doc.SelectSingleNode("pathWay") as XmlElement;
		if (root == null)
		{
			Debug.Log("Custom Camera Config File Not Found!!!");
			return;
		}
		foreach (XmlNode node in root.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Comment)
			{
				XmlElement element = (XmlElement)node;

				string titleIndex = CommonFunc.XmlGetValue<string>(element, "ID", "A");

				// Each group's ID text must be an integer for int.Parse. A group whose ID reads 2
				// and which has three child elements gives pathWayList[2] with three points in
				// document order.
				List<PathWay> pathWayLis = new List<PathWay>();
				foreach (XmlElement subElement in element)
				{
					PathWay pathWay = new PathWay();
					pathWay.M_id = CommonFunc.XmlGetValue<int>(subElement, "ID", 1);
					pathWay.M_Position.x = CommonFunc.XmlGetValue<float>(subElement, "X", 0.1f);
					pathWay.M_Position.y = CommonFunc.XmlGetValue<float>(subElement, "Y", 0.1f);
					pathWayLis.Add(pathWay);
				}
				pathWayList.Add(int.Parse(titleIndex), pathWayLis);
			}
		}
	}

	public void LoadStoryText(string Path)
	{
		XmlDocument doc = new XmlDocument();
		TextAsset textAsset = (TextAsset)GameApp.GetResourceManager().GetResource(Path);
		if (textAsset == null)
		{
			Debug.LogError("<Load DBPetSkillData XML Failed>:filename = DB/SceneCamera/Custom_xiaoqiang_camera");
			return;
		}
		doc.Load(new StringReader(textAsset.text));
		XmlElement root = doc.SelectSingleNode("LevelStory") as XmlElement;
		if (root == null)
		{
			Debug.Log("Custom Camera Config File Not Found!!!");
			return;
		}
		foreach (XmlNode node in root.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Comment)
			{
				XmlElement element = (XmlElement)node;
				// GetAttribute returns an empty string for a missing attribute, which int.Parse
				// rejects, so each story element needs a numeric id.
				int juanZhouID = int.Parse(element.GetAttribute("id"));
				string content = element.GetAttribute("text");
				JuanZhouText.Add(juanZhouID, content);

				//文本处理
				List<string> subContent = new List<string>();
				// Matches only direct talk children, so a story element with none still gets an
				// empty list. After a successful load, JuanZhouText and JuanZhouBottonText hold
				// the same keys.
				XmlNodeList nodeList = element.SelectNodes("talk");
				foreach (XmlElement subElement in nodeList)
				{
					subContent.Add(subElement.GetAttribute("text"));
				}
				JuanZhouBottonText.Add(juanZhouID, subContent);
			}
		}
	}

	/// <summary>
	/// The as casts leave a field null when the resource is not a GameObject. EffectObjList is
	/// never cleared, so a second call throws ArgumentException on the Effect0 key.
	/// </summary>
	public void headTextureLoad(string path)
	{
		blackMapPoint = GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/blackPoint") as GameObject;
		IconList = GameApp.GetResourceManager().GetResource("LogicPrefab/UI/Icon/IconAtlas") as GameObject;
		SourcePoint = GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/MapPointPrefab") as GameObject;
		pathPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/PathPrefab") as GameObject;
		starCountPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/StarCountPrefab") as GameObject;
		EffectObjList.Add("Effect0", (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/Effect0"));
		EffectObjList.Add("Effect1", (GameObject)GameApp.GetResourceManager().GetResource("LogicPrefab/WayPoint/Effect/Effect1"));
	}
};
