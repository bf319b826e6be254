/*
 * Holds project-wide constants and static state: game speed factors, server-list and update
 * endpoints, resource folder paths, in-app purchase product IDs, and the server clock. The server
 * clock is kept as offsets from the local clock. ServerTime keeps a DateTime offset. UServerTime
 * keeps a whole-second offset together with the last value the server sent. Each offset stays
 * zero, and so gives local time, until its setter runs. The path helpers choose a platform folder
 * name from Application.platform and build either a download URL for an asset bundle or a local
 * file path to it.
 */
using UnityEngine;
using System;

//全局设置类
// GlobalSetting 根据自己的需要定义相关的全局数据，如 Terrian等.
public class GlobalSetting : MonoBehaviour
{
    #region 常量

    public const int SQUARE_NUM = 3;

    //不同卡牌类型的游戏速度加成
    public const float TIMESCALE1 = 2f;
    /// <summary>
    /// Together with TIMESCALE1 these are the speed factors for the card types, and
    /// TIMESCALE_SUPERSKILL is a separate, higher factor.
    /// </summary>
    public const float TIMESCALE2 = 3f;
    public const float TIMESCALE3 = 4f;
    public const float TIMESCALE_SUPERSKILL = 5f;

    public const string CheckPackageVersionAddress =
        "http://203.0.113.1/bridano/index.php/api/server/check_update?Platform=";


    public const string InnerNetHttpAddress = "http://192.168.3.2/serverlist/ServerList.xml";
    public const string OuterNetHttpAddress_Self =
        "http://203.0.113.2/bridano/index.php/api/server/list";
    public const string OuterNetHttpAddress_Formal =
        "http://203.0.113.3/bridano/index.php/api/server/list";
    public const string OuterNetHttpAddress_Test =
        "http://203.0.113.4/bridano/index.php/api/server/list";



    public const string SkillPath = "DB/Skills/";
    public const string PetPath = "LogicPrefab/Pet/";
    public const string EffectPath = "LogicPrefab/Effect/";
    public const string PrologueMusicPath = "Audio/Music/";
    public const string FloatUIPath = "LogicPrefab/Other/FloatUI/";

    public const int INVALID_INT = -100;

    public const float Grivaty = -25.0f;//同时跳跃高度3功能关联，注意


    public const float PetJumpV0 = 20.0f;
    public const float PetJumpH = 5.0f;//两个子块的距离


    public const int ExplorePointNotify = 10;

    
    /// <summary>
    /// Product identifiers for in-app purchases: six short tags and three package-style IDs.
    /// Nothing here maps them to prices or amounts.
    /// </summary>
    public const string IAPProductIDTag1 = "monkey_a";
    public const string IAPProductIDTag2 = "monkey_b";
    public const string IAPProductIDTag3 = "monkey_c";
    public const string IAPProductIDTag4 = "monkey_d";
    public const string IAPProductIDTag5 = "monkey_e";
    public const string IAPProductIDTag6 = "monkey_f";

    public const string IAPProductIDTag7 = "com.samplestudio.bridano.yuanbaozzzk";
    public const string IAPProductIDTag8 = "com.samplestudio.bridano.yuanbaoczyk";
    public const string IAPProductIDTag9 = "com.samplestudio.bridano.yuanbaoczzk";

    #endregion

    #region 属性

    public enum Layer { NONE = 0, UILayer = 8 }
    
    public static uint URoleCreateTime;
    public static uint UOpenServerTime;

    public static bool bSkillTestScene = false;//true，技能测试场景，主角不用血控制

    /// <summary>
    /// A mutable static, not a const, so code can change it at runtime.
    /// </summary>
    public static int MAX_VIPLEVEL = 15;

    public static float Revise_TimeScale = 1f;

    /// <summary>
    /// Two separate offsets: assigning ServerTime updates only deltaTimeToServer, while assigning
    /// UServerTime updates only ideltaTimeToServer and _rareServerTime.
    /// </summary>
    static TimeSpan deltaTimeToServer = new TimeSpan(0);
    static int ideltaTimeToServer = 0;
    static uint _rareServerTime = 0;

    public static DateTime ServerTime
    {
        get
        {
            // With no set yet, the offset is zero and ServerTime equals local time.
            return DateTime.Now + deltaTimeToServer;
        }

        set
        {
            // Only this setter marks the clock as synchronized; assigning UServerTime does not.
            isServerTimeSynchronized = true;
            deltaTimeToServer = value - DateTime.Now;
        }
    }
    public static uint UServerTime
    {
        get
        {
            //增加服务器时间的稳定性，若计算出的时间与前一次时间相差太远，则返回暂存时间
            //这样不仅防止了本地时间的错乱，也可服务器时间还原后能够再更新
            uint curServerTime = CommonFunc.DateTimeToUIntSeconds(DateTime.Now) + (uint)ideltaTimeToServer;
            // Example: the setter ran at local second 1000 with value 5000, so the offset is 4000
            // and the cached value is 5000. At local second 1010 the computed time is 5010, delta
            // 10, and 5010 is returned. At local second 1100 the computed time is 5100, delta 100
            // exceeds 30, and the cached 5000 is returned. More than 30 seconds after the last
            // set, the getter keeps returning that cached value until the next set.
            int deltaTime = (int)curServerTime - (int)_rareServerTime;
            if (deltaTime < -30)
            {//假设从之前请求服务器到这一瞬间的时间过晚不会超过30秒
                return _rareServerTime;
            }
            if (deltaTime > 30)
            {//假设从之前请求服务器到这一瞬间的时间过早不会超过30秒
                return _rareServerTime;
            }

            return curServerTime;


        }
        set
        {
            //每次更新服务器时间时相应更新本地暂存时间和误差时间
            _rareServerTime = value;
            // The offset is kept in whole seconds as an int. For example, value 5000 at local
            // second 1000 stores 4000.
            ideltaTimeToServer = (int)value - (int)CommonFunc.DateTimeToUIntSeconds(DateTime.Now);
        }
    }

    public static uint UDayStart = 0;//当前服务器逻辑天 开始时间

    public static DateTime RoleCreateTime { get; set; }

    public static DateTime OpenServerTime { get; set; }

    static bool isServerTimeSynchronized = false;
    public static bool IsServerTimeSynchronized { get { return isServerTimeSynchronized; } }

    #endregion

    #region  方法

    //获取 FTP全路径
    public static string ConverToFtpPath(string AssetBundleName)
    {
        // Both path helpers share this platform-to-folder mapping. Android gives "Android", iPhone
        // gives "IOS", the Mac editor and player give "Mac", the Windows player gives "Windows32",
        // and both web players give "WebPlayer".
        string path = string.Empty;
        switch (Application.platform)
        {
            // Android移动平台
            case RuntimePlatform.Android:
                path = "Android";
                break;
            // iOS移动平台
            case RuntimePlatform.IPhonePlayer:
                path = "IOS";
                break;
            // Mac OS X编辑器
            case RuntimePlatform.OSXEditor:
                path = "Mac";
                break;
            // Mac平台非网页播放器
            case RuntimePlatform.OSXPlayer:
                path = "Mac";
                break;
            // The Windows editor leaves the folder name empty, so the URL has two slashes between
            // AssetBundle and the bundle name.
            case RuntimePlatform.WindowsEditor:
                break;
            // Windows独立播放器
            case RuntimePlatform.WindowsPlayer:
                path = "Windows32";
                break;
            //Web plaer
            case RuntimePlatform.WindowsWebPlayer:
                path = "WebPlayer";
                break;
            case RuntimePlatform.OSXWebPlayer:
                path = "WebPlayer";
                break;
            // Any platform not listed falls back to the Windows32 folder.
            default:
                path = "Windows32";
                break;
        }
        // The host part comes from GameApp's ResourceAddress at call time, so that must be set
        // before any download URL is built.
        return "http://" + GameApp.Instance().ResourceAddress + "/AssetBundle/" + path + "/" + AssetBundleName;
    }
    //获取本地全路径
    public static string ConverLocalPath(string AssetBundleName)
    {
        // Builds the path under Application.dataPath with the same platform folder names as
        // ConverToFtpPath, except in the Windows editor, which returns a StreamingAssets URL.
        string path = string.Empty;
        switch (Application.platform)
        {
            // Android移动平台
            case RuntimePlatform.Android:
                path = "Android";
                break;
            // iOS移动平台
            case RuntimePlatform.IPhonePlayer:
                path = "IOS";
                break;
            // Mac OS X编辑器
            case RuntimePlatform.OSXEditor:
                path = "Mac";
                break;
            // Mac平台非网页播放器
            case RuntimePlatform.OSXPlayer:
                path = "Mac";
                break;
            case RuntimePlatform.WindowsEditor:
                return "file:///" + Application.streamingAssetsPath + "/" + AssetBundleName;
            // Windows独立播放器
            case RuntimePlatform.WindowsPlayer:
                path = "Windows32";
                break;
            //Web plaer
            case RuntimePlatform.WindowsWebPlayer:
                path = "WebPlayer";
                break;
            case RuntimePlatform.OSXWebPlayer:
                path = "WebPlayer";
                break;
            default:
                path = "Windows32";
                break;
        }
        return Application.dataPath + "/AssetBundle/" + path + "/" + AssetBundleName;
    }

    //通过数据表中的资源路径，转换为.assetbundle中的文件名字
    public static string ConvertToAssetBundleName(string ResName)
    {
        //资源的类库没有后缀,特加入
        if (ResName == "VersionMD5")
        {
            // VersionMD5 only gets the extension; the += changes just the local parameter, not the
            // caller's string.
            return ResName += ".assetbundle";
        }

        // Example: "UI/Main" becomes "Assets.Resources.UI.Main.assetbundle". A null ResName passes
        // the comparison above and then fails on Replace.
        string strName = "Assets.Resources." + ResName.Replace('/', '.');
        strName += ".assetbundle";
        return strName;
    }
    #endregion

    public GlobalSetting()
    {
    }
}
