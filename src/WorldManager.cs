/*
 * Holds the pets in a dictionary keyed by integer position and removes them either at once or on
 * the next frame. DeletePet only flags a pet, and Update then releases each flagged pet and drops
 * its key. DeletePetImmediately, and AddPet when it replaces a pet, release at once. The class
 * also creates the main role from login data. In OnGUI it draws a debug overlay with the last few
 * pushed log lines and, when resource debugging is on, counts of loaded Unity objects plus a
 * save-and-compare view that ranks object types by how much their count grew.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class WorldManager : MonoBehaviour
{
    /// <summary>
    /// AddPet keeps at most one pet per position key.
    /// </summary>
    public Dictionary<int, Pet> DicPet = new Dictionary<int, Pet>();
    public MainRole m_MainRole;
    private List<int> LstPetDelete = new List<int>();

    // debug
    Queue<string> mStrLogs = new Queue<string>();

    public void Init()
    {
    }

    // whole game, all pet are be manager by WorldManager DicPet
    // every frame flash
    // when release it, CanBeDelete turn to flag
    private void Update()
    {
        // can be delete
        foreach (KeyValuePair<int, Pet> petEntry in DicPet)
        {
            // Keys are gathered first and removed in a second loop, because removing from DicPet
            // inside a foreach over it would make the enumerator throw.
            if (petEntry.Value.CanBeDelete)
            {
                this.LstPetDelete.Add(petEntry.Key);
                petEntry.Value.Release();
            }
        }

        if (LstPetDelete.Count != 0)
        {
            foreach (int pos in LstPetDelete)
            {
                this.DicPet.Remove(pos);
            }
            // Cleared so that the next frame starts with an empty list.
            this.LstPetDelete.Clear();
        }
    }

    public void CreateMainRole(TNtyLoginInitInfor roledata)
    {
        m_MainRole = new MainRole();
        m_MainRole.Create(roledata);
    }

    /// <summary>
    /// A pet already at pos is released and removed at once before the add, so Dictionary.Add does
    /// not throw on a duplicate key. The warnings below fire only if the key is still present after
    /// that call.
    /// </summary>
    public void AddPet(int pos, Pet pet)
    {
        // avoid situation that pet not be release where equal one in DicPet (temporary)
        if (DicPet.ContainsKey(pos))
            this.DeletePetImmediately(pos);

        if (DicPet.ContainsKey(pos))
        {
            Debug.LogWarning("addpet " + pos + pet.m_ObjInstance.name + "\n");
            Debug.LogWarning("have " + DicPet[pos].m_ObjInstance.name);
        }
        DicPet.Add(pos, pet);
    }

    /// <summary>
    /// mark delete flag, release in world manager "Update"
    /// </summary>
    /// <param name="pos"></param>
    public void DeletePet(int pos)
    {
        Pet pet = null;
        if (DicPet.TryGetValue(pos, out pet))
        {
            // A missing position is ignored. A flagged pet stays in DicPet until the next Update
            // releases and removes it.
            pet.CanBeDelete = true;
        }
    }

    /// <summary>
    /// directly release
    /// </summary>
    /// <param name="pos"></param>
    public void DeletePetImmediately(int pos)
    {
        Pet pet = null;
        if (DicPet.TryGetValue(pos, out pet))
        {
            // Unlike DeletePet, this releases the pet and removes it in the same call.
            pet.ReleaseImmediately();
            DicPet.Remove(pos);
        }
    }

    public Pet GetPet(int pos)
    {
        Pet pet = null;

        // Returns null when no pet is at pos.
        DicPet.TryGetValue(pos, out pet);

        return pet;
    }

    public Pet GetPetByParentName(string name)
    {
        // A linear scan in which the first pet whose instance's parent has the given name wins.
        // Dictionary order is not defined, so with two matches either may be returned.
        foreach (Pet pet in DicPet.Values)
        {
            if (pet.m_ObjInstance.transform.parent.name.Equals(name))
            {
                return pet;
            }
        }
        return null;
    }

    // directly release!
    public void ClearAllPet()
    {
        // Calls Release on each pet and empties the dictionary at once, without waiting for
        // Update.
        foreach (KeyValuePair<int, Pet> petEntry in DicPet)
        {
            petEntry.Value.Release();
        }
        DicPet.Clear();
    }

    public void PushLogText(string strLog)
    {
        // 记日志
        if (this.mStrLogs.Count > 5)
        {
            // Keeps at most six lines: when the queue holds six, a new push first drops the
            // oldest, bringing the count to 5, and then adds the new line.
            this.mStrLogs.Dequeue();
        }

        this.mStrLogs.Enqueue(strLog);
    }

    // ----- debug focus -----
    private void OnGUI()
    {
        if (GameApp.Instance().ShowDebug)
        {
            // log on window
            GUIStyle style = new GUIStyle();
            style.fontSize = 24;
            style.normal.textColor = new Color(1, 1, 1, 1f);

            ExploreScene sc = GameApp.GetScenesManager().GetExploreScene() as ExploreScene;
            if (sc != null)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("Monsters in Queue: " + sc.GetExtraDataInfo().mMonsterBaseInfos.Count, style);
                GUILayout.EndHorizontal();
            }

            foreach (string logLine in mStrLogs)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(logLine, style);
                GUILayout.EndHorizontal();
            }
        }

        if (GameApp.Instance().ShowResourceDebug)
        {
            // resource count
            GUI.color = Color.red;
            GUILayout.BeginHorizontal();
            GUILayout.Label("All " + Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object)).Length);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("GameObjects " + Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Textures " + Resources.FindObjectsOfTypeAll(typeof(Texture)).Length);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Materials  " + Resources.FindObjectsOfTypeAll(typeof(Material)).Length);
            GUILayout.EndHorizontal();

            // resource compare
            GUI.color = Color.green;
            GUILayout.BeginHorizontal();
            // Save snapshots the per-type counts into dicSavePointData, which the ref call creates
            // on first use, and records the total.
            if (GUILayout.Button("Save"))
            {
                this.savePointResourceCount = this.SaveResouceInfoToDic(ref this.dicSavePointData);
            }
            // The compare view is offered only after a save exists.
            if (dicSavePointData == null)
            {
                GUILayout.Label("No Saved Data.");
            }
            else if (GUILayout.Button("Compare view"))
            {
                this.isCompareMessageShow = !this.isCompareMessageShow;
            }
            GUILayout.EndHorizontal();
            if (this.isCompareMessageShow && dicSavePointData != null)
            {
                Dictionary<string, int> currData = new Dictionary<string, int>();
                int currCount;

                // save
                currCount = this.SaveResouceInfoToDic(ref currData);

                // Each OnGUI pass while the view is shown takes a fresh snapshot, compares it with
                // the saved one and lists the three types with the largest growth.
                List<KeyValuePair<string, int>> lstSortedCompareData = GetSortedCompareResult(dicSavePointData, currData);

                GUILayout.BeginHorizontal();
                GUILayout.Label("Total Resource Count Increased:" + (currCount - savePointResourceCount));
                GUILayout.Label("Save Point: " + savePointResourceCount + " Current: " + currCount);
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Top 3 Increased Resource Detail:");
                GUILayout.EndHorizontal();

                for (int i = 0; i < 3; ++i)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Label(lstSortedCompareData[i].Key + " ： " + lstSortedCompareData[i].Value);
                    GUILayout.EndHorizontal();
                }
            }
        }
    }

    bool isCompareMessageShow = false;
    Dictionary<string, int> dicSavePointData = null;
    int savePointResourceCount = 0;
    /// <summary>
    /// Counts every loaded object by its full type name, so 120 Texture2D objects give
    /// "UnityEngine.Texture2D" mapped to 120. It reuses the passed dictionary or creates one
    /// through ref, and returns the total object count.
    /// </summary>
    private int SaveResouceInfoToDic(ref Dictionary<string, int> dic)
    {
        if (dic != null)
            dic.Clear();
        else
            dic = new Dictionary<string, int>();

        UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object));
        string name;
        for (int i = 0, length = objs.Length; i < length; ++i)
        {
            name = objs[i].GetType().ToString();
            if (dic.ContainsKey(name))
            {
                dic[name]++;
            }
            else
            {
                dic[name] = 1;
            }
        }
        return objs.Length;
    }

    /// <summary>
    /// For each type in the current snapshot the value is the current count minus the saved count,
    /// with 0 used for types missing from the save. Saved 10 and current 14 give 4, and a new type
    /// with 3 gives 3. Types found only in the save are not listed. The list is sorted with the
    /// largest increase first.
    /// </summary>
    private List<KeyValuePair<string, int>> GetSortedCompareResult(Dictionary<string, int> saveData, Dictionary<string, int> currData)
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();

        List<KeyValuePair<string, int>> lst = null;

        int iNum = 0;
        foreach (KeyValuePair<string, int> _pair in currData)
        {
            if (saveData.ContainsKey(_pair.Key))
            {
                iNum = saveData[_pair.Key];
            }
            else
            {
                iNum = 0;
            }

            dic.Add(_pair.Key, _pair.Value-iNum);
        }

        //从大到小排序 
        lst = new List<KeyValuePair<string, int>>(dic);
        lst.Sort(delegate(KeyValuePair<string, int> a, KeyValuePair<string, int> b)
        {
            return b.Value.CompareTo(a.Value);
        });

        return lst;
    }
}
