/*
 * Represents one pet card. The constructor looks up its static data by id, and Create builds the
 * model, attaches components through AddComponent and indexes named child nodes. The Release
 * methods tear these down again. Components reach the model through m_ObjInstance and call back
 * into OnGround, SetOnGround, Visible and GetDummyNode. Stats are split between PropertyValue,
 * computed from the static data, and FightProperty, which tracks replayed battle values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Pet : PsGameObject
{
    // 组件 
    public RendererComponent RendererComp;
    public AnimationComponent AnimationComp;
    public ModelScaleComponent ScaleComp;
    public DecalComponent DecalComp;
    public SkillComponent SkillComp;
    public MovementComponent MovementComp;
    public RotateComponent RotateComp;
    public PsFsm FsmComp;
    public PetPopBlood PopBloodComp;

    public DBPetData DBData;
    public int ServerPetPos; // 服务器上卡牌位置，1-n
    public bool CanBeDelete = false; // 在服务器上被删除了，客户端需要处理的卡牌
    public PetFightPropertyComponent FightProperty = new PetFightPropertyComponent();
    public PetPropertyValue PropertyValue = new PetPropertyValue();

    public uint Level;
    public uint CurExp;
    public byte BreakThroughNum;
    public bool IsCaptain;  // 队长卡牌

    public byte uFirstSkillUpCount;//记录技能操作到玩家技能
    public byte uSecondSkillUpCount;//记录队长技到玩家技能
    public byte uThirdSkillUpCount;//记录角色技能操作到玩家技能

    public int m_iBattledLocation = -1;     // 该宠物出战时的位置
    public Dictionary<string, Transform> DicDummyNode = new Dictionary<string, Transform>();    // 节点信息

    public string SquarePos = string.Empty;    // 在广场当前的位置

    public Pet(int dbID, ulong uniqueID = 0)
    {
        // These are set before the data lookup, so they hold even when the lookup fails and the
        // constructor returns early.
        m_NetObjectID = uniqueID;

        Level = 0;
        CurExp = 0;
        m_iBattledLocation = -1;

        // 客户端数据
        DBData = DBManager.GetDBPet().GetPetData(dbID);  // 不同缓存这个
        if (DBData == null)
        {
            Debug.LogWarning("<CreatePet Error> Pet.DBID not exist, dbid = " + dbID);
            // On a missing id, DBData stays null and PropertyValue.Owner stays unset, so
            // CreateInstance later builds no model.
            return;
        }
        PropertyValue.Owner = this;
    }
    public bool isInGroupData()//判定该宠物是否在情报中使用
    {
        // Scans every group in GroupData.myGroupData for this pet's network id and stops at the
        // first match.
        foreach (KeyValuePair<int, SingleGroup> tmpGroup in GroupData.myGroupData)
        {
            if (tmpGroup.Value.thisTeamPetLi.Contains(m_NetObjectID))
            {
                return true;
            }
        }
        return false;
    }
    public uint PlusLevel()
    {
        if (Level == 100)
            return Level;
        // Example: Level 50 returns 49, while level 100 returns 100 unchanged.
        return Level - 1;
    }
    public bool Create()
    {
        // The order matters: components need m_ObjInstance, and the node scan needs the model's
        // child hierarchy. Create returns true even if the model failed to load, in which case
        // InitComponent and GetDummyInfo do nothing.
        CreateInstance();
        InitComponent();
        GetDummyInfo();
        return true;
    }

    public void CreateInstance(GlobalSetting.Layer layer = GlobalSetting.Layer.NONE)
    {
        if (m_ObjInstance != null)
        {
            // An existing model is destroyed at once, so a rebuild does not leave the old instance
            // in the scene.
            GameObject.DestroyImmediate(m_ObjInstance);
            m_ObjInstance = null;
        }
        //创建GameObject instance 并完成初始化
        if (DBData != null)
        {
            UnityEngine.Object objGameObject = GameApp.GetResourceManager().Load("LogicPrefab/Pet/" + DBData.ModelName);
            if (objGameObject == null)
            {
                Debug.LogWarning("The pet you want to load is null! Please check " + DBData.ModelName);
                return;
            }

            m_ObjInstance = GameObject.Instantiate(objGameObject) as GameObject;
        }

        if (m_ObjInstance != null)
        {
            // The renderer component is added here rather than in InitComponent, so it exists
            // whenever a model exists, even if only CreateInstance is called.
            RendererComp = AddComponent("RendererComponent") as RendererComponent;

            //指定层
            if (layer != GlobalSetting.Layer.NONE)
            {
                // GetComponentsInChildren includes the root itself but skips inactive children, so
                // inactive objects keep their layer.
                Transform[] allChildTransforms = m_ObjInstance.GetComponentsInChildren<Transform>();
                foreach (Transform r in allChildTransforms)
                {
                    r.gameObject.layer = (int)layer;
                }
            }
        }
    }

    private void InitComponent()
    {
        if (m_ObjInstance == null)
            return;

        AnimationComp = AddComponent("AnimationComponent") as AnimationComponent;
        ScaleComp = AddComponent("ModelScaleComponent") as ModelScaleComponent;
        DecalComp = AddComponent("DecalComponent") as DecalComponent;
        DecalComp.Init();
        MovementComp = AddComponent("MovementComponent") as MovementComponent;
        RotateComp = AddComponent("RotateComponent") as RotateComponent;
        FsmComp = AddComponent("PsFsm") as PsFsm;
        // The state machine must be initialised before the idle state is set.
        FsmComp.Init("FSM");
        FsmComp.SetState("StateIdle");

        SkillComp = AddComponent("SkillComponent") as SkillComponent;
        PopBloodComp = AddComponent("PetPopBlood") as PetPopBlood;
    }

    public override void Release()
    {
        // 清除挂接点
        if (DicDummyNode != null)
        {
            DicDummyNode.Clear();
            DicDummyNode = null;
        }

        if (DecalComp != null)
        {
            DecalComp.Release();
            DecalComp = null;
        }

		if( PopBloodComp != null )
		{
			PopBloodComp.Release();
			PopBloodComp = null;
		}

        base.Release();
    }

    public void ReleaseImmediately()
    {
        // 清除挂接点
        if (DicDummyNode != null)
        {
            DicDummyNode.Clear();
            DicDummyNode = null;
        }

        if (DecalComp != null)
        {
            DecalComp.Release();
            DecalComp = null;
        }

        if (PopBloodComp != null)
        {
            PopBloodComp.Release();
            PopBloodComp = null;
        }

        // Unlike Release, this destroys the model right away with DestroyImmediate.
        if(m_ObjInstance != null)
        {
            GameObject.DestroyImmediate(m_ObjInstance);
            m_ObjInstance = null;
        }
    }

    public void AttachToSquare(Transform trans)
    {
        if (m_ObjInstance == null || trans == null)
            return;

        SquarePos = trans.name;
        // Parenting to a square slot and resetting local position and rotation puts the model
        // exactly on that slot; the scale comes from the static data.
        m_ObjInstance.transform.parent = trans;
        m_ObjInstance.transform.localPosition = Vector3.zero;
        m_ObjInstance.transform.localScale = new Vector3(DBData.Scale, DBData.Scale, DBData.Scale);
        m_ObjInstance.transform.localRotation = Quaternion.identity;
    }

    public Transform GetDummyNode(string dummyName)
    {
        Transform outTransform = null;
        if (m_ObjInstance != null)
        {
            // Unknown names fall back to the model root; with no model the result is null.
            if (!DicDummyNode.TryGetValue(dummyName, out outTransform))
            {
                return m_ObjInstance.transform;
            }
        }
        return outTransform;
    }

    public Vector3 GetFaceDir()
    {
        if (m_ObjInstance == null || m_ObjInstance.transform == null)
            return Vector3.forward;

        return m_ObjInstance.transform.forward;
    }

    public Vector3 GetEulerAngles()
    {
        // With no model this returns (0,0,1).
        if (m_ObjInstance == null || m_ObjInstance.transform == null)
            return Vector3.forward;

        return m_ObjInstance.transform.eulerAngles;
    }

    public bool OnGround()
    {
        // With no model this reports the pet as on the ground, which lets MovementComponent end a
        // vertical move.
        if (m_ObjInstance == null)
            return true;

        float battlePosY = GameApp.GetScenesManager().GetBattleAreaPosition().y;
        return (m_ObjInstance.transform.position.y <= battlePosY);
    }

    public void SetOnGround()
    {
        if (m_ObjInstance == null)
            return;

        Vector3 newPos = m_ObjInstance.transform.position;
        float battlePosY = GameApp.GetScenesManager().GetBattleAreaPosition().y;
        newPos.y = battlePosY;
        m_ObjInstance.transform.position = newPos;
    }

    /// <summary>
    /// 把需要获取挂接点的信息全都填到 DicDummyNode 里面
    /// 这部操作只需要执行一次，只有在创建Instance之后才能执行
    /// </summary>
    protected void GetDummyInfo()
    {
        if (m_ObjInstance == null)
            return;

        if (DicDummyNode != null)
        {
            DicDummyNode.Clear();
        }
        // Only the model's direct children are passed in; FindNode recurses through the rest and
        // builds slash-separated paths such as "Body/Dummy_Hand".
        foreach (Transform i in m_ObjInstance.transform)
        {
            FindNode(i.name, i.transform);
        }
    }

    private void FindNode(string strPath, Transform transform)
    {
        if (strPath.Contains("Dummy_") || strPath.Contains("Fx_"))
        {
            string tempStr = strPath.Replace(' ', '.');
            // Keeps the text after the last slash, with spaces turned into dots. Example:
            // "Root/Dummy_L Hand" gives the key "Dummy_L.Hand".
            tempStr = tempStr.Substring(tempStr.LastIndexOf('/') + 1, tempStr.Length - tempStr.LastIndexOf('/') - 1);

            // This second test drops paths where only an ancestor matched, such as "Dummy_A/Bone".
            if (tempStr.Contains("Dummy_") || tempStr.Contains("Fx_"))
            {
                // The first node found with a given name is kept and later duplicates are ignored.
                if (!DicDummyNode.ContainsKey(tempStr))
                {
                    DicDummyNode.Add(tempStr, transform);
                }
            }
        }

        if (transform.childCount != 0)
        {
            foreach (Transform c in transform)
            {
                FindNode(strPath + "/" + c.name, c.transform);
            }
        }
    }

    public bool IsCreated()
    {
        return m_ObjInstance != null;
    }

    public bool Visible()
    {
        // Needs both SkillComp and RendererComp to have been added; if either flag is false, the
        // pet counts as hidden.
        if (SkillComp.Visible == false)
            return false;
        if (RendererComp.Visible == false)
            return false;

        return true;
    }

    public bool IsSelf()
    {
        if (m_ObjInstance == null || m_ObjInstance.transform.parent == null)
            return true;

        // With no model or no parent, the pet counts as self; otherwise a parent name containing
        // an uppercase "A" marks this side.
        return m_ObjInstance.transform.parent.name.Contains("A");
    }
}
