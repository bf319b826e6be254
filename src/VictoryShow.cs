/*
 * Plays the post-battle victory show. A caller gets the instance through GetInstance, may supply
 * pets through SetVictoryShowPet, and then calls StartInit. StartInit gathers four camera sets and
 * calls VictoryShowInit, which chooses pets and one set by pet count, spawns the matching scene,
 * places the pets, starts their clips and starts the camera. Update replays each pet's clip once
 * more before switching to Idle, and moves the camera leg by leg. ClearBattleEnd restores the
 * camera and destroys the scene and this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class VictoryShow : MonoBehaviour
{
    public static VictoryShow Instance;

    public List<float> pathTime1 = new List<float>();
    public List<float> pathTime2 = new List<float>();
    public List<float> pathTime3 = new List<float>();
    public List<float> pathTime4 = new List<float>();
    public List<Vector3> CameraPosition1 = new List<Vector3>();
    public List<Vector3> CameraPosition2 = new List<Vector3>();
    public List<Vector3> CameraPosition3 = new List<Vector3>();
    public List<Vector3> CameraPosition4 = new List<Vector3>();
    public List<Vector3> CameraEurlangle1 = new List<Vector3>();
    public List<Vector3> CameraEurlangle2 = new List<Vector3>();
    public List<Vector3> CameraEurlangle3 = new List<Vector3>();
    public List<Vector3> CameraEurlangle4 = new List<Vector3>();


    private float BeginFov;
    private Vector3 BeginVect;
    private Vector3 BeginEuler;

    private List<float> pathTime = new List<float>();
    private List<Vector3> CameraPosition = new List<Vector3>();
    private List<Quaternion> CameraRotation = new List<Quaternion>();
    float currentDis;
    float currentDot;
    int TimeIdex = 0;

    bool canMove = false;

    public List<string> AnimationStr = new List<string>();

    private GameObject GOVictoryShow = null;

    int ShowType = 0;

    private List<List<float>> AllpathTime = new List<List<float>>();
    private List<List<Vector3>> AllCameraPosition = new List<List<Vector3>>();
    private List<List<Vector3>> AllCameraEurlangle = new List<List<Vector3>>();
    public List<float> fovChange = new List<float>();

    public List<Pet> AllBattlePet = new List<Pet>();

    /// <summary>
    /// How many extra replays each pet's clip has had, indexed like AllBattlePet.
    /// </summary>
    private List<int> playNum = new List<int>();

    void Awake()
    {
        Instance = this;
    }

    //胜利界面的初始化
    public void StartInit()
    {
        // Set index k serves 3k+1 to 3k+3 pets, as chosen in VictoryShowInit.
        AllpathTime.Clear();
        AllpathTime.Add(pathTime1);
        AllpathTime.Add(pathTime2);
        AllpathTime.Add(pathTime3);
        AllpathTime.Add(pathTime4);
        AllCameraPosition.Clear();
        AllCameraPosition.Add(CameraPosition1);
        AllCameraPosition.Add(CameraPosition2);
        AllCameraPosition.Add(CameraPosition3);
        AllCameraPosition.Add(CameraPosition4);
        AllCameraEurlangle.Clear();
        AllCameraEurlangle.Add(CameraEurlangle1);
        AllCameraEurlangle.Add(CameraEurlangle2);
        AllCameraEurlangle.Add(CameraEurlangle3);
        AllCameraEurlangle.Add(CameraEurlangle4);
        VictoryShowInit();
    }
    
    public static VictoryShow GetInstance()
    {
        if (Instance == null)
        {
            GameObject battleEndPrefab = GameApp.GetResourceManager().GetResource("LogicPrefab/Other/BattleEnd") as GameObject;
            GameObject goObj = Instantiate(battleEndPrefab) as GameObject;
        }
        return Instance;
    }

    /// <summary>
    /// Must be called before StartInit; otherwise VictoryShowInit falls back to the team cards.
    /// </summary>
    public void SetVictoryShowPet(List<Pet> FakePet)
    {
        AllBattlePet.Clear();
        AllBattlePet.AddRange(FakePet);
    }

    public void VictoryShowInit()
    {
        BeginFov = Camera.main.fieldOfView;
        BeginVect = Camera.main.transform.position;
        BeginEuler = Camera.main.transform.eulerAngles;

        //用队伍中的宠物来设定胜利表演时的宠物
        if (AllBattlePet.Count <= 0)
        {
            // Takes every card with a battle location above 0, in dictionary order.
            foreach (ulong i in CardData.Instance().GetCardDic().Keys)
            {
                if (CardData.Instance().GetCardDic()[i].m_iBattledLocation > 0)
                {
                    AllBattlePet.Add(CardData.Instance().GetCardDic()[i]);
                }
            }
        }

        // Integer division groups the pet count. 1–3 pets give 0, 4–6 give 1, 7–9 give 2 and 10–12
        // give 3; zero pets gives -1/3, which truncates to 0.
        ShowType = (AllBattlePet.Count - 1) / 3;

        foreach (Vector3 tempVect in AllCameraEurlangle[ShowType])
        {
            CameraRotation.Add(Quaternion.Euler(tempVect));
        }

        foreach (Vector3 tempVect in AllCameraPosition[ShowType])
        {
            CameraPosition.Add(tempVect);
        }

        foreach (float tempFloat in AllpathTime[ShowType])
        {
            pathTime.Add(tempFloat);
        }

        // The prefab name uses ShowType + 1, so 4–6 pets load "VictoryShow2".
        GameObject victorshow = GameApp.GetResourceManager().GetResource("LogicPrefab/Other/VictoryShow" + (ShowType + 1).ToString()) as GameObject;
        GOVictoryShow = Instantiate(victorshow) as GameObject;
        // GetComponentsInChildren puts the root at index 0, so pet i goes to AllTransforms[i + 1];
        // placement follows the prefab's child order. AnimationStr needs an entry per pet.
        Transform[] AllTransforms = GOVictoryShow.GetComponentsInChildren<Transform>();
        for (int i = 0; i < AllBattlePet.Count; i++)
        {
            AllBattlePet[i].CreateInstance(GlobalSetting.Layer.NONE);
            AllBattlePet[i].m_ObjInstance.transform.parent = GOVictoryShow.transform;
            AllBattlePet[i].m_ObjInstance.transform.localPosition = AllTransforms[i + 1].localPosition;
            AllBattlePet[i].m_ObjInstance.transform.localScale = new Vector3(3, 3, 3);
            AllBattlePet[i].m_ObjInstance.GetComponent<Animation>().Play(AnimationStr[i]);
            playNum.Add(0);
        }

        // As in the start show, these speeds use the pre-snap pose, and the next Update moves
        // straight on to leg 1.
        currentDis = Vector3.Distance(Camera.main.transform.position, CameraPosition[TimeIdex]) / pathTime[0];
        currentDot = Quaternion.Angle(Camera.main.transform.rotation, CameraRotation[TimeIdex]) / pathTime[0];

        Camera.main.transform.position = CameraPosition[0];
        Camera.main.transform.rotation = CameraRotation[0];

        canMove = true;

        // fovChange is indexed by ShowType and needs one entry per camera set.
        Camera.main.fieldOfView = fovChange[ShowType];
    }
    void Update()
    {
        if (canMove == true)
        {
            for (int i = 0; i < AllBattlePet.Count; i++)
            {
                // When a pet's clip ends it is replayed once (playNum 0 to 1), then Idle is played
                // each time the animation stops, so every pet plays its clip twice in total.
                if (!AllBattlePet[i].m_ObjInstance.GetComponent<Animation>().isPlaying)
                {
                    if (playNum[i] < 1)
                    {
                        AllBattlePet[i].m_ObjInstance.GetComponent<Animation>().Play(AnimationStr[i]);
                        playNum[i]++;
                    }
                    else
                    {
                        AllBattlePet[i].m_ObjInstance.GetComponent<Animation>().Play("Idle");
                    }
                }
            }

            // Camera legs advance exactly as in the start show: within 0.1 of a point, move to the
            // next with speeds sized to that leg's time.
            if (TimeIdex < (pathTime.Count - 1) && Vector3.Distance(Camera.main.transform.position, CameraPosition[TimeIdex]) < 0.1f)
            {
                TimeIdex = TimeIdex + 1;
                currentDis = Vector3.Distance(Camera.main.transform.position, CameraPosition[TimeIdex]) / pathTime[TimeIdex];
                currentDot = Quaternion.Angle(Camera.main.transform.rotation, CameraRotation[TimeIdex]) / pathTime[TimeIdex];
            }

            if (TimeIdex >= (pathTime.Count - 1) && Vector3.Distance(Camera.main.transform.position, CameraPosition[TimeIdex]) < 0.1f)
            {
                return;
            }

            if (TimeIdex < pathTime.Count)
            {
                Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, CameraPosition[TimeIdex], Time.deltaTime * currentDis);
                Camera.main.transform.rotation = Quaternion.RotateTowards(Camera.main.transform.rotation, CameraRotation[TimeIdex], Time.deltaTime * currentDot);
            }
        }

    }

    /// <summary>
    /// Restores field of view, position and angles saved in VictoryShowInit. After this object is
    /// destroyed, Unity's overloaded null comparison makes Instance equal null, so GetInstance
    /// spawns a new prefab.
    /// </summary>
    public void ClearBattleEnd()
    {
        Camera.main.fieldOfView = BeginFov;
        Camera.main.transform.position = BeginVect;
        Camera.main.transform.eulerAngles = BeginEuler;

        if (GOVictoryShow != null)
        {
            DestroyImmediate(GOVictoryShow);
            GOVictoryShow = null;
        }
        if (this.gameObject != null)
        {
            DestroyImmediate(this.gameObject);
        }
    }
}
