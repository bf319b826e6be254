/*
 * Plays a battle-start intro. StartShowInit spawns a scene prefab, places enemy and own pets at
 * numbered child markers, and picks one of two camera paths; the second is used when any pet's
 * data Scale equals 1.0. Update counts elapsed time and releases enemy and own pets at their
 * configured times. It also walks each remaining pet forward once its delay runs out and moves the
 * camera leg by leg along the chosen path. After AllSpendTime it restores the camera position and
 * angles and sets the flag read by IsStarShowEnd. ClearBattleEnd restores the field of view and
 * destroys the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartShow : MonoBehaviour
{
    public static StartShow Instance;

    /// <summary>
    /// The suffix 1 lists feed the normal camera path and the suffix 2 lists feed the path used
    /// when BossCamera is 1.
    /// </summary>
    public List<float> pathTime1 = new List<float>();
    public List<float> pathTime2 = new List<float>();
    public List<Vector3> CameraPosition1 = new List<Vector3>();
    public List<Vector3> CameraPosition2 = new List<Vector3>();
    public List<Vector3> CameraEurlangle1 = new List<Vector3>();
    public List<Vector3> CameraEurlangle2 = new List<Vector3>();

    /// <summary>
    /// Seconds since StartShowInit, accumulated in Update only while canMove is set.
    /// </summary>
    float TimeTipCount = 0.0f;
    private float BeginFov;
    private Vector3 BeginVector;
    private Vector3 BeginEuler;

    private List<float> pathTime = new List<float>();
    private List<Vector3> CameraPosition = new List<Vector3>();
    private List<Quaternion> CameraRotation = new List<Quaternion>();
    /// <summary>
    /// Camera speeds for the current leg: distance (or angle) to the leg's target divided by that
    /// leg's time. For example, a target 10 units away with a leg time of 2 gives 5 units per
    /// second.
    /// </summary>
    float currentDis;
    float currentDot;
    /// <summary>
    /// Index of the camera point currently being approached, shared by CameraPosition,
    /// CameraRotation and pathTime.
    /// </summary>
    int TimeIdex = 0;

    bool canMove = false;
    public float AllSpendTime = 5.0f;

    public List<string> AnimationStr = new List<string>();
    /// <summary>
    /// Per-pet start delays, indexed like the pet lists, so each needs at least as many entries as
    /// pets on that side; MoveDistanceList and MoveSpeedList are indexed by BossCamera and need two
    /// entries.
    /// </summary>
    public List<float> MyDelayTime = new List<float>();
    public List<float> enemyDelayTime = new List<float>();
    public List<float> MoveDistanceList = new List<float>();
    public List<float> MoveSpeedList = new List<float>();

    float MoveDistance = 1.0f;
    float MoveSpeed = 1.0f;

    private GameObject GOVictoryShow = null;

    int ShowType = 0;

    private List<List<float>> AllpathTime = new List<List<float>>();
    private List<List<Vector3>> AllCameraPosition = new List<List<Vector3>>();
    private List<List<Vector3>> AllCameraEurlangle = new List<List<Vector3>>();
    public List<float> fovChange = new List<float>();

    private List<Pet> AllBattlePet = new List<Pet>();
    private List<Pet> enemyBattlePet = new List<Pet>();

    private List<Vector3> myWantPoint = new List<Vector3>();
    private List<Vector3> enemyWantPoint = new List<Vector3>();

    /// <summary>
    /// 0 for the normal camera set, 1 once any spawned pet has Scale exactly 1.0.
    /// </summary>
    int BossCamera = 0;

    /// <summary>
    /// Seconds after the start at which each side's pets are released.
    /// </summary>
    public float EnemyDeadTime;
    public float MySideDeadTime;

    /// <summary>
    /// Builds the two-entry lookups so BossCamera can pick a set; this must run before
    /// StartShowInit indexes them.
    /// </summary>
    void Awake()
    {
        Instance = this;
        AllpathTime.Clear();
        AllpathTime.Add(pathTime1);
        AllpathTime.Add(pathTime2);
        AllCameraPosition.Clear();
        AllCameraPosition.Add(CameraPosition1);
        AllCameraPosition.Add(CameraPosition2);
        AllCameraEurlangle.Clear();
        AllCameraEurlangle.Add(CameraEurlangle1);
        AllCameraEurlangle.Add(CameraEurlangle2);
    }

    /// <summary>
    /// Destroys the spawned scene and clears Instance so the next GetInstance spawns the prefab
    /// again.
    /// </summary>
    void OnDestroy()
    {
        AllBattlePet.Clear();
        enemyBattlePet.Clear();
        if (GOVictoryShow != null)
        {
            UnityEngine.Object.Destroy(GOVictoryShow);
            GOVictoryShow = null;
        }
        Instance = null;
    }

    /// <summary>
    /// Instantiating the prefab runs its Awake, which sets Instance; the return value is non-null
    /// only if that prefab carries this component.
    /// </summary>
    public static StartShow GetInstance()
    {
        if (Instance == null)
        {
            Object prefab = GameApp.GetResourceManager().GetResource("LogicPrefab/Other/BattleStart");
            GameObject goObj = Object.Instantiate(prefab) as GameObject;
        }
        return Instance;
    }


    /// <summary>
    /// Needs Camera.main. Its field of view, position and angles are saved first so they can be
    /// restored later.
    /// </summary>
    public void StartShowInit(List<int> MonsterDBiD,List<int> MySideDBiD)
    {
        BeginFov = Camera.main.fieldOfView;
        BeginVector = Camera.main.transform.position;
        BeginEuler = Camera.main.transform.eulerAngles;

        GameObject starshow = GameApp.GetResourceManager().GetResource("LogicPrefab/Other/StartShow") as GameObject;
        GOVictoryShow = Instantiate(starshow) as GameObject;
        Transform[] AllTransform = GOVictoryShow.GetComponentsInChildren<Transform>();

        List<Transform> AllTran = new List<Transform>();
        // Collects children named "1" to "6" in name order. With one child per name, AllTran[k] is
        // marker k+1: indices 0–2 are enemy slots and 3–5 are own slots.
        for (int i = 1; i <= 6;i++ )
        {
            foreach (Transform tran in AllTransform)
            {
                if(tran.name == i.ToString())
                {
                    AllTran.Add(tran);
                }
            }
        }

        for (int i = 0; i < MonsterDBiD.Count;i++ )
        {
            Pet tempPet = new Pet(MonsterDBiD[i]);
            tempPet.Create();
            tempPet.m_ObjInstance.transform.parent = GOVictoryShow.transform;
            tempPet.m_ObjInstance.transform.localScale = new Vector3(3, 3, 3);
            // A pet whose data Scale is exactly 1.0 is drawn at double size (6) on the centre
            // enemy marker and switches to the second camera set.
            if (DBManager.GetDBPet().GetPetData(MonsterDBiD[i]).Scale == 1.0f)
            {
                tempPet.m_ObjInstance.transform.localScale = tempPet.m_ObjInstance.transform.localScale * 2;
                tempPet.m_ObjInstance.transform.localPosition = AllTran[1].localPosition;
                tempPet.m_ObjInstance.transform.localEulerAngles = AllTran[1].localEulerAngles;
                BossCamera = 1;
            }
            else
            {
                tempPet.m_ObjInstance.transform.localPosition = AllTran[i].localPosition;
                tempPet.m_ObjInstance.transform.localEulerAngles = AllTran[i].localEulerAngles;
            }

            // A lone enemy is always centred on marker 2, overriding the position chosen above.
            if (MonsterDBiD.Count == 1)
            {
                tempPet.m_ObjInstance.transform.localPosition = AllTran[1].localPosition;
                tempPet.m_ObjInstance.transform.localEulerAngles = AllTran[1].localEulerAngles;
            }
            enemyBattlePet.Add(tempPet);
        }
        for (int i = 0; i < MySideDBiD.Count;i++ )
        {
            Pet tempPet = new Pet(MySideDBiD[i]);
            tempPet.Create();
            tempPet.m_ObjInstance.transform.parent = GOVictoryShow.transform;
            tempPet.m_ObjInstance.transform.localScale = new Vector3(3,3,3);
            // Own pets use AllTran[i + 3], so pet 1 lands on AllTran[4], marker 5; a large own pet
            // is forced onto that centre slot.
            if (DBManager.GetDBPet().GetPetData(MySideDBiD[i]).Scale == 1.0f)
            {
                tempPet.m_ObjInstance.transform.localPosition = AllTran[4].localPosition;
                tempPet.m_ObjInstance.transform.localEulerAngles = AllTran[4].localEulerAngles;
                tempPet.m_ObjInstance.transform.localScale = tempPet.m_ObjInstance.transform.localScale*2;
                BossCamera = 1;
            }
            else
            {
                tempPet.m_ObjInstance.transform.localPosition = AllTran[i + 3].localPosition;
                tempPet.m_ObjInstance.transform.localEulerAngles = AllTran[i + 3].localEulerAngles;
            }

            if (MySideDBiD.Count == 1)
            {
                tempPet.m_ObjInstance.transform.localPosition = AllTran[4].localPosition;
                tempPet.m_ObjInstance.transform.localEulerAngles = AllTran[4].localEulerAngles;
            }
            AllBattlePet.Add(tempPet);
        }


        // These lookups run after both spawn loops, so a large pet on either side changes movement
        // for all pets.
        MoveDistance = MoveDistanceList[BossCamera];
        MoveSpeed = MoveSpeedList[BossCamera];

        for (int i=0;i<MonsterDBiD.Count;i++)
        {
            // Each pet's goal is MoveDistance units along its own world forward from where it was
            // placed. The index matches enemyBattlePet, which the movement loop relies on.
            enemyWantPoint.Add(enemyBattlePet[i].m_ObjInstance.transform.position + enemyBattlePet[i].m_ObjInstance.transform.transform.forward * MoveDistance);
        }

        for (int i = 0; i < MySideDBiD.Count;i++ )
        {
            myWantPoint.Add(AllBattlePet[i].m_ObjInstance.transform.position + AllBattlePet[i].m_ObjInstance.transform.transform.forward * MoveDistance);
        }

        foreach(Vector3 euler in AllCameraEurlangle[BossCamera])
        {
            CameraRotation.Add(Quaternion.Euler(euler));
        }

        foreach(Vector3 position in AllCameraPosition[BossCamera])
        {
            CameraPosition.Add(position);
        }

        foreach(float legTime in AllpathTime[BossCamera])
        {
            pathTime.Add(legTime);
        }

        // The first-leg speeds come from the camera's pose before it snaps to point 0. After the
        // snap, the next Update finds point 0 reached and moves on to leg 1 with pathTime[1], so
        // pathTime[0] only affects these two values.
        currentDis = Vector3.Distance(Camera.main.transform.position, CameraPosition[TimeIdex]) / pathTime[0];
        currentDot = Quaternion.Angle(Camera.main.transform.rotation, CameraRotation[TimeIdex]) / pathTime[0];

        Camera.main.transform.position = CameraPosition[0];
        Camera.main.transform.rotation = CameraRotation[0];

        canMove = true;
        // Only fovChange[0] is used here, for both camera sets; it is restored in ClearBattleEnd,
        // not when the show ends.
        Camera.main.fieldOfView = fovChange[0];
       
    }

    private bool StartShowEnd = false;
    void Update()
    {
        if (canMove == true)
        {
            TimeTipCount += Time.deltaTime;
            // Pets are released before the movement block below, and the lists are cleared so that
            // block skips them from then on.
            if(TimeTipCount > EnemyDeadTime)
            {
                if(enemyBattlePet.Count > 0)
                {
                    for(int i = 0; i < enemyBattlePet.Count; i++)
                    {
                        enemyBattlePet[i].Release();
                    }
                    enemyBattlePet.Clear();
                }
            }
            if(TimeTipCount > MySideDeadTime)
            {
                if(AllBattlePet.Count > 0)
                {
                    for(int i = 0; i < AllBattlePet.Count; ++i)
                    {
                        AllBattlePet[i].Release();
                    }
                    AllBattlePet.Clear();
                }
            }

            // Once past AllSpendTime, every later frame returns here. Pets and camera stop moving,
            // and the camera keeps its restored position and angles, though not the field of view.
            if (TimeTipCount > AllSpendTime)
            {
                StartShowEnd = true;
                Camera.main.transform.position = BeginVector;
                Camera.main.transform.eulerAngles = BeginEuler;
                return;
            }
        }
        
        if (canMove == true)
        {
            if (AllBattlePet.Count > 0)
            {
                for (int i = 0; i < AllBattlePet.Count; i++)
                {
                    // Each pet counts down its own delay every frame. MyDelayTime must have an
                    // entry per own pet.
                    MyDelayTime[i] -= Time.deltaTime;

                    if (MyDelayTime[i] <= 0)
                    {
                        // The pet walks with AnimationStr[0] until within 0.1 of its goal, then
                        // switches to Idle only after the current clip has finished.
                        if (Vector3.Distance(AllBattlePet[i].m_ObjInstance.transform.position, myWantPoint[i]) > 0.1f)
                        {
                            if (!AllBattlePet[i].m_ObjInstance.GetComponent<Animation>().IsPlaying(AnimationStr[0]))
                            {
                                AllBattlePet[i].m_ObjInstance.GetComponent<Animation>().Play(AnimationStr[0]);
                            }
                            // MoveTowards advances at most MoveSpeed units per second and never
                            // overshoots the goal.
                            AllBattlePet[i].m_ObjInstance.transform.position = Vector3.MoveTowards(AllBattlePet[i].m_ObjInstance.transform.position, myWantPoint[i], Time.deltaTime * MoveSpeed);
                        }
                        else
                        {
                            if (!AllBattlePet[i].m_ObjInstance.GetComponent<Animation>().isPlaying)
                            {
                                AllBattlePet[i].m_ObjInstance.GetComponent<Animation>().Play("Idle");
                            }
                        }
                    }
                }
            }

            if(enemyBattlePet.Count > 0)
            {
                for (int i = 0; i < enemyBattlePet.Count; i++)
                {
                    enemyDelayTime[i] -= Time.deltaTime;

                    if (enemyDelayTime[i] <= 0)
                    {
                        if (Vector3.Distance(enemyBattlePet[i].m_ObjInstance.transform.position, enemyWantPoint[i]) > 0.1f)
                        {
                            if (!enemyBattlePet[i].m_ObjInstance.GetComponent<Animation>().IsPlaying(AnimationStr[0]))
                            {
                                enemyBattlePet[i].m_ObjInstance.GetComponent<Animation>().Play(AnimationStr[0]);
                            }
                            enemyBattlePet[i].m_ObjInstance.transform.position = Vector3.MoveTowards(enemyBattlePet[i].m_ObjInstance.transform.position, enemyWantPoint[i], Time.deltaTime * MoveSpeed);
                        }
                        else
                        {
                            if (!enemyBattlePet[i].m_ObjInstance.GetComponent<Animation>().isPlaying)
                            {
                                enemyBattlePet[i].m_ObjInstance.GetComponent<Animation>().Play("Idle");
                            }
                        }
                    }
                }
            }

        }
        
        if (canMove == true)
        {
            // On reaching the current point (within 0.1), the camera targets the next point with
            // speeds recomputed so that leg takes pathTime[TimeIdex] seconds. For example, 6 units
            // and 30 degrees over 3 seconds give 2 units/s and 10 degrees/s.
            if (TimeIdex < (pathTime.Count - 1) && Vector3.Distance(Camera.main.transform.position, CameraPosition[TimeIdex]) < 0.1f)
            {
                TimeIdex = TimeIdex + 1;
                currentDis = Vector3.Distance(Camera.main.transform.position, CameraPosition[TimeIdex]) / pathTime[TimeIdex];
                currentDot = Quaternion.Angle(Camera.main.transform.rotation, CameraRotation[TimeIdex]) / pathTime[TimeIdex];
            }

            // At the last point the camera stays put for the rest of the show.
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
    /// Restores the saved field of view, releases the own-side pets still alive, and destroys the
    /// scene immediately. Destroying this object runs OnDestroy, which clears Instance.
    /// </summary>
    public void ClearBattleEnd()
    {
        Camera.main.fieldOfView = BeginFov;
        if(AllBattlePet.Count > 0)
        {
            for(int i = 0; i < AllBattlePet.Count; i++)
            {
                AllBattlePet[i].Release();
            }
            AllBattlePet.Clear();
        }
        if (GOVictoryShow != null)
        {
            DestroyImmediate(GOVictoryShow);
            GOVictoryShow = null;
        }
        DestroyImmediate(this.gameObject);
    }

    /// <summary>
    /// Becomes true on the first frame after AllSpendTime has elapsed.
    /// </summary>
    public bool IsStarShowEnd()
    {
        return StartShowEnd;
    }
}
