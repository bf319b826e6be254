/*
 * Static pool of loaded objects keyed by bundle name. OutStreamObj returns null for unknown names.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 实例复用资源数据
/// </summary>
public class StreamResourceData
{
	public static Dictionary<string, Object>MyVersionStreamPool = new Dictionary<string, Object>();


	public static void GetBundleDataPool(string thisname,Object go)
	{
		if(!MyVersionStreamPool.ContainsKey(thisname))
		{
			VersionManager.showLogStr = VersionManager.showLogStr+"\nthisname====="+thisname;
			MyVersionStreamPool.Add(thisname,go);
		}
		// The first object per name is kept. The count is checked on every call, duplicates
		// included, and finishing fires only when it equals StreamPoolMaxCount.
		if(MyVersionStreamPool.Count==VersionManager.StreamPoolMaxCount)
		{
			VersionManager._RealFinishVerSion();
		}
	}

	public static Object OutStreamObj(string BundleName)
	{
		Object OutGo = null;
		MyVersionStreamPool.TryGetValue(BundleName,out OutGo);
		return OutGo;
	}


}
