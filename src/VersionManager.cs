using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class VersionManager : MonoBehaviour
{
    public static int StreamPoolMaxCount = 0;
    public static int VersionDataNumber = 0;
    public static string strBundleVersion = string.Empty;
    public static string showLogStr = string.Empty;


    #region 全局变量
    public static void GetVersionName()
    {
       
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.haymaker.bridano.SystemInfo");
        if (jc !=null)
        {
            jc.CallStatic("InitVersionInfo");
            strBundleVersion = jc.GetStatic<string>("VersionName");
        }


#elif UNITY_IPHONE
        strBundleVersion = "2.1.0";
#endif
    }

    /// <summary>
    /// 资源文件的md5
    /// 只更新资源的md5值,只要资源的md5值发生了变化都要全部去更新资源
    /// 
    /// </summary>
    private string VersionMD5FileName = "VersionMD5.assetbundle";
    private string VersionMD5FileName_Temp = "VersionMD5.xml";
    /// <summary>
    /// 服务器的MD5
    /// </summary>
    Dictionary<string, VersionManagerData> _DicVersionMD5_Server = new Dictionary<string, VersionManagerData>();
    Dictionary<string, VersionManagerData> _DicVersionMD5_Local = new Dictionary<string, VersionManagerData>();
    Dictionary<string, VersionManagerData> _DicVersionMD5_Temp = new Dictionary<string, VersionManagerData>();
    List<WillDisposeVersionData> _DicVersionMD5_AllLoading = new List<WillDisposeVersionData>();
    bool _isServerDataDownLoad = false;
    bool _isLoacalDataDownLoad = false;
    /// <summary>
    /// 中转 MD5 
    /// </summary>
    private bool _isTempDataDownLoad = true;
    private string strUpdateUrl = string.Empty;
    private int _allVersionFileTotalCount = 0;
    private long _allVersionFileTotalSize = 0;
    private long _complateFileSize = 0;
    #endregion

    #region Unity's interface

    void Update()
    {
        if (GameApp.Instance().ResourceNet)
        {
            DynamicResLoad.Instance.Update();
        }
            
    }

    #endregion

    void _OnVersionUpdateComplate()
    {
        Debuger.Log("_OnVersionUpdateComplate**************************_OnVersionUpdateComplate_" + _DicVersionMD5_Server.Count);
        if (_DicVersionMD5_Server.Count > 0)
        {
            foreach (var keyValue in _DicVersionMD5_Server)
            {
                string path = keyValue.Key.Replace("_", "/");
                path = path.Replace(".assetbundle", string.Empty);

                GameApp.GetResourceManager().Load(path, LoadManager.ResType.TOTAL, _FinishVersionDataPool);
            }
        }
        else
        {
            GameApp.Instance().IsVersionUpdateComplated = true;
            GameApp.Instance().DBInit();
        }
    }

    public static void _FinishVersionDataPool(UnityEngine.Object dataObj)
    {
    }

    public static void _RealFinishVerSion()
    {
        Debuger.Log("dataOb=====_realFinishVerSion" + StreamPoolMaxCount);
        GameApp.Instance().IsVersionUpdateComplated = true;
        GameApp.Instance().DBInit();
    }

    #region Public mthod

    public void Init()
    {
        _isServerDataDownLoad = false;
        _isLoacalDataDownLoad = false;
        _isTempDataDownLoad = true;
        _DicVersionMD5_Temp.Clear();

        DBLoading.Instance().LoadData();

        GetVersionName();

        if (GameApp.Instance().CheckVersion)
        {
            StartCoroutine(_CheckPackageVersion());
        }
        else
        {
            if(GameApp.Instance().ResourceNet)
            {
                Caching.CleanCache();
                if(LoadManager.IsResExist(VersionMD5FileName_Temp))
                {
                   File.Delete(LoadManager.GetDynamicAssetsPath(VersionMD5FileName_Temp));
                }
                StartCoroutine(_DownloadServerVersionData());
            }
            else
            {
                _OnVersionUpdateComplate();
            }
        }
        
    }
    #endregion

    #region Private Method

    /// <summary>
    /// 从WWW下载服务器上的MD5文件
    /// </summary>
    /// <returns></returns>
    IEnumerator _DownloadServerVersionData()
    {
        Debuger.Log("Start DownloadServerVersionData");
        WWW www = null;//新建WWW对象
        try
        {
            string dataPath = GlobalSetting.ConverToFtpPath(VersionMD5FileName);
            dataPath = dataPath + "?" + DateTime.Now.ToString("yyyyMMddhhmmss");
            www = new WWW(dataPath);
            Debuger.Log("_DownloadServerVersionData dataPath:" + dataPath);
        }
        catch (Exception ex)
        {
            Debuger.LogWarning("<Load Server_VersionMD5 error> WWW.req exception. Error.Message = " + ex.Message);
        }
        float timer = 0;
        while(!www.isDone)
        {
            timer += Time.deltaTime;
            if(timer > 3.0f)
            {
                PopVersionUpdateOk.Instance().Show(10, (int)eUSE_TYPE.UST_OK_CANCEL, (int)TipeMsg.UpdateResourceFailt);
                PopVersionUpdateOk.Instance().onOkClicked = GoOnUpdateVersion;
                PopVersionUpdateOk.Instance().onCancelClicked = _OnVersionUpdateCancel;
                yield break;
            }
            yield return 0;

        }
        if (www.error == null)
        {
            Debuger.Log("<Load Server_VersionMD5 Succeed!>");
            _ReadVersionData(www, true);

            www.assetBundle.Unload(true);
            
            www = null;
            if (LoadManager.IsResExist(VersionMD5FileName))
            {
                StartCoroutine(_DownLoadLocalVersionData());
            }
            else
            {
                _DownLoadLocalVersionData_Resource();
            }
            if(LoadManager.IsResExist(VersionMD5FileName_Temp))
            {
                _isTempDataDownLoad = false;
                _DownLoadTempVersionData();
            }
               
        }
        else
        {
            Debuger.LogWarning("<Load Server_VersionMD5 failed>; error.info = " + www.error);
            yield return new WaitForSeconds(1.0f);
            PopVersionUpdateOk.Instance().Show(10, (int)eUSE_TYPE.UST_OK_CANCEL, (int)TipeMsg.UpdateResourceFailt);
            PopVersionUpdateOk.Instance().onOkClicked = GoOnUpdateVersion;
            PopVersionUpdateOk.Instance().onCancelClicked = _OnVersionUpdateCancel;
        }
    }

    void GoOnUpdateVersion()
    {
        StartCoroutine(_DownloadServerVersionData());
    }


    void _ReadVersionData(WWW www, bool isServer)
    {
        if (null == www)
        {
            return;
        }

        UnityEngine.Object rst = www.assetBundle.mainAsset;
        if (null != rst)
        {
            TextAsset asset = rst as TextAsset;
            XmlDocument xmlDocPath = new XmlDocument();
            xmlDocPath.Load(new StringReader(asset.text));
            XmlElement xmlPath = xmlDocPath.DocumentElement;
            StreamPoolMaxCount = 0;
            {
                if (xmlPath.HasAttribute("VersionNum") && isServer)
                {
                    VersionDataNumber = int.Parse(xmlPath.GetAttribute("VersionNum"));
                    Debuger.Log("VersionNum# " + VersionDataNumber);
                }

                foreach (XmlNode fileNode in xmlPath.ChildNodes)
                {
                    if (fileNode is XmlElement)
                    {
                        if (!_IsInDynamicAssetsFolder((fileNode as XmlElement).GetAttribute("FileName")))
                        {
                            Debuger.LogWarning("VersionData FileName out of assets folder# " + (fileNode as XmlElement).GetAttribute("FileName"));
                            continue;
                        }
                        StreamPoolMaxCount ++;
                        VersionManagerData data = new VersionManagerData();
                        data.FileName = (fileNode as XmlElement).GetAttribute("FileName");
                        if((fileNode as XmlElement).HasAttribute("Byte"))
                            data.Byte = XmlConvert.ToInt64((fileNode as XmlElement).GetAttribute("Byte"));
                        data.MD5 = (fileNode as XmlElement).GetAttribute("MD5");


                        if (isServer)
                        {
                            if (!_DicVersionMD5_Server.ContainsKey(data.FileName))
                            {
                                _DicVersionMD5_Server.Add(data.FileName, data);
                                Debuger.Log("isServer+VersionData.FileName# " + data.FileName);
                            }
                                
                        }
                        else
                        {
                            if (!_DicVersionMD5_Local.ContainsKey(data.FileName))
                                _DicVersionMD5_Local.Add(data.FileName, data);
                        }
                    }
                }

            }
        }
        if(isServer)//说明server上MD5文件已经下载完成
        {
            _isServerDataDownLoad = true;
        }else
        {
            _isLoacalDataDownLoad = true;
        }
        _DifferenceAnalysis();
    }

    /// <summary>
    /// 从本地下载服务器上的MD5文件
    /// </summary>
    /// <returns></returns>
    IEnumerator _DownLoadLocalVersionData()
    {
        WWW www = null;//新建WWW对象
        try
        {
            string dataPath =LoadManager.GetAssetsWWWLoadPath(VersionMD5FileName);

            www = WWW.LoadFromCacheOrDownload(dataPath, 1);
        }
        catch (Exception ex)
        {
            Debuger.LogWarning("<Load Local_VersionMD5 error> WWW.req exception. Error.Message = " + ex.Message);
        }
        yield return www;
        if (null == www.error)
        {
            Debuger.Log("isLocal+_DownLoadLocalVersionData success");
            _ReadVersionData(www, false);
            www.assetBundle.Unload(true);
            www = null;
        }
        else
        {
            Debuger.LogWarning("<Load Local_VersionMD5 error> WWW.req exception. Error.Message = " + www.error);
        }
    }

    void _DownLoadLocalVersionData_Resource()
    {
        string path = "DB/MD5/VersionMD5";
        TextAsset asset = (TextAsset)Resources.Load(path, typeof(UnityEngine.Object));
        if ((UnityEngine.Object)asset == (UnityEngine.Object)null)
        {
            Debuger.LogWarning("Load <<<" + path + ">>> Failed!");
            return;
        }


        XmlDocument xmlDocPath = new XmlDocument();
        xmlDocPath.Load(new StringReader(asset.text));
        XmlElement xmlPath = xmlDocPath.DocumentElement;


        foreach (XmlNode fileNode in xmlPath.ChildNodes)
        {
            if (fileNode is XmlElement)
            {
                VersionManagerData data = new VersionManagerData();
                data.FileName = (fileNode as XmlElement).GetAttribute("FileName");
                if ((fileNode as XmlElement).HasAttribute("Byte"))
                    data.Byte = XmlConvert.ToInt64((fileNode as XmlElement).GetAttribute("Byte"));
                data.MD5 = (fileNode as XmlElement).GetAttribute("MD5");
                if (!_DicVersionMD5_Local.ContainsKey(data.FileName))
                    _DicVersionMD5_Local.Add(data.FileName, data);
            }
        }

        _isLoacalDataDownLoad = true;
        _DifferenceAnalysis();
    }

    void _DownLoadTempVersionData()
    {
        Debuger.Log("_DownLoadTempVersionData#" + LoadManager.GetDynamicAssetsPath(VersionMD5FileName_Temp));
        XmlDocument xmlDocPath = new XmlDocument();
        xmlDocPath.Load(LoadManager.GetDynamicAssetsPath(VersionMD5FileName_Temp));
        XmlElement xmlPath = xmlDocPath.DocumentElement;


        foreach (XmlNode fileNode in xmlPath.ChildNodes)
        {
            if (fileNode is XmlElement)
            {
                VersionManagerData data = new VersionManagerData();
                data.FileName = (fileNode as XmlElement).GetAttribute("FileName");
                if ((fileNode as XmlElement).HasAttribute("Byte"))
                    data.Byte = XmlConvert.ToInt64((fileNode as XmlElement).GetAttribute("Byte"));
                data.MD5 = (fileNode as XmlElement).GetAttribute("MD5");
                if (!_DicVersionMD5_Temp.ContainsKey(data.FileName))
                    _DicVersionMD5_Temp.Add(data.FileName, data);
            }
        }
        _isTempDataDownLoad = true;
        _DifferenceAnalysis();
    }

    void _DifferenceAnalysis()
    {
        showLogStr += "\n_isLoacalDataDownLoad " + _isLoacalDataDownLoad + 
            "_isServerDataDownLoad " + _isServerDataDownLoad +
            "_isTempDataDownLoad " + _isTempDataDownLoad;

        if (_isLoacalDataDownLoad && _isServerDataDownLoad && _isTempDataDownLoad)
        {
            foreach (var keyValue in _DicVersionMD5_Local)
            {
                if (_DicVersionMD5_Server.ContainsKey(keyValue.Key))
                {
                    WillDisposeVersionData wdvd = new WillDisposeVersionData();
                    wdvd.VersionData = keyValue.Value;

                    if (_DicVersionMD5_Server[keyValue.Key].MD5 != keyValue.Value.MD5)
                    {
                        wdvd.State = WillDisposeVersionData.DisposeState.UPDATE;
                        _DicVersionMD5_AllLoading.Add(wdvd);

                        _allVersionFileTotalCount++;
                        _allVersionFileTotalSize += wdvd.VersionData.Byte;

                    }
                    else
                    {
                        wdvd.State = WillDisposeVersionData.DisposeState.TOTAL;
                    }
                }
                else
                {
                    WillDisposeVersionData wdvd = new WillDisposeVersionData();
                    wdvd.State = WillDisposeVersionData.DisposeState.DELLECT;
                    wdvd.VersionData = keyValue.Value;
                    _DicVersionMD5_AllLoading.Add(wdvd);

                    _allVersionFileTotalCount++;
                    _allVersionFileTotalSize += wdvd.VersionData.Byte;
                }
            }
            foreach (var keyValue in _DicVersionMD5_Server)
            {
                if (!_DicVersionMD5_Local.ContainsKey(keyValue.Key))
                {
                    WillDisposeVersionData wdvd = new WillDisposeVersionData();
                    wdvd.State = WillDisposeVersionData.DisposeState.NEWADD;
                    wdvd.VersionData = keyValue.Value;

                    _DicVersionMD5_AllLoading.Add(wdvd);

                    _allVersionFileTotalCount++;
                    _allVersionFileTotalSize += wdvd.VersionData.Byte;
                }
            }

            if(File.Exists(LoadManager.GetDynamicAssetsPath(VersionMD5FileName_Temp)))
            {
                _ContinueLoadAfterLast();
            }
            if (_DicVersionMD5_AllLoading.Count <= 0)
            {
                _OnVersionUpdateComplate();
                return;
            }

            showLogStr += "\nDBLoading.Instance().LoadData()";
            PopVersionUpdateOk.Instance().Show(1, (int)eUSE_TYPE.UST_OK_CANCEL, 0);
            
            if (_IsShowFileCount())
            {
                PopVersionUpdateOk.Instance().SetContent(_allVersionFileTotalCount, (int)DataStrInfoType.UpdateFilesCount);
            }
            else
            {
                int type = 0;
                long count = _GetVersionFileTotalSize(_allVersionFileTotalSize, out type);
                PopVersionUpdateOk.Instance().SetContent((int)count, type);
            } 

            PopVersionUpdateOk.Instance().onOkClicked = _OnVersionUpdateOK;
            PopVersionUpdateOk.Instance().onCancelClicked = _OnVersionUpdateCancel;
        }
    }

    long _GetVersionFileTotalSize(long count, out int type)
    {
        long totalsize = count;
        type = (int)DataStrInfoType.UpdateFileSizeB;
        if (totalsize > 1024)
        {
            totalsize /= 1024;
            type = (int)DataStrInfoType.UpdateFileSizeK;
        }
        if (totalsize > 1024)
        {
            totalsize /= 1024;
            type = (int)DataStrInfoType.UpdataFileSizeM;
        }
        return totalsize;
    }

    void _OnVersionUpdateCancel()
    {
        Application.Quit();
    }

    void _OnVersionUpdateOK()
    {
        Debuger.Log("_OnVersionUpdateOK# DicVersionMD5_AllLoading.Count" + _DicVersionMD5_AllLoading.Count);

        _DifferenceHandle(_DicVersionMD5_AllLoading);
        GameApp.GetScenesManager().GetLoadingScene().ShowLoadingBar(true, "0%");
        if (_IsAllLoadTaskComplate())
        {
            DynamicResLoad.Instance.OnLoadComplateCallback = _OnVersiongMD5LoadComplateCallback;
            DynamicResLoad.Instance.Load(GlobalSetting.ConverToFtpPath(VersionMD5FileName), VersionMD5FileName);
        }
    }

    void _ContinueLoadAfterLast()
    {
        List<WillDisposeVersionData> _DicVersionMD5_RemoveList = new List<WillDisposeVersionData>();
        for(int i = 0; i < _DicVersionMD5_AllLoading.Count; ++i)
        {
            if(_DicVersionMD5_Temp.ContainsKey(_DicVersionMD5_AllLoading[i].VersionData.FileName))
            {
                _DicVersionMD5_RemoveList.Add(_DicVersionMD5_AllLoading[i]);
                continue;
            }
        }
        for(int i = 0; i < _DicVersionMD5_RemoveList.Count; ++i)
        {
            _DicVersionMD5_AllLoading.Remove(_DicVersionMD5_RemoveList[i]);
        }

        if(LoadManager.IsResExist(VersionMD5FileName_Temp))
        {
            File.Delete(LoadManager.GetDynamicAssetsPath(VersionMD5FileName_Temp));
        }

    }

    VersionManagerData _GetVersionManagerDataInLoadingList(string name)
    {
        for(int i = 0; i < _DicVersionMD5_AllLoading.Count; ++i)
        {
            if (_DicVersionMD5_AllLoading[i].VersionData.FileName == name)
                return _DicVersionMD5_AllLoading[i].VersionData;
        }
        return new VersionManagerData();
    }

    void _DifferenceHandle(List<WillDisposeVersionData> dataList)
    {
        foreach (var data in dataList)
        {
            switch (data.State)
            {
                case WillDisposeVersionData.DisposeState.DELLECT:
                    if (File.Exists(LoadManager.GetDynamicAssetsPath(data.VersionData.FileName)) && _IsInDynamicAssetsFolder(data.VersionData.FileName))
                    {
                        Debuger.Log(" ____________DELLECT_data____________" + data.VersionData.FileName);
                        File.Delete(LoadManager.GetDynamicAssetsPath(data.VersionData.FileName));
                    }
                    if (!_DicVersionMD5_Temp.ContainsKey(data.VersionData.FileName))
                        _DicVersionMD5_Temp.Add(data.VersionData.FileName, data.VersionData);
                    break;
                case WillDisposeVersionData.DisposeState.UPDATE:
                    _ReadyToLoadRes(data.VersionData.FileName);
                    break;
                case WillDisposeVersionData.DisposeState.NEWADD:
                    _ReadyToLoadRes(data.VersionData.FileName);
                    break;
                default:
                    break;
            }
        }
    }

    

    private static bool _IsInDynamicAssetsFolder(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
            return false;
        try
        {
            string basePath = Path.GetFullPath(LoadManager.GetDynamicAssetsPath(string.Empty))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullPath = Path.GetFullPath(LoadManager.GetDynamicAssetsPath(fileName));
            return fullPath.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    void _ReadyToLoadRes(string name)
    {
        if (DynamicResLoad.Instance.OnLoadComplateCallback == null)
            DynamicResLoad.Instance.OnLoadComplateCallback = _OnLoadComplateCallback;

        Debuger.Log("_ReadyToLoadRes " + GlobalSetting.ConverToFtpPath(name));
        DynamicResLoad.Instance.Load(GlobalSetting.ConverToFtpPath(name), name);
    }

    void _OnLoadComplateCallback(object obj)
    {
        //只有资源
        if(!(obj is string ))
        {
            return;
        }
        string path = (string)obj;
        VersionManagerData data = new VersionManagerData();
        if (_GetDicVersionMD5(path, out data))
        {
            if (_DicVersionMD5_Temp.ContainsKey(data.FileName))
            {
                _DicVersionMD5_Temp.Remove(data.FileName);
            }
            _DicVersionMD5_Temp.Add(data.FileName, data);

            //将Temp中的数据写到Temp下文件中
            _WriteTempMD5File();
        }
        //显示进度条
        float percent = 0;
        if(_IsShowFileCount())
        {
            _complateFileSize++;
            percent = (float)_complateFileSize / (float)_allVersionFileTotalCount;
        }
        else
        {
            _complateFileSize += data.Byte;
            percent = (float)_complateFileSize / (float)_allVersionFileTotalSize;
        }


        LoadingBar.Instance.UpdateProgress_AssetBundle(percent);

        if (_IsAllLoadTaskComplate())
        {
            DynamicResLoad.Instance.OnLoadComplateCallback = _OnVersiongMD5LoadComplateCallback;
            DynamicResLoad.Instance.Load(GlobalSetting.ConverToFtpPath(VersionMD5FileName), VersionMD5FileName);
        }
        
    }

    void _WriteTempMD5File()
    {
        //在下载的目录下建立MD5文件写入
        //判断路径是否存在
        string path = LoadManager.GetDynamicAssetsPath(VersionMD5FileName_Temp);
        if (File.Exists(path))
            File.Delete(path);
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("Files");
        doc.AppendChild(root);

        foreach (var data in _DicVersionMD5_Temp)
        {
            XmlElement element = doc.CreateElement("File");
            root.AppendChild(element);
            element.SetAttribute("FileName", data.Value.FileName);
            element.SetAttribute("MD5", data.Value.MD5);
            element.SetAttribute("Byte", data.Value.Byte.ToString());
        }

        byte[] v = System.Text.Encoding.UTF8.GetBytes(doc.InnerXml);

        try
        {
            using (FileStream fs = File.Create(path))
            {
                fs.Write(v, 0, v.Length);
                fs.Flush();
                fs.Close();
            }
        }
        catch (Exception e)
        {
            Debuger.Log("XML Save Erro:" + e.Message);
        }
        doc = null;

    }

    bool _IsAllLoadTaskComplate()
    {
        return _DicVersionMD5_AllLoading.All(d => _DicVersionMD5_Temp.ContainsKey(d.VersionData.FileName));
    }

    bool _GetDicVersionMD5(string path, out VersionManagerData data)
    {
        foreach (var keyValue in _DicVersionMD5_Server)
        {
            if (path == GlobalSetting.ConverToFtpPath(keyValue.Value.FileName))
            {
                data = keyValue.Value;
                return true;
            }
        }
        data = new VersionManagerData();
        return false;
    }

    void _OnVersiongMD5LoadComplateCallback(object obj)
    {
        if(!(obj is string ))
        {
            return;
        }
        if (LoadManager.IsResExist(VersionMD5FileName_Temp))
        {
            File.Delete(LoadManager.GetDynamicAssetsPath(VersionMD5FileName_Temp));
        }
        _OnVersionUpdateComplate();
    }

    private bool _IsShowFileCount()
    {
        return false;
    }

    private IEnumerator _CheckPackageVersion()
    {
        WWW www = null;
        try
        {
            string url  = string.Empty;
            if (GameApp.Instance().YouMengPlatForm == YouMengPlatFormEnum.IOS)
                url = "https://203.0.113.10/bridano/index.php/api/server/check_update?Platform=" + (int)GameApp.Instance().YouMengPlatForm;
            Debuger.Log("CheckPackageVersion url" + url);
            www = new WWW(url);
        }
        catch (Exception ex)
        {
            Debuger.Log("CheckPackageVersion " + ex.Message);
        }
        float timer = 0;
        while (!www.isDone)
        {
            timer += Time.deltaTime;
            if (timer > 3.0f)
            {
                PopVersionUpdateOk.Instance().Show(10, (int)eUSE_TYPE.UST_OK_CANCEL, (int)TipeMsg.UpdateResourceFailt);
                PopVersionUpdateOk.Instance().onOkClicked = GoOnUpdatePackage;
                PopVersionUpdateOk.Instance().onCancelClicked = OnCancelUpdatePackage;
                yield break;
            }
            yield return 0;

        }

        if (!string.IsNullOrEmpty(www.text))
        {
            var updateInfo = JSON.Parse(www.text);

            string latestVersion = string.Empty;
            strUpdateUrl = string.Empty;
            if (updateInfo["latest_version"] != null)
            {
                latestVersion = updateInfo["latest_version"].Value;
            }
            if (updateInfo["package_file"] != null)
            {
                strUpdateUrl = updateInfo["package_file"].Value;
            }
            List<string> allowList = new List<string>();
            if (updateInfo["allow_version"] != null)
            {
                var allowVersions = updateInfo["allow_version"].AsArray;
                if (allowVersions != null)
                {
                    foreach (JSONNode node in allowVersions)
                    {
                        allowList.Add(node.Value);
                    }
                }
            }
            if (!string.IsNullOrEmpty(latestVersion) &&
                !VersionManager.strBundleVersion.Equals(latestVersion) &&
                !allowList.Contains(VersionManager.strBundleVersion))
            {
                PopVersionUpdateOk.Instance().Show(1, (int)eUSE_TYPE.UST_OK_CANCEL, (int)TipeMsg.UpdatePackageFail);
                PopVersionUpdateOk.Instance().onOkClicked = OnOkUpdatePackage;
                PopVersionUpdateOk.Instance().onCancelClicked = OnCancelUpdatePackage;
                yield break;
            }
        }
        else
        {
            PopVersionUpdateOk.Instance().Show(10, (int)eUSE_TYPE.UST_OK_CANCEL, (int)TipeMsg.UpdateResourceFailt);
            PopVersionUpdateOk.Instance().onOkClicked = GoOnUpdatePackage;
            PopVersionUpdateOk.Instance().onCancelClicked = OnCancelUpdatePackage;
            yield break;
        }
        if(GameApp.Instance().ResourceNet)
        {
            Caching.CleanCache();
            if(LoadManager.IsResExist(VersionMD5FileName_Temp))
            {
                File.Delete(LoadManager.GetDynamicAssetsPath(VersionMD5FileName_Temp));
            }
            StartCoroutine(_DownloadServerVersionData());
        }
        else
        {
            showLogStr += ("not OnLine ResourceNet");
            _OnVersionUpdateComplate();
        }
      
    }


    void GoOnUpdatePackage()
    {
        StartCoroutine(_CheckPackageVersion());
    }

    void OnOkUpdatePackage()
    {
        if(!string.IsNullOrEmpty(strUpdateUrl))
        {
            Application.OpenURL(strUpdateUrl);
        }
        ExitGame();
    }
    void ExitGame()
    {
        Application.Quit();
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    void OnCancelUpdatePackage()
    {
        ExitGame();
    }
    #endregion
}
