/*
 * Drives the main Unity camera through a set of timed modes and, in the editor, lets a user place,
 * save and replay camera nodes. Each frame, Update polls the edit keys, then dispatches on
 * m_CameraMode to positionLerp, UpdateCustomCameraPE, FollowUpdate, RotateUpdate or FlyUpdate, and
 * finally steps any pending field-of-view change. Camera nodes are CustomCamera records in
 * m_CustomCameraMap; groups of node IDs, loaded per scene or built on the fly, are played by
 * BeginCustomCamera or BeginCustomCameraPE. Node IDs are split into blocks of CameraIndexStep, one
 * block per camera file in mCameraIndex, and SaveToXml writes each block to its own XML file. The
 * timed modes fall back to NORMAL_CAMERA when done, and the custom and reset paths restore the
 * pose captured by initCameraPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class CameraManager : MonoBehaviour
{

    /// <summary>
    /// Toggled by the C key through SwitchCameraMode. While it is true and the mode is
    /// NORMAL_CAMERA, Update accepts the node-editing keys and writes m_vPos to the camera every
    /// frame.
    /// </summary>
    public bool b_editCamera;

    /// <summary>
    /// Selects which per-frame routine Update runs. The custom, follow, rotate and fly updates set
    /// it back to NORMAL_CAMERA when their time is up, and IsSpecialCameraEnd reports that state.
    /// </summary>
    public eCAMERAMode m_CameraMode;
    /// <summary>
    /// Length and elapsed seconds of the current timed mode. A total of zero or less makes
    /// RotateUpdate, FollowUpdate and UpdateCustomCamera return at once, and EndCustomCameraPlay
    /// needs the total to be exactly zero.
    /// </summary>
    public float m_CamTotalTime;
    public float m_CamCurTime;
    public float m_MoveSpeed;
    /// <summary>
    /// Degrees per second for RotateUpdate. Zero means one full turn spread evenly over
    /// m_CamTotalTime.
    /// </summary>
    public float m_RotateSpeed;
    /// <summary>
    /// When true, RotateUpdate negates its step angle before rotating.
    /// </summary>
    public bool m_RotateClock = true;
    /// <summary>
    /// Offset from the target: the rotate mode starts the camera at target plus this value, the fly
    /// mode heads for target plus it, and the follow mode holds the camera at target plus it in
    /// world space.
    /// </summary>
    public Vector3 m_CamDistance;
    public Vector3 m_TargetPos;
    private GameObject m_TargetObject;
    public int mCurrCustomGroup;
    public delegate void OnFinishCallBack();
    /// <summary>
    /// FlyUpdate invokes it once, on the first frame past half a second, and then sets it to null,
    /// so a new callback is needed for each flight.
    /// </summary>
    public OnFinishCallBack onFinishCallBack;
    /// <summary>
    /// Pose saved on entering edit mode and put back on leaving it, both in SwitchCameraMode.
    /// </summary>
    public Vector3 m_oldPos;
    public Vector3 m_oldDir;
    /// <summary>
    /// Both interpolators are added as components in Init, so they stay null until Init runs.
    /// </summary>
    private SplineInterpolator mSplinePosition;
    private SplineInterpolator mSplineRotation;
    /// <summary>
    /// Filled by LoadCutSceneList; the U key plays these in turn, with mCurrCustomGroup as the
    /// cursor.
    /// </summary>
    public List<CustomCameraGroup> mCutSceneList = new List<CustomCameraGroup>();
    /// <summary>
    /// Read by setStartSkill in blocks of eight consecutive entries, one block per round index.
    /// </summary>
    public List<RoundCamerGroup> mRoundCameraList = new List<RoundCamerGroup>();
    /// <summary>
    /// About 57.32, which is degrees per radian with pi taken as 3.14. Saved pitch and yaw are
    /// divided by it and multiplied back on playback, so the stored angles are close to radians,
    /// which is the unit ApplyCustomCamrea feeds to Cos and Sin.
    /// </summary>
    public float mEpsilonPI = 360.0f / (2.0f * 3.14f);
    /// <summary>
    /// Edit-mode direction and position. Arrow keys move m_vPos along m_vDir or the camera's right
    /// vector, and Moving refreshes m_vDir after each mouse rotation.
    /// </summary>
    public Vector3 m_vDir = Vector3.zero;
    public Vector3 m_vPos = Vector3.zero;

    protected string m_strFileName = "Assets/Resources/DB/SceneCamera/";
    /// <summary>
    /// Files are written under the project's Assets/Resources folder, so the same data can later be
    /// read with Resources.Load through m_strLoadPath, which leaves out that prefix and the file
    /// extension.
    /// </summary>
    protected string m_strSavePath = "Assets/Resources/DB/SceneCamera/";
    protected string m_strLoadPath = "DB/SceneCamera/";
    protected Vector3 m_CurOffset = Vector3.zero;
    /// <summary>
    /// SaveCustomCamera adds entries under a running counter key, while playback looks nodes up by
    /// the IDs listed in a group.
    /// </summary>
    protected Dictionary<int, CustomCamera> m_CustomCameraMap = new Dictionary<int, CustomCamera>();
    /// <summary>
    /// Keyed by a node's full m_ID. SaveToXml_Sub writes the text as an XML comment just before
    /// that node's element.
    /// </summary>
    protected Dictionary<int, string> m_CustomCameraComent = new Dictionary<int, string>();
    //当前目标走带的编号
    private int mTargetCameraIndex = -1;
    /// <summary>
    /// The entry at position i owns node IDs from (i+1)*CameraIndexStep up to, but not including,
    /// (i+2)*CameraIndexStep. IDs below CameraIndexStep belong to the shared "devuser" file.
    /// </summary>
    public List<CameraIndex> mCameraIndex = new List<CameraIndex>();
    public bool camMove = true;
    /// <summary>
    /// Size of each camera file's ID block. With 1000, the first listed file uses IDs 1000 to 1999
    /// and the second uses 2000 to 2999.
    /// </summary>
    static public int CameraIndexStep = 1000;

    /// <summary>
    /// Puts every mode parameter back to its idle value without moving the camera. Init calls it
    /// once at start-up.
    /// </summary>
    public void ClearCameraModeFlag()
    {
        m_CameraMode = eCAMERAMode.NORMAL_CAMERA;
        m_CamTotalTime = 0.0f;
        m_CamCurTime = 0.0f;
        m_CamDistance.Set(0.0f, 0.0f, 0.0f);
        m_TargetPos.Set(0.0f, 0.0f, 0.0f);
        m_RotateSpeed = 0f;
        m_RotateClock = true;
    }

    public float targetFOV = 0.0f;
    public float fovDuration = 0f;
    protected float fovDelta = 0f;

    /// <summary>
    /// Time zero or less applies the FOV at once. Otherwise the change becomes a constant rate that
    /// Update adds each frame: going from 60 to 40 over 2 seconds gives fovDelta = -10 per second,
    /// and when fovDuration runs out Update snaps to targetFOV, so the end value is exact.
    /// </summary>
    public void SetCameraFovChange(float fov, float time)
    {
        if (time <= 0.0f)
        {
            Camera.main.fieldOfView = fov;
            fovDuration = 0f;
            fovDelta = 0f;
            return;
        }

        targetFOV = fov;
        fovDuration = time;

        fovDelta = (fov - Camera.main.fieldOfView) / time;
    }

    /// <summary>
    /// Drops the node picked by the last save or single-node playback and turns off relative
    /// capture. The D key calls it, and LoadFromXml calls it before reloading.
    /// </summary>
    public void ClearCustomCamera()
    {
        m_bRelative = false;
        m_CurCustomCamera = null;
    }

    public bool CanMove()
    {
        // Only reports and stores camMove; nothing in this class reads it to gate movement, and
        // LoadFromXml sets it back to true.
        return camMove;
    }

    public void SetMove(bool canMove)
    {
        camMove = canMove;
    }

     /// <summary>
     /// Records the current main-camera pose as a new CustomCamera node, numbered inside the block
     /// of the active camera file.
     /// </summary>
     public void SaveCustomCamera()
    {
        // Stays -1 unless a file entry is found or created below; at -1 the node goes into the
        // shared block.
        mTargetCameraIndex = -1;

        bool bCameraChanged = false;

        // Bumps the count of the first entry whose name matches the active camera file, so the new
        // node gets the next number in that file. The flag keeps any later entry with the same
        // name from also being counted.
        for (int i = 0; i < mCameraIndex.Count; ++i)
        {
            if (!bCameraChanged && mCameraIndex[i].mFileName == GameApp.Instance().CameraFileName)
            { 
                ++mCameraIndex[i].mItemNums;
                bCameraChanged = true;
                mTargetCameraIndex = i;
            }
        }

        // A new file name gets a fresh entry with a count of one. A null or empty name leaves the
        // index at -1.
        if (!bCameraChanged && GameApp.Instance().CameraFileName != null && GameApp.Instance().CameraFileName.Length > 0)
        {
            CameraIndex cameraItem = new CameraIndex();
            cameraItem.mFileName = GameApp.Instance().CameraFileName;
            cameraItem.mItemNums = 1;
            mCameraIndex.Add(cameraItem);

            mTargetCameraIndex = mCameraIndex.Count - 1;
        }

        Debuger.Log("======================================= Target Camera Index: " + mTargetCameraIndex);

        // Both counters rise on every save. m_MaxCustomCameraID becomes the map key, and
        // mMaxCommCustomCameraNums numbers nodes in the shared block, starting at one after a
        // clear.
        m_MaxCustomCameraID++;
        mMaxCommCustomCameraNums++;
        Debuger.Log(m_MaxCustomCameraID + "m_MaxCustomCameraID");
        CustomCamera camera = new CustomCamera();

        if (mTargetCameraIndex < 0)
        {
            camera.m_ID = mMaxCommCustomCameraNums;
        }
        else
        {
            // For the second listed file (index 1) whose count has just become 3, the ID is (1 +
            // 1) * 1000 + 3 = 2003. SaveToXml_Sub later writes it into that file as 3.
            camera.m_ID = (mTargetCameraIndex + 1) * CameraIndexStep + mCameraIndex[mTargetCameraIndex].mItemNums;
        }

        Debuger.Log(m_bRelative);


        // In absolute mode, the world Euler angles are stored divided by mEpsilonPI, with a
        // default time of one second.
        if (m_bRelative == false)
        {
            Vector3 camAngle = Camera.main.transform.eulerAngles;
            camera.m_fPitch = camAngle.x / mEpsilonPI;
            camera.m_fYaw = camAngle.y / mEpsilonPI;
            camera.m_EyePosition = Camera.main.transform.position;
            camera.m_fTime = 1.0f;
            camera.m_bRelative = m_bRelative;
        }
        // In relative mode, the camera is parented for a moment to the RendererComponent under
        // "B2", or under "A2" once P has toggled m_bChangeRelativePos. Assigning a parent keeps
        // the world pose, so the camera does not move and its local values become offsets from
        // that object. It is unparented again right after.
        if (m_bRelative == true)
        {
            if (m_bChangeRelativePos == false)
            {
                Camera.main.transform.parent = GameObject.Find("B2").GetComponentInChildren<RendererComponent>().gameObject.transform;
            }
            else
            {
                Camera.main.transform.parent = GameObject.Find("A2").GetComponentInChildren<RendererComponent>().gameObject.transform;
            }
            Vector3 camAngle = Camera.main.transform.localEulerAngles;
            camera.m_fPitch = camAngle.x / mEpsilonPI;
            camera.m_fYaw = camAngle.y / mEpsilonPI;
            camera.m_EyePosition = Camera.main.transform.localPosition;
            Debuger.Log(camera.m_EyePosition);
            camera.m_fTime = 1.0f;
            camera.m_bRelative = m_bRelative;
            Camera.main.transform.parent = null;
        }

        // The map key is the running counter, while SaveToXml_Sub filters and numbers nodes by
        // camera.m_ID.
        m_CustomCameraMap.Add(m_MaxCustomCameraID, camera);

        Debuger.Log("=================================== Add new Camera Node: " + camera.m_ID + "," + m_MaxCustomCameraID + ", " + mMaxCommCustomCameraNums);

        // Makes the new node the current one for preview and for D to clear.
        m_CurCustomCamera = camera;
    }

    /// <summary>
    /// Writes one CameraItem per mCameraIndex entry, in list order. That order has to stay the same
    /// between saves, because a file's position in the list decides its ID block.
    /// </summary>
    public void SaveCameraIndex()
    {
        XmlDocument xmlDoc = new XmlDocument();

        XmlElement root = xmlDoc.CreateElement("Camera");
        xmlDoc.AppendChild(root);
		
        XmlElement cameraGroup = xmlDoc.CreateElement("CameraIndex");
        root.AppendChild(cameraGroup);

        XmlElement child = null;

        for (int i = 0; i < mCameraIndex.Count; ++i)
        {
            XmlElement cameraItem = xmlDoc.CreateElement("CameraItem");
            cameraGroup.AppendChild(cameraItem);
            
            child = xmlDoc.CreateElement("FileName");
            cameraItem.AppendChild(child);
            child.SetAttribute("FileName", mCameraIndex[i].mFileName);

            child = xmlDoc.CreateElement("CameraNums");
            cameraItem.AppendChild(child);
            child.SetAttribute("CameraNums", mCameraIndex[i].mItemNums.ToString());
        }

        xmlDoc.Save(m_strSavePath + "CameraIndex.xml");
    }

    /// <summary>
    /// Writes the nodes whose m_ID is in the range [s, e) to one XML file, storing each ID minus s,
    /// so a block's IDs become local numbers starting from its offset.
    /// </summary>
    private  void SaveToXml_Sub(int s, int e, string fileName)
    {

        XmlDocument xmlDoc = new XmlDocument();
        
        XmlElement root = xmlDoc.CreateElement("Camera");
        xmlDoc.AppendChild(root);

        XmlElement nodeGroup = xmlDoc.CreateElement("NodePathList");
        root.AppendChild(nodeGroup);
		
        XmlElement cameraGroup = xmlDoc.CreateElement("CustomCameraList");
        root.AppendChild(cameraGroup);
		
        XmlElement child = null;
		
        foreach (KeyValuePair<int, CustomCamera> iter in m_CustomCameraMap)
        {
            if (iter.Value.m_ID >= s && iter.Value.m_ID < e)
            {
                XmlElement cameraNode = xmlDoc.CreateElement("CustomCamera");
                cameraGroup.AppendChild(cameraNode);

                child = xmlDoc.CreateElement("ID");
                cameraNode.AppendChild(child);
                // Local ID: 2003 saved with s = 2000 is written as 3, and BeginCustomCamera adds
                // the block offset back on playback.
                child.SetAttribute("ID", (iter.Value.m_ID - s).ToString());

                child = xmlDoc.CreateElement("Relative");
                cameraNode.AppendChild(child);
                child.SetAttribute("Relative", iter.Value.m_bRelative.ToString());

                child = xmlDoc.CreateElement("EyePosition");
                cameraNode.AppendChild(child);
                Vector3 pos = iter.Value.m_EyePosition;
                child.SetAttribute("X", pos.x.ToString());
                child.SetAttribute("Y", pos.y.ToString());
                child.SetAttribute("Z", pos.z.ToString());

                child = xmlDoc.CreateElement("Pitch");
                cameraNode.AppendChild(child);
                child.SetAttribute("Pitch", iter.Value.m_fPitch.ToString());

                child = xmlDoc.CreateElement("Yaw");
                cameraNode.AppendChild(child);
                child.SetAttribute("Yaw", iter.Value.m_fYaw.ToString());

                child = xmlDoc.CreateElement("Time");
                cameraNode.AppendChild(child);
                child.SetAttribute("Time", iter.Value.m_fTime.ToString());
                // The comment lookup uses the full ID, not the local one written above.
                if (m_CustomCameraComent.ContainsKey(iter.Value.m_ID))
                {
                    XmlComment comment = xmlDoc.CreateComment(m_CustomCameraComent[iter.Value.m_ID]);
                    // The comment goes in front of the node inside CustomCameraList, so it appears
                    // just above the node it describes.
                    cameraNode.ParentNode.InsertBefore(comment, cameraNode);
                }
                
            }

        }

        xmlDoc.Save(m_strSavePath + fileName + ".xml");
    }

     /// <summary>
     /// Either way the shared block [0, CameraIndexStep) goes to "devuser". With a file name set,
     /// each indexed file also gets its own block: two entries produce writes for [1000, 2000) and
     /// [2000, 3000).
     /// </summary>
     public void SaveToXml()
     {
         // 存储系统摄像机
		
         if (GameApp.Instance().CameraFileName == null)
         {
             Debuger.Log("================================================ Save Camera to Devuser");

             SaveToXml_Sub(0, CameraIndexStep, "devuser");
         }
         else
         {
             // 每个相机的编号从1开始，
             SaveToXml_Sub(0, CameraIndexStep, "devuser");
			
             for (int i = 0; i < mCameraIndex.Count; ++i)
             {
                 SaveToXml_Sub(CameraIndexStep * (i + 1), CameraIndexStep * (i + 2), mCameraIndex[i].mFileName);
             }
         }
     }

    /// <summary>
    /// Jumps the camera to the current node's absolute pose and syncs m_vPos, so edit-mode movement
    /// continues from there.
    /// </summary>
    private void TestCustomCamera()
    {
        if (m_CurCustomCamera == null)
        {
            return;
        }

        Camera.main.transform.position = m_CurCustomCamera.m_EyePosition;
        Camera.main.transform.rotation = Quaternion.Euler(m_CurCustomCamera.m_fPitch * this.mEpsilonPI, m_CurCustomCamera.m_fYaw * this.mEpsilonPI, 0);
        m_vPos = Camera.main.transform.position;
    }

    /// <summary>
    /// Replaces the node map, the ID counters and the file index with the values held by
    /// DBManager's camera data, and first resets the current node and PE flag. It always returns
    /// true.
    /// </summary>
    private bool LoadFromXml()
    {

        ClearCustomCamera();
        m_bCustomCamera = false;

        camMove = true;

        m_CustomCameraMap = DBManager.GetDBCamera().m_CustomCameraMap;
        m_MaxCustomCameraID = DBManager.GetDBCamera().m_MaxCustomCameraID;
        mMaxCommCustomCameraNums = DBManager.GetDBCamera().mMaxCommCustomCameraNums;
        mBaseCustomCameraNums = DBManager.GetDBCamera().mBaseCustomCameraNums;
        mCameraIndex = DBManager.GetDBCamera().mCameraIndex;

        return true;
    }

    /// <summary>
    /// Rebuilds mCutSceneList from the Resources text asset named after the current scene. A
    /// missing asset gives an empty list and returns true; a missing CutScenes root returns false.
    /// </summary>
    public bool LoadCutSceneList()
    {
        mCutSceneList.Clear();

        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsst = (TextAsset)Resources.Load(m_strLoadPath + "Custom_" + GameApp.GetScenesManager().CurrentSceneName, typeof(TextAsset));

        if (textAsst == null)
        {
            Debuger.Log("Custom Camera Config File Not Found!!!");
            return true;
        }

        xmlDoc.Load(new StringReader(textAsst.text));
        XmlElement root = (XmlElement)xmlDoc.SelectSingleNode("CutScenes");
        if (root == null)
        {
            return false;
        }

        XmlElement cutSceneItem = (XmlElement)root.SelectSingleNode("CutScene");

        while (cutSceneItem != null)
        {

            CustomCameraGroup cutScene = new CustomCameraGroup();

            // A cut scene with no name attribute is called "none".
            cutScene.name = CommonFunc.XmlGetValue<string>(cutSceneItem, "name", "none");
 
            // Reads the node ID list and the matching per-node durations. positionLerp indexes
            // both by the same node position, so each node needs a duration.
            CommonFunc.XmlGetGroupValue<int>(cutSceneItem, "value", cutScene.mCameraNodeList);
            CommonFunc.XmlGetGroupValue<float>(cutSceneItem, "duration", cutScene.DurationTimeList);

            // The group's total time is the sum of its durations: 1.5, 2 and 0.5 give mDuration =
            // 4.
            foreach(float duration in cutScene.DurationTimeList)
            {
                cutScene.mDuration += duration;
            }

            mCutSceneList.Add(cutScene);

            // Walks the siblings that follow the first CutScene element until none are left.
            cutSceneItem = (XmlElement)cutSceneItem.NextSibling;
        }

        return true;
    }

    /// <summary>
    /// Loads the nodes and counters, then the round list and the node comments, from the same
    /// DBManager camera data.
    /// </summary>
    public void dataInit()
    {
        LoadFromXml();

        mRoundCameraList = DBManager.GetDBCamera().mRoundCameraList;
        m_CustomCameraComent = DBManager.GetDBCamera().m_CustomCameraComent;
    }

    /// <summary>
    /// Captures the pose that custom playback, ForceEndCustomCamera and RESET_CAMERA return the
    /// camera to. Until it runs, those restore the default zero pose.
    /// </summary>
    public void initCameraPosition()
    {
        mSavedCameraPosition = Camera.main.transform.position;
        mSavedCameraRotation = Camera.main.transform.rotation;
    }

    /// <summary>
    /// False while a setStartSkill run is in progress; EndCustomCameraPlay needs it to be true.
    /// </summary>
    bool endCustom = true;
    private Pet apet;
    /// <summary>
    /// Plays eight consecutive round entries, from index delayTimeIdex * 8. Each entry waits its
    /// own r_DelayTime and then builds a Skill. For index 3 the entries are 24 to 31, so
    /// mRoundCameraList must hold at least 32 entries.
    /// </summary>
    IEnumerator setStartSkill(int delayTimeIdex)
    {
        endCustom = false;
        int length = delayTimeIdex * 8 + 8;

        for (int ii = delayTimeIdex * 8; ii < length; ++ii)
        {
            yield return new WaitForSeconds(mRoundCameraList[ii].r_DelayTime);
            // apet becomes the pet at the lowest occupied position from 1 to 6. If none is found
            // it keeps the value from an earlier pass.
            for (int i = 1; i <= 6; i++)
            {
                if (GameApp.GetReplayManager().GetPetByPosition((uint)i) != null)
                {
                    apet = GameApp.GetReplayManager().GetPetByPosition((uint)i);
                    break;
                }
            }
            // r_Target is parsed as an unsigned position number, and uint.Parse throws on text
            // that is not a number. Entries whose target position holds no pet build no Skill in
            // this branch.
            if (GameApp.GetReplayManager().GetPetByPosition(uint.Parse(mRoundCameraList[ii].r_Target)) != null)
            {
                if (mRoundCameraList[ii].r_Id != 10000 && mRoundCameraList[ii].r_Id != 10002)
                {
                    ReplayActionInfoBase tempRe = new ReplayActionInfoBase();
                    Skill temp = new Skill(mRoundCameraList[ii].r_Id, GameApp.GetReplayManager().GetPetByPosition(uint.Parse(mRoundCameraList[ii].r_Target)), tempRe);
                }
            }
            // IDs 10000 and 10002 skip the entry's target and use apet as the subject.
            if (mRoundCameraList[ii].r_Id == 10000)
            {
                ReplayActionInfoBase tempRe = new ReplayActionInfoBase();
                Skill temp = new Skill(mRoundCameraList[ii].r_Id, apet, tempRe);
            }
            if (mRoundCameraList[ii].r_Id == 10002)
            {
                ReplayActionInfoBase tempRe = new ReplayActionInfoBase();
                Skill temp = new Skill(mRoundCameraList[ii].r_Id, apet, tempRe);
            }
        }
        endCustom = true;
    }

    /// <summary>
    /// Maps the four round codes to blocks 0 to 3 of mRoundCameraList. Any other value starts
    /// nothing.
    /// </summary>
    public void SetRound(int i)
    {
        switch (i)
        { 
            case 9000:
                StartCoroutine(setStartSkill(0));
                break;
            case 9001:
                StartCoroutine(setStartSkill(1));
                break;
            case 9002:
                StartCoroutine(setStartSkill(2));
                break;
            case 9999:
                StartCoroutine(setStartSkill(3));
                break;
        }
    }

    public void Awake()
    {
        // Edit mode always starts off, whatever value was set in the inspector.
        b_editCamera = false;
    }

    /// <summary>
    /// Must run before any spline playback, since the two interpolators are created here. Each call
    /// adds two more components and keeps only the latest pair.
    /// </summary>
    public void Init()
    {
        mSplinePosition = this.gameObject.AddComponent<SplineInterpolator>();
        mSplineRotation = this.gameObject.AddComponent<SplineInterpolator>();

        ClearCameraModeFlag();
    }

    /// <summary>
    /// Entering edit mode stores the live pose and seeds m_vPos and m_vDir from it; leaving
    /// restores the stored pose. Both ways clear relative capture.
    /// </summary>
    private void SwitchCameraMode()
    {
        b_editCamera = !b_editCamera;
       
        m_bRelative = false;
        if (!b_editCamera)
        {
            Camera.main.transform.position = m_oldPos;
            Camera.main.transform.forward = m_oldDir;
        }
        else
        {
            m_oldPos = Camera.main.transform.position;
            m_oldDir = Camera.main.transform.forward;
            m_vPos = m_oldPos;
            m_vDir = m_oldDir;
        }
    }
    /// <summary>
    /// Records where the right mouse button went down; Moving measures from this point.
    /// </summary>
    private void MoveBegin(Vector3 pt)
    {
        m_ptLeftMouseDownPos = pt;
        m_StartRotate = true;
    }

    /// <summary>
    /// The offset is taken from the press point, not from the last frame, so the camera keeps
    /// turning while the mouse is held away from that point, faster the further away it is.
    /// Horizontal offset turns it around world up, and vertical offset turns it around its own
    /// right axis.
    /// </summary>
    public void Moving(Vector3 pt)
    {
        if (!m_StartRotate)
            return;

        Vector3 delta = pt - m_ptLeftMouseDownPos;
        if (delta.x != 0.0f)
        {
            Vector3 vUp = new Vector3(0.0f, 1.0f, 0.0f);
            Camera.main.transform.RotateAround(vUp, delta.x * RotateSpeed);
        }
        if (delta.y != 0.0f)
        {
            Camera.main.transform.RotateAround(Camera.main.transform.right, -delta.y * RotateSpeed);
        }

        m_vDir = Camera.main.transform.forward;
    }

    /// <summary>
    /// Set by MoveBegin and cleared on right-button release; Moving does nothing while it is false.
    /// </summary>
    public bool m_StartRotate = false;
    /// <summary>
    /// Object used as the parent for relative nodes during playback. When it is null, relative
    /// nodes play as absolute ones.
    /// </summary>
    public GameObject offsetTarget;
    /// <summary>
    /// When true, SaveCustomCamera stores poses relative to a scene object instead of world space.
    /// R toggles it.
    /// </summary>
    protected bool m_bRelative = false;
    protected bool m_bCustomCamera = false;
    protected CustomCamera m_CurCustomCamera = null;
    /// <summary>
    /// Chooses between the two anchor objects used by relative capture; P toggles it.
    /// </summary>
    protected bool m_bChangeRelativePos = false;
    private UnityEngine.Vector3 mSavedCameraPosition;
    private UnityEngine.Quaternion mSavedCameraRotation;
    /// <summary>
    /// Running map key for saved nodes; ClearCustomCameraPE resets it to zero together with the
    /// shared-block counter below.
    /// </summary>
    protected int m_MaxCustomCameraID;
    protected int mMaxCommCustomCameraNums;
    protected int mBaseCustomCameraNums;
    private Vector3 preRotation = new Vector3();
    private Vector3 curRotation = new Vector3();

    public float moveSpeed = 1.0f;
    /// <summary>
    /// Multiplier from mouse offset in pixels to rotation step: a 100 pixel offset gives 0.005 per
    /// frame.
    /// </summary>
    public float RotateSpeed = 0.00005f;

    private Vector3 m_ptLeftMouseDownPos = Vector3.zero;
	
    /// <summary>
    /// Once set by Update it is never cleared here, so edit keys stay available for the rest of the
    /// session.
    /// </summary>
    private bool CanEditMode = false;

    /// <summary>
    /// Builds a two-point spline input with positions only; the quaternions are left at the struct
    /// default.
    /// </summary>
    private SplineDataItem[] BuildTwoPointTransform(Vector3 pos1, Vector3 pos2)
    {
        SplineDataItem[] transformList = new SplineDataItem[2];

        transformList[0] = new SplineDataItem();
        transformList[0].position = pos1;

        transformList[1] = new SplineDataItem();
        transformList[1].position = pos2;

        return transformList;
    }

    /// <summary>
    /// Builds spline input in node order. The position pass also appends one relative flag per node
    /// to relite, and the rotation pass converts stored pitch and yaw to quaternions via
    /// mEpsilonPI.
    /// </summary>
    private SplineDataItem[] BuildGroupCameraTransform(CustomCameraGroup cameraGroup, bool isRotation = false)
    {

        SplineDataItem[] transformList = new SplineDataItem[cameraGroup.mCameraNodeList.Count];

        // The list runs front to back, so relite gets its flags in node order, as positionLerp
        // reads them.
        for (int i = 0; i < cameraGroup.mCameraNodeList.Count; ++i)
        {
            transformList[i] = new SplineDataItem();

            // The indexer throws for a missing ID before the null check runs. BeginCustomCamera
            // logs such groups and returns before building them.
            if (this.m_CustomCameraMap[cameraGroup.mCameraNodeList[i]] != null && transformList[i] != null)
            {
                if (!isRotation)
                {
                    transformList[i].position = m_CustomCameraMap[cameraGroup.mCameraNodeList[i]].m_EyePosition;
                    if (m_CustomCameraMap[cameraGroup.mCameraNodeList[i]].m_bRelative && offsetTarget != null)
                    {
                        relite.Add(true);
                    }
                    else
                    {
                        relite.Add(false);
                    }
                }
                else
                {
                    transformList[i].quaternion =
                        Quaternion.Euler(new Vector3(this.m_CustomCameraMap[cameraGroup.mCameraNodeList[i]].m_fPitch * this.mEpsilonPI,
                            this.m_CustomCameraMap[cameraGroup.mCameraNodeList[i]].m_fYaw * this.mEpsilonPI, 0));
                }
            }
        }

        return transformList;
    }

    List<float>  unitTimeList = new List<float>();
    List<bool> relite = new List<bool>();


    SplineDataItem[] tempPos;
    SplineDataItem[] tempRot;
    /// <summary>
    /// Plays a group of node IDs in CUSTOM_CAMERA mode, and positionLerp then advances it each
    /// frame. A file name other than empty or "null" shifts the group's local IDs into that file's
    /// block first.
    /// </summary>
    public void BeginCustomCamera(CustomCameraGroup cameraGroup, string cameraFileName)
    {
        relite.Clear();
        mbSingleInterpolation = true;
        // For the file at index 0, local IDs 1, 2, 3 become 1001, 1002, 1003. A name not found in
        // mCameraIndex leaves the IDs as they are.
        if (cameraFileName != String.Empty && cameraFileName != "null")
        {
            int fileStep = GetCaemraFileStep(cameraFileName);

            if (fileStep >= 0)
            {
                int nodeStep = (fileStep + 1) * CameraIndexStep;

                CustomCameraGroup shifted = new CustomCameraGroup();
                shifted.name = cameraGroup.name;
                shifted.mDuration = cameraGroup.mDuration;
                shifted.DurationTimeList.AddRange(cameraGroup.DurationTimeList);
                for (int i = 0; i < cameraGroup.mCameraNodeList.Count; ++i)
                {
                    // The node IDs are shifted into a copy, so the passed group keeps its local
                    // IDs and can be played again.
                    shifted.mCameraNodeList.Add(cameraGroup.mCameraNodeList[i] + nodeStep);
                }
                cameraGroup = shifted;
            }
        }
        // valErr is true when the group is valid; an empty group or one unknown ID makes it false,
        // and playback is not started.
        bool valErr = cameraGroup.mCameraNodeList.Count > 0;
        for (int i = 0; i < cameraGroup.mCameraNodeList.Count; ++i)
        {
            if (!this.m_CustomCameraMap.ContainsKey(cameraGroup.mCameraNodeList[i]))
            {
                valErr = false;
            }
        }
        if (!valErr)
        {
            Debuger.LogError("=================================================== Invalid Custom Camera Group");
            return;
        }
        //进入自定义摄像机模式
        this.m_CameraMode = eCAMERAMode.CUSTOM_CAMERA;
        //如果相机节点数为1不需要走插值
        if (cameraGroup.mCameraNodeList.Count == 1)
        {
            m_CurCustomCamera = this.m_CustomCameraMap[cameraGroup.mCameraNodeList[0]];
            mbSingleInterpolation = true;
        }
        else//使用插值进行相机移动
        {
            // The position pass has to run first, because it is the one that fills relite.
            SplineDataItem[] posTrans = this.BuildGroupCameraTransform(cameraGroup, false);
            SplineDataItem[] rotTrans = this.BuildGroupCameraTransform(cameraGroup, true);

            // Both interpolators get node times spread evenly over the whole duration.
            this.SetupSplineInterpolator(mSplinePosition, posTrans, false, cameraGroup.mDuration);
            this.mSplinePosition.StartInterpolation(null, false, eWrapMode.ONCE);

            this.SetupSplineInterpolator(mSplineRotation, rotTrans, false, cameraGroup.mDuration);
            this.mSplineRotation.StartInterpolation(null, false, eWrapMode.ONCE);

            mbSingleInterpolation = false;

            // Kept for positionLerp, which steps TimeIdex through these arrays and unitTimeList
            // together.
            tempPos = posTrans;
            tempRot = rotTrans;
            TimeIdex = 0;
            unitTimeList = cameraGroup.DurationTimeList;
            // A relative first node parents the camera to offsetTarget and places it in that
            // object's local space; otherwise it is placed in world space.
            if (relite[0] == true && offsetTarget!=null)
            {
                Camera.main.transform.parent = offsetTarget.transform;
                Camera.main.transform.localPosition = posTrans[0].position;
                Camera.main.transform.localRotation = rotTrans[0].quaternion;
                currentDis = Vector3.Distance(Camera.main.transform.localPosition, posTrans[0].position) / unitTimeList[0];
                currentDot = Quaternion.Dot(Camera.main.transform.localRotation, rotTrans[0].quaternion) / unitTimeList[0];
            }
            else
            {
                Camera.main.transform.position = posTrans[0].position;
                Camera.main.transform.rotation = rotTrans[0].quaternion;
                currentDis = Vector3.Distance(Camera.main.transform.position, posTrans[0].position) / unitTimeList[0];
                currentDot = Quaternion.Angle(Camera.main.transform.rotation, rotTrans[0].quaternion) / unitTimeList[0];
            }
        }
        // The group's summed duration caps playback even if the node-by-node motion has not
        // reached the last node.
        this.m_CamTotalTime = cameraGroup.mDuration;
        this.m_CamCurTime = 0f;
    }

    /// <summary>
    /// Index of the node positionLerp is moving towards; the two speeds are per second for
    /// MoveTowards and RotateTowards.
    /// </summary>
    private int TimeIdex = 0;
    private float currentDis;
    private float currentDot;

    /// <summary>
    /// Advances a custom group in time, holding a single node or sampling both splines at
    /// m_CamCurTime. Once the elapsed time reaches the total, it returns to normal mode and
    /// restores the saved pose.
    /// </summary>
    private void UpdateCustomCamera(float time_delta)
    {
        if (this.m_CameraMode != eCAMERAMode.CUSTOM_CAMERA)
        {
            return;
        }

        if (this.m_CamTotalTime <= 0.0f)
        {
            return;
        }

        Vector3 mHermiteDir;
        if (mbSingleInterpolation)
        {
            Camera.main.transform.position = m_CurCustomCamera.m_EyePosition;
            // A relative single node adds the target's world position to the stored offset, which
            // ignores the target's rotation.
            if (m_CurCustomCamera.m_bRelative && offsetTarget != null)
            {
                Camera.main.transform.position = Camera.main.transform.position + offsetTarget.transform.position;
            }
            Camera.main.transform.rotation =
                Quaternion.Euler(m_CurCustomCamera.m_fPitch * this.mEpsilonPI,
                    m_CurCustomCamera.m_fYaw * this.mEpsilonPI, 0);
        }
        else
        {
            mHermiteDir = this.mSplinePosition.GetHermiteAtTime(m_CamCurTime);
            Vector3 mHermiteDir2 = this.mSplineRotation.GetHermiteAtTime(m_CamCurTime);

            Camera.main.transform.position = mHermiteDir;
            Camera.main.transform.rotation =
                Quaternion.Euler(mHermiteDir2.x * this.mEpsilonPI,
                    mHermiteDir2.y * this.mEpsilonPI, 0);
        }

        m_CamCurTime += time_delta;
        if (m_CamCurTime >= m_CamTotalTime)
        {
            m_CameraMode = eCAMERAMode.NORMAL_CAMERA;
            m_CamTotalTime = 0.0f;
            Camera.main.transform.position = mSavedCameraPosition;
            Camera.main.transform.rotation = mSavedCameraRotation;
        }
    }

    /// <summary>
    /// Ends custom playback at once and restores the saved pose. Unlike positionLerp's ending, it
    /// leaves the camera's parent as it is.
    /// </summary>
    public void ForceEndCustomCamera()
    {
        if (this.m_CameraMode == eCAMERAMode.CUSTOM_CAMERA)
        {
            m_CameraMode = eCAMERAMode.NORMAL_CAMERA;
            m_CamTotalTime = 0.0f;
            Camera.main.transform.position = mSavedCameraPosition;
            Camera.main.transform.rotation = mSavedCameraRotation;

            Debuger.Log("============================================ ForceEndCustomCamera");
        }
    }
    /// <summary>
    /// True only when no timed custom run holds a nonzero total and no setStartSkill coroutine is
    /// running.
    /// </summary>
    public bool EndCustomCameraPlay()
    {
        if (m_CamTotalTime == 0f && endCustom)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Entry point for starting a mode by value, and it always returns 0. id and t are used only by
    /// CUSTOM_CAMERA, offset by follow and rotate, and speed and clockwise only by rotate.
    /// </summary>
    public uint SetCameraVars(eCAMERAMode value, int id, float t, bool transition, Vector3 offset, GameObject target = null, float speed = 0f, bool clockwise = true)
    {
        switch (value)
        {
            case eCAMERAMode.CUSTOM_CAMERA:
                {
                    // Jumps straight to one node without entering CUSTOM_CAMERA, so m_CameraMode
                    // is left unchanged.
                    this.SetOffsetTarget(target);
                    SetCameraTransition(id, t);
                    break;
                }
            case eCAMERAMode.FOLLOW_CAMERA:
                {
                    this.StartFollowObject(target, offset, t);
                    break;
                }
            case eCAMERAMode.NORMAL_CAMERA:
                {
                    break;
                }
            case eCAMERAMode.RESET_CAMERA:
                {
                    // Stops iTween motion on the camera's parent when it has one, otherwise on the
                    // camera itself, before the saved pose is restored.
                    if (Camera.main.gameObject.transform.parent != null)
                    {
                        iTween.Stop(Camera.main.gameObject.transform.parent.gameObject);
                    }
                    else
                    {
                        iTween.Stop(Camera.main.gameObject);
                    }

                    m_CameraMode = eCAMERAMode.NORMAL_CAMERA;
                    m_CamTotalTime = 0.0f;
                    Camera.main.transform.position = mSavedCameraPosition;
                    Camera.main.transform.rotation = mSavedCameraRotation;
                    break;
                }
            case eCAMERAMode.ROTATE_CAMERA:
                {
                    // target must not be null here; only its current position is used, so the
                    // orbit centre does not follow it later.
                    this.StartRotateAroundObject(target.transform.position, offset, t, speed, clockwise);
                    break;
                }
        }

        return 0;
    }

    public bool IsSpecialCameraEnd()
    {
        // True only in NORMAL_CAMERA. CUSTOM_CAMERA_PE ends only when SetCustomCameraDoneFlagPE is
        // called.
        return m_CameraMode == eCAMERAMode.NORMAL_CAMERA;
    }

    //-----------------
    //旋转摄像机
    //-----------------
    public void StartRotateAroundObject(Vector3 pos, Vector3 dis, float time, float speed = 0f, bool clockwise = true)
    {
        m_CameraMode = eCAMERAMode.ROTATE_CAMERA;
        m_CamTotalTime = time;
        m_CamCurTime = 0.0f;
        m_CamDistance = dis;
        m_TargetPos = pos;
        m_RotateSpeed = speed;
        m_RotateClock = clockwise;

        //设置正确的位置
        Camera.main.transform.position = pos + dis;
        Camera.main.transform.forward = -dis;
        Camera.main.transform.forward.Normalize();
    }

    /// <summary>
    /// Each frame turns the camera around the stored centre, then ends the mode once the elapsed
    /// time reaches the total. The camera is left where the orbit stopped.
    /// </summary>
    public void RotateUpdate(float time_delta)
    {
        if (this.m_CameraMode != eCAMERAMode.ROTATE_CAMERA)
        {
            return;
        }

        if (this.m_CamTotalTime <= 0.0f)
        {
            return;
        }

        float deltaAngle;
        if (m_RotateSpeed == 0f)
        {
            // With no fixed speed the total is one full turn: 3 seconds at 0.02 seconds per frame
            // gives 2.4 degrees a frame. The K test instead uses 180 degrees a second for 3
            // seconds, which is 540 degrees.
            deltaAngle = time_delta / m_CamTotalTime * 360f;
        }
        else
        {
            deltaAngle = m_RotateSpeed * time_delta;
        }

        if (m_RotateClock)
        {
            deltaAngle = -deltaAngle;
        }

        Vector3 vUp = new Vector3(0.0f, 1.0f, 0.0f);
        Camera.main.transform.RotateAround(m_TargetPos, vUp, deltaAngle);

        m_CamCurTime += time_delta;
        if (m_CamCurTime >= m_CamTotalTime)
        {
            //回到正常状态
            m_CameraMode = eCAMERAMode.NORMAL_CAMERA;
        }
    }

    
    //-----------------
    //飞行摄像机
    //-----------------

    public void StartFlyToObjet(GameObject target, Vector3 dis, float moveSpeed, float rotateSpeed, float time)
    {
        if (target == null)
        {
            return;
        }

        if (time <= 0.0f)
        {
            //time为0时不做任何操作
            return;
        }

        this.m_CameraMode = eCAMERAMode.FLY_CAMERA;
        m_CamTotalTime = time;
        m_CamCurTime = 0.0f;
        m_CamDistance = dis;
        m_RotateSpeed = rotateSpeed;
        m_MoveSpeed = moveSpeed;
        m_TargetObject = target;
    }

    //time_delta已经是Second算的
    private void FlyUpdate(float time)
    {
        if (m_CameraMode != eCAMERAMode.FLY_CAMERA)
        {
            return;
        }

        if (m_TargetObject == null)
        {
            return;
        }

        //位置插值
        Vector3 targetPos = m_TargetObject.transform.position + m_CamDistance;
        Vector3 curPos = Camera.main.transform.position;

        //目标方向
        Quaternion targetDirQuat = Quaternion.LookRotation(targetPos - curPos);

        m_CamCurTime += time;

        if (m_CamCurTime < 0.5f)
        {
            // The Slerp fraction grows with frame time: at 0.02 seconds it is 0.02 + 30 * 0.0004 =
            // 0.032 of the remaining turn.
            Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation, targetDirQuat, time * 1f + 30f * Mathf.Pow(time, 2));
        }
        else if (m_CamCurTime >= 0.5f && m_CamCurTime < 1.8f && Vector3.Distance(curPos, targetPos) > 0.01f)
        {
            // The step length also depends on frame time: at 0.02 seconds it is 25 * 0.02 + 800 *
            // 0.0004 = 0.82 units.
            Camera.main.transform.position = Vector3.MoveTowards(curPos, targetPos, time * 25f + 800f * Mathf.Pow(time, 2));
            Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation, targetDirQuat, time * 1f + 30f * Mathf.Pow(time, 2));
        }
        else
        {
            if (Camera.main != null && Camera.main.transform.childCount > 0)
            {
                Camera.main.transform.GetChild(0).gameObject.SetActive(false);
            }

            //回到正常状态
            m_CameraMode = eCAMERAMode.NORMAL_CAMERA;
        }

        // If the callback is still set on the frame the flight ends, the child hidden above is
        // shown again in the same frame.
        if (m_CamCurTime > 0.5f && onFinishCallBack != null)
        {
            onFinishCallBack();
            if (Camera.main != null && Camera.main.transform.childCount > 0)
            {
                Camera.main.transform.GetChild(0).gameObject.SetActive(true);
            }
            onFinishCallBack = null;
        }
    }

    //-----------------
    //目标背对摄像机
    //-----------------
    public void StartFollowObject(GameObject target, Vector3 dis, float time)
    {
        if (target == null)
        {
            return;
        }

        if (time <= 0.0f)
        {
            //time为0时不做任何操作
            return;
        }

        this.m_CameraMode = eCAMERAMode.FOLLOW_CAMERA;
        m_CamTotalTime = time;
        m_CamCurTime = 0.0f;
        // The offset is turned into world space once, with the target's rotation and scale at this
        // moment; later turns of the target do not swing the camera. The O test's (0, 2, -1)
        // normalized and scaled to 10 is about (0, 8.94, -4.47).
        m_CamDistance = target.transform.localToWorldMatrix.MultiplyVector(dis);
        m_TargetObject = target;
    }

    /// <summary>
    /// m_TargetObject must still exist, since it is read every frame with no null check.
    /// </summary>
    public void FollowUpdate(float time_delta)
    {
        if (this.m_CameraMode != eCAMERAMode.FOLLOW_CAMERA)
        {
            return;
        }

        if (this.m_CamTotalTime <= 0.0f)
        {
            return;
        }

        //位置随目标移动，朝向目标
        Vector3 targetPos = m_TargetObject.transform.position + m_CamDistance;
        Camera.main.transform.position = targetPos;
        Camera.main.transform.LookAt(m_TargetObject.transform);

        m_CamCurTime += time_delta;
        if (m_CamCurTime >= m_CamTotalTime)
        {
            //回到正常状态
            m_CameraMode = eCAMERAMode.NORMAL_CAMERA;
        }
    }

    public void SetOffsetTarget(GameObject target)
    {
        offsetTarget = target;
    }

    /// <summary>
    /// Jumps the camera to node id and returns 1, or returns 0 if the ID is unknown. t is only
    /// compared with zero.
    /// </summary>
    private int SetCameraTransition(int id, float t)
    {
        CustomCamera cameraInfo = null;
        if (m_CustomCameraMap.ContainsKey(id) == false)
        {
            return 0;
        }
        cameraInfo = m_CustomCameraMap[id];
        // With t of zero, a relative node is posed in the target's local space and the camera is
        // then unparented, keeping that world pose. With any other t the camera stays parented and
        // so follows the target afterwards.
        if (t == 0.0f)
        {
            cameraInfo = m_CustomCameraMap[id];
            if (cameraInfo.m_bRelative && offsetTarget != null)
            {
                Camera.main.transform.parent = offsetTarget.transform;
                Camera.main.transform.localPosition = cameraInfo.m_EyePosition;
                Camera.main.transform.localRotation =
                    Quaternion.Euler(cameraInfo.m_fPitch * this.mEpsilonPI,
                        cameraInfo.m_fYaw * this.mEpsilonPI, 0);
                Camera.main.transform.parent = null;
            }
            else
            {
                Camera.main.transform.parent = null;
                Camera.main.transform.position = cameraInfo.m_EyePosition;
                Camera.main.transform.rotation =
                    Quaternion.Euler(cameraInfo.m_fPitch * this.mEpsilonPI,
                        cameraInfo.m_fYaw * this.mEpsilonPI, 0);
            }
        }
        else
        {
            cameraInfo = m_CustomCameraMap[id];

            //如果为相对坐标则进行处理
            if (cameraInfo.m_bRelative && offsetTarget != null)
            {
                Camera.main.transform.parent = offsetTarget.transform;
                Camera.main.transform.localPosition = cameraInfo.m_EyePosition;
                Camera.main.transform.localRotation =
                    Quaternion.Euler(cameraInfo.m_fPitch * this.mEpsilonPI,
                        cameraInfo.m_fYaw * this.mEpsilonPI, 0);
            }
            else
            {
                Camera.main.transform.parent = null;
                Camera.main.transform.position = cameraInfo.m_EyePosition;
                Camera.main.transform.rotation =
                    Quaternion.Euler(cameraInfo.m_fPitch * this.mEpsilonPI,
                        cameraInfo.m_fYaw * this.mEpsilonPI, 0);
            }
        }

        return 1;
    }

    //-----------------
    //摄像机配置
    //-----------------
    private int GetCaemraFileStep(string cameraFileName)
    {
        for (int i = 0; i < mCameraIndex.Count; ++i)
        {
            if (mCameraIndex[i].mFileName == cameraFileName)
            {
                return i;
            }
        }

        return -1;
    }

    //-----------------
    //自定义摄像机
    //-----------------
    private float mCustomCameraDuration;
    private float mCustomCameraTimer;
    private bool mbUpdateCamerTimer;

    /// <summary>
    /// True while the active group has one node, which is then held without interpolation.
    /// </summary>
    public bool mbSingleInterpolation = true;

    /// <summary>
    /// Resets the interpolator and adds every node at evenly spaced times. Open paths span Duration
    /// / (n - 1): three nodes over 16 seconds sit at 0, 8 and 16. Auto-closed paths use Duration /
    /// n and close at n times that interval. Points are added only in NODE orientation mode.
    /// </summary>
    private void SetupSplineInterpolator(SplineInterpolator interp, SplineDataItem[] trans, bool AutoClose = false, float Duration = 10f, 
        eOrientationMode OrientationMode = eOrientationMode.NODE)
    {
        interp.Reset();

        float TimeInterval = AutoClose ? Duration / trans.Length : Duration / (trans.Length - 1);
        int i = 0;
        for (; i < trans.Length; ++i)
        {

            if (OrientationMode == eOrientationMode.NODE)
            {
                interp.AddPoint(trans[i].position, trans[i].quaternion, TimeInterval * i, new Vector2(0, 1));
            }
        }

        if (AutoClose)
        {
            interp.SetAutoCloseMode(TimeInterval * i);
        }
    }

    /// <summary>
    /// Starts PE playback, which UpdateCustomCameraPE drives. Unlike BeginCustomCamera, a failed ID
    /// check only logs, and setup continues.
    /// </summary>
    public void BeginCustomCameraPE(CustomCameraGroup cameraGroup)
    {
        m_CameraMode = eCAMERAMode.CUSTOM_CAMERA_PE;

        string kString = String.Empty;
        for (int j = 0; j < cameraGroup.mCameraNodeList.Count; ++j)
        {
            kString = kString + cameraGroup.mCameraNodeList[j] + ",";
        }

        //场景摄像机配置有效性检查
        this.m_bCustomCamera = true;
        // The group is valid only if it is non-empty and every ID is in the node map.
        bool valErr = cameraGroup.mCameraNodeList.Count > 0;
        for (int i = 0; i < cameraGroup.mCameraNodeList.Count; ++i)
        {
            if (!this.m_CustomCameraMap.ContainsKey(cameraGroup.mCameraNodeList[i]))
            {
                valErr = false;
            }
        }
        if (!valErr)
        {
            Debuger.LogError("=================================================== Invalid Custom Camera Group");
        }
        //如果节点数为1则无需插值
        if (cameraGroup.mCameraNodeList.Count == 1)
        {
            m_CurCustomCamera = m_CustomCameraMap[cameraGroup.mCameraNodeList[0]];
            mbSingleInterpolation = true;
        }
        else//否则计算插值
        {
            SplineDataItem[] posTrans = this.BuildGroupCameraTransformPE(cameraGroup, false);
            SplineDataItem[] rotTrans = this.BuildGroupCameraTransformPE(cameraGroup, true);

            this.SetupSplineInterpolator(mSplinePosition, posTrans, false, cameraGroup.mDuration);
            this.mSplinePosition.StartInterpolation(null, false, eWrapMode.ONCE);
            this.SetupSplineInterpolator(mSplineRotation, rotTrans, false, cameraGroup.mDuration);
            this.mSplineRotation.StartInterpolation(null, false, eWrapMode.ONCE);
            mbSingleInterpolation = false;
        }

        // A duration of zero or less leaves the countdown off.
        this.mCustomCameraDuration = cameraGroup.mDuration;
        this.mCustomCameraTimer = cameraGroup.mDuration;

        if (this.mCustomCameraTimer > 0.0f)
        {
            mbUpdateCamerTimer = true;
        }
        else
        {
            mbUpdateCamerTimer = false;
        }
    }

    /// <summary>
    /// 是否摄像机的自定义运动已经完成
    /// </summary>
    private bool isCustomCameraDoneFlag = false;

    /// <summary>
    /// Reports the done flag set by EndCustomCameraPE or SetCustomCameraDoneFlagPE.
    /// </summary>
    public bool IsCustomCameraDonePE()
    {
        if (isCustomCameraDoneFlag)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Leaves PE mode by switching to NORMAL_CAMERA and sets the done flag to the given value.
    /// </summary>
    public void SetCustomCameraDoneFlagPE( bool isDone)
    {
        m_CameraMode = eCAMERAMode.NORMAL_CAMERA;
        isCustomCameraDoneFlag = isDone;
    }

    /// <summary>
    /// Marks the PE run finished but does not change m_CameraMode, so UpdateCustomCameraPE keeps
    /// running each frame until SetCustomCameraDoneFlagPE switches modes.
    /// </summary>
    public void EndCustomCameraPE()
    {
        isCustomCameraDoneFlag = true;
        m_bCustomCamera = false;
    }

    /// <summary>
    /// Empties the node map and resets both ID counters, so the next saved shared-block node is
    /// numbered 1 again.
    /// </summary>
    public void ClearCustomCameraPE()
    {
        m_MaxCustomCameraID = 0;
        mMaxCommCustomCameraNums = 0;
        m_CustomCameraMap.Clear();
    }

    public bool IsCustomCameraPE()
    {
        return this.m_bCustomCamera;
    }

    /// <summary>
    /// Samples the splines at an eased time: elapsed times the square root of elapsed over
    /// duration. With a 4 second duration, 1 second elapsed samples at 0.5, and 4 seconds elapsed
    /// samples at 4. The run ends once the timer drops below zero.
    /// </summary>
    protected void UpdateCustomCameraPE( float fInterval)
    {
        if (this.mbSingleInterpolation)
        {
            ApplyCustomCamrea(m_CurCustomCamera.m_EyePosition, m_CurCustomCamera.m_fPitch, m_CurCustomCamera.m_fYaw, 0);
        }
        else
        {
            float mCurrentTime = mCustomCameraDuration - mCustomCameraTimer;
            float ratio=(mCurrentTime / mCustomCameraDuration);
            ratio = Mathf.Pow(ratio, 0.5f);
            mCurrentTime *= ratio;
            Vector3 pos = this.mSplinePosition.GetHermiteAtTime(mCurrentTime);
            Vector3 rot = this.mSplineRotation.GetHermiteAtTime(mCurrentTime); 

            // The rotation spline carries raw pitch and yaw in x and y, so no mEpsilonPI scaling
            // is applied here.
            ApplyCustomCamrea(pos, rot.x, rot.y, rot.z);
        }
        if (mbUpdateCamerTimer)
        {
            mCustomCameraTimer -= fInterval;
        }
        if (mCustomCameraTimer < 0.0f)
        {
            this.EndCustomCameraPE();
        }

        Debuger.Log("================================================== Camera Rot: " + Camera.main.transform.rotation.eulerAngles);
    }

    // eyePosition: 摄像机位置       pitch, yaw: 摆角
    private void ApplyCustomCamrea(Vector3 eyePosition, float pitch, float yaw, float roll)
    {
        Vector3 CamPitch;
        CamPitch.x = Mathf.Cos(pitch) * Mathf.Cos(yaw);
        CamPitch.z = Mathf.Cos(pitch) * Mathf.Sin(yaw);
        CamPitch.y = Mathf.Sin(pitch);

        Vector3 center = eyePosition - CamPitch;
        Camera.main.transform.position = eyePosition;
        Camera.main.transform.LookAt(center);

    }

    /// <summary>
    /// Same node order as BuildGroupCameraTransform, filled from the end. Rotation is stored as a
    /// position holding (pitch, yaw, 0) so the spline can interpolate it, and relite is not
    /// touched.
    /// </summary>
    private SplineDataItem[] BuildGroupCameraTransformPE(CustomCameraGroup cameraGroup, bool isRotation = false)
    {
        SplineDataItem[] transformList = new SplineDataItem[cameraGroup.mCameraNodeList.Count];

        for (int i = cameraGroup.mCameraNodeList.Count - 1; i >= 0; --i)
        {
            transformList[i] = new SplineDataItem();

            if (m_CustomCameraMap[cameraGroup.mCameraNodeList[i]] != null && transformList[i] != null)
            {
                if (!isRotation)
                {
                    transformList[i].position = m_CustomCameraMap[cameraGroup.mCameraNodeList[i]].m_EyePosition;
                }
                else
                {
                    transformList[i].position = new Vector3(
                        this.m_CustomCameraMap[cameraGroup.mCameraNodeList[i]].m_fPitch,
                        this.m_CustomCameraMap[cameraGroup.mCameraNodeList[i]].m_fYaw, 0);
                }
            }
        }

        return transformList;
    }

    /// <summary>
    /// Handles edit and test keys in the editor, then runs the active mode's per-frame update, then
    /// the FOV ramp, in that order every frame.
    /// </summary>
    public void Update()
    {
        // Once either switch is on, edit mode stays available even if the switch is later turned
        // off.
        if (GlobalSetting.bSkillTestScene || GameApp.Instance().EnableCameraEdit)
        {
            CanEditMode = true;
        }

        if ((CanEditMode && Application.platform == RuntimePlatform.WindowsEditor) || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetKeyDown(KeyCode.C))
                SwitchCameraMode();

            if (CanEditMode && b_editCamera && m_CameraMode == eCAMERAMode.NORMAL_CAMERA)
            {
                if (Input.GetKeyDown(KeyCode.S))
                {
                    SaveCustomCamera();
                }

                if (Input.GetKeyDown(KeyCode.W))
                {
                    SaveToXml();
                    SaveCameraIndex();
                }

                if (Input.GetKeyDown(KeyCode.D))
                    ClearCustomCamera();

                if (Input.GetKeyDown(KeyCode.R))
                    this.m_bRelative = !this.m_bRelative;

                if (Input.GetKeyDown(KeyCode.P))
                {
                    this.m_bChangeRelativePos = !this.m_bChangeRelativePos;
                    Debuger.Log("changeRelativePos***********************************************************************************" + this.m_bChangeRelativePos);
                }

                // Each key press moves one step of moveSpeed; holding the key does not repeat.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                    m_vPos = m_vPos + moveSpeed * m_vDir;

                if (Input.GetKeyDown(KeyCode.DownArrow))
                    m_vPos = m_vPos - moveSpeed * m_vDir;

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                    m_vPos = m_vPos - moveSpeed * Camera.main.transform.right;

                if (Input.GetKeyDown(KeyCode.RightArrow))
                    m_vPos = m_vPos + moveSpeed * Camera.main.transform.right;

                // Written every frame in edit mode, so any other position change made in this mode
                // is overridden by m_vPos.
                Camera.main.transform.position = m_vPos;

                if (Input.GetMouseButtonDown(1))
                    MoveBegin(Input.mousePosition);

                if (Input.GetMouseButtonUp(1))
                    m_StartRotate = false;

                // Called every frame; it does nothing until the right button has been pressed.
                Moving(Input.mousePosition);

                if (Input.GetKeyDown(KeyCode.F))
                {
                    Camera.main.fieldOfView++;
                }

                if (Input.GetKeyDown(KeyCode.G))
                {
                    Camera.main.fieldOfView--;
                }
            }

            if (CanEditMode)
            {
                //刷新摄像机跳转动画数据
                if (Input.GetKeyDown(KeyCode.L))
                {
                    // Reloads nodes and cut scenes so edited XML can be tried without restarting.
                    LoadFromXml();

                    LoadCutSceneList();
                }

                //测试单个摄像机
                if (Input.GetKeyDown(KeyCode.T))
                {
                    CustomCameraGroup testGroup = new CustomCameraGroup();
                    testGroup.mDuration = 16;

                    // Plays node IDs from 9 up to the map size: a map of 12 nodes plays 9, 10, 11,
                    // 12 over 16 seconds. Fewer than 9 nodes gives an empty group, which
                    // BeginCustomCamera rejects.
                    for (int i = 8; i < m_CustomCameraMap.Count; ++i)
                    {
                        testGroup.mCameraNodeList.Add(i + 1);
                    }

                    BeginCustomCamera(testGroup, String.Empty);
                }

                //测试技能镜头动画
                if (Input.GetKeyDown(KeyCode.U))
                {
                    // Plays the cut scene at the cursor and moves the cursor on, wrapping to 0
                    // after the last one. An empty list throws here.
                    CustomCameraGroup cutSceneGroup = mCutSceneList[mCurrCustomGroup];
                    ++mCurrCustomGroup;
                    if (mCurrCustomGroup > mCutSceneList.Count - 1)
                    {
                        mCurrCustomGroup = 0;
                    }

                    BeginCustomCamera(cutSceneGroup, String.Empty);
                }

                //测试环绕镜头
                if (Input.GetKeyDown(KeyCode.K))
                {
                    // Orbits the pet at position 1 from 20 units back along the edit direction.
                    Vector3 tartgetVec = 20.0f * m_vDir;

                    Pet pet = GameApp.GetReplayManager().GetPetByPosition(1);

                    StartRotateAroundObject(pet.GetPosition(), -tartgetVec, 3.0f, 180.0f, true);
                }

                //测试跟随镜头
                if (Input.GetKeyDown(KeyCode.O))
                {
                    Vector3 offset = new Vector3(0, 2, -1);
                    offset.Normalize();
                    offset = 10f * offset;

                    Pet pet = GameApp.GetReplayManager().GetPetByPosition(5);

                    StartFollowObject(pet.m_ObjInstance, offset, 20);
                }

                //测试平滑切换
                if (Input.GetKeyDown(KeyCode.V))
                {
                    SetCameraTransition(1, 2f);
                }
            }
        }

        // Only one mode routine runs per frame. CUSTOM_CAMERA is advanced by positionLerp, not
        // UpdateCustomCamera.
        switch (m_CameraMode)
        {
            case eCAMERAMode.CUSTOM_CAMERA: { positionLerp(); break; }
            case eCAMERAMode.CUSTOM_CAMERA_PE: { UpdateCustomCameraPE(Time.deltaTime); break; }
            case eCAMERAMode.FOLLOW_CAMERA: { FollowUpdate(Time.deltaTime); break; }
            case eCAMERAMode.NORMAL_CAMERA: { }
                break;
            case eCAMERAMode.RESET_CAMERA: { }
                break;
            case eCAMERAMode.ROTATE_CAMERA: { RotateUpdate(Time.deltaTime); break; }
            case eCAMERAMode.FLY_CAMERA: { FlyUpdate(Time.deltaTime); break; }
        }

        // Runs after the mode update, so the FOV ramp carries on whatever mode is active.
        if (fovDuration > 0f)
        {
            fovDuration -= Time.deltaTime;
            if (fovDuration <= 0f)
            {
                Camera.main.fieldOfView = targetFOV;
                fovDuration = 0f;               
            }
            else
            {
                Camera.main.fieldOfView += fovDelta * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Advances CUSTOM_CAMERA playback. A single node is held in place; a group moves node by node
    /// at speeds that reach each node in roughly its own duration. When the total time is up, the
    /// camera is unparented and the saved pose is restored.
    /// </summary>
    public void positionLerp()
    {
        if (m_CameraMode == eCAMERAMode.CUSTOM_CAMERA)
        {
            if (mbSingleInterpolation)
            {
                // A relative node is parented, posed locally, then unparented, so its world pose
                // is recomputed from the target every frame and follows it.
                if (m_CurCustomCamera.m_bRelative && offsetTarget != null)
                {
                    Camera.main.transform.parent = offsetTarget.transform;
                    Camera.main.transform.localPosition = m_CurCustomCamera.m_EyePosition;
                    Camera.main.transform.localRotation =
                        Quaternion.Euler(m_CurCustomCamera.m_fPitch * this.mEpsilonPI,
                            m_CurCustomCamera.m_fYaw * this.mEpsilonPI, 0);
                    Camera.main.transform.parent = null;
                }
                else
                {
                    if (Camera.main != null && m_CurCustomCamera != null)
                    {
                        Camera.main.transform.position = m_CurCustomCamera.m_EyePosition;
                        Camera.main.transform.rotation =
                            Quaternion.Euler(m_CurCustomCamera.m_fPitch * this.mEpsilonPI,
                                m_CurCustomCamera.m_fYaw * this.mEpsilonPI, 0);
                    }
                }
                m_CamCurTime += Time.deltaTime;
                if (m_CamCurTime >= m_CamTotalTime)
                {
                    Camera.main.transform.parent = null;
                    m_CameraMode = eCAMERAMode.NORMAL_CAMERA;
                    m_CamTotalTime = 0.0f;
                    Camera.main.transform.position = mSavedCameraPosition;
                    Camera.main.transform.rotation = mSavedCameraRotation;
                }
            }
            else
            {
                // Each node's relative flag decides whether the distance to it is measured in
                // local or world space.
                if (relite[TimeIdex] && offsetTarget != null)
                {
                    // Moves on once within 0.03 units of the current node, unless it is already
                    // the last node listed in unitTimeList. The new speeds are the remaining
                    // distance and angle over that node's duration: 6 units with 2 seconds gives 3
                    // units a second.
                    if (Vector3.Distance(Camera.main.transform.localPosition, tempPos[TimeIdex].position) < 0.03f && TimeIdex < unitTimeList.Count - 1)
                    {
                        TimeIdex++;
                        if (relite[TimeIdex] && offsetTarget != null)
                        {
                            currentDis = Vector3.Distance(Camera.main.transform.localPosition, tempPos[TimeIdex].position) / unitTimeList[TimeIdex];
                            currentDot = Quaternion.Angle(Camera.main.transform.localRotation, tempRot[TimeIdex].quaternion) / unitTimeList[TimeIdex];
                            // Switching between relative and absolute nodes changes the parent.
                            // Assigning a parent keeps the world pose, so the switch causes no
                            // jump.
                            Camera.main.transform.parent = offsetTarget.transform;
                        }
                        else
                        {
                            currentDis = Vector3.Distance(Camera.main.transform.position, tempPos[TimeIdex].position) / unitTimeList[TimeIdex];
                            currentDot = Quaternion.Angle(Camera.main.transform.rotation, tempRot[TimeIdex].quaternion) / unitTimeList[TimeIdex];
                            Camera.main.transform.parent = null;
                        }
                    }
                }
                else
                {
                    if (Vector3.Distance(Camera.main.transform.position, tempPos[TimeIdex].position) < 0.03f && TimeIdex < unitTimeList.Count - 1)
                    {
                        TimeIdex++;
                        if (relite[TimeIdex] && offsetTarget != null)
                        {
                            currentDis = Vector3.Distance(Camera.main.transform.localPosition, tempPos[TimeIdex].position) / unitTimeList[TimeIdex];
                            currentDot = Quaternion.Angle(Camera.main.transform.localRotation, tempRot[TimeIdex].quaternion) / unitTimeList[TimeIdex];
                            Camera.main.transform.parent = offsetTarget.transform;
                        }
                        else
                        {
                            currentDis = Vector3.Distance(Camera.main.transform.position, tempPos[TimeIdex].position) / unitTimeList[TimeIdex];
                            currentDot = Quaternion.Angle(Camera.main.transform.rotation, tempRot[TimeIdex].quaternion) / unitTimeList[TimeIdex];
                            Camera.main.transform.parent = null;
                        }
                    }
                }

                // The total time, not arrival at the last node, ends playback.
                m_CamCurTime += Time.deltaTime;
                if (m_CamCurTime >= m_CamTotalTime)
                {
                    Camera.main.transform.parent = null;
                    m_CameraMode = eCAMERAMode.NORMAL_CAMERA;
                    m_CamTotalTime = 0.0f;
                    Camera.main.transform.position = mSavedCameraPosition;
                    Camera.main.transform.rotation = mSavedCameraRotation;
                    return;
                }
                else
                {
                    // Moves and turns at most one frame's worth of the current speeds towards the
                    // target node, in the same space that was used to measure it.
                    if (tempPos != null && TimeIdex < unitTimeList.Count)
                    {
                        if (relite[TimeIdex] && offsetTarget != null)
                        {
                            Camera.main.transform.localPosition = Vector3.MoveTowards(Camera.main.transform.localPosition, tempPos[TimeIdex].position, Time.deltaTime * currentDis);
                            Camera.main.transform.localRotation = Quaternion.RotateTowards(Camera.main.transform.localRotation, tempRot[TimeIdex].quaternion, Time.deltaTime * currentDot);
                        }
                        else
                        {
                            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, tempPos[TimeIdex].position, Time.deltaTime * currentDis);
                            Camera.main.transform.rotation = Quaternion.RotateTowards(Camera.main.transform.rotation, tempRot[TimeIdex].quaternion, Time.deltaTime * currentDot);
                        }
                    }
                }
            }
        }
    }

     
}
