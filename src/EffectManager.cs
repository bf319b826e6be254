/*
 * Creates, tracks and releases Effect objects on a MonoBehaviour that Init gives a persistent
 * global GameObject. CreateEffect loads each effect from a path under LogicPrefab/Effect/ and
 * caches the first loaded resource for each full path, so IsEffectResLoaded and GetEffectResource
 * must be given that full path, prefix included. Ordinary effects are usually removed in two
 * steps: DeleteEffect or ClearAllEffects set CanBeDelete, and the next Update releases and drops
 * every flagged effect. Rune effects live in a separate per-position table and are released at
 * once by DeleteRuneEffect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//所有CreateEffect
public class EffectManager :  MonoBehaviour
{
    public GameObject GOGolbal = null;

    Dictionary<int, List<Effect>> DicDeathRuneEffect = new Dictionary<int, List<Effect>>();          //血量减少符文特效
    List<Effect> LstEffects = new List<Effect>();
    /// <summary>
    /// Scratch list reused by Update so LstEffects is not modified while it is being enumerated.
    /// </summary>
    List<Effect> DeleteGroupEffects = new List<Effect>();

    Dictionary<string, UnityEngine.Object> DicObjectLoadedPool = new Dictionary<string, UnityEngine.Object>();


	// Use this for initialization
    public void Init(GameObject go)
    {
        GOGolbal = go;
        // Keeps the global object alive across scene loads.
        GameObject.DontDestroyOnLoad(GOGolbal);
	}

    public Effect CreateEffect(string ResName)
    {
        return CreateEffect(ResName, Vector3.zero, Quaternion.identity);
    }

    public Effect CreateEffect(string ResName, Vector3 position, Quaternion rotation)
    {
        Effect effect = new Effect();
        UnityEngine.Object resource = effect.Create("LogicPrefab/Effect/" + ResName, position, rotation);

        // Only the first resource loaded for a path is cached; later creations of the same effect
        // do not replace it.
        if (!DicObjectLoadedPool.ContainsKey("LogicPrefab/Effect/" + ResName))
        {
            DicObjectLoadedPool.Add("LogicPrefab/Effect/" + ResName, resource);
        }

        LstEffects.Add(effect);
        return effect;
    }

    void Update()
    {
        foreach(Effect effect in LstEffects)
        {
            if(effect.CanBeDelete)
            {
                DeleteGroupEffects.Add(effect);
            }
        }

        if(DeleteGroupEffects.Count != 0)
        {
            foreach(Effect effect in DeleteGroupEffects)
            {
                effect.Release();
                LstEffects.Remove(effect);
            }

            DeleteGroupEffects.Clear();
        }
    }

    public void DeleteEffect(Effect effect, bool direct = false)
    {
        if (effect == null)
        {
            return;
        }
        // Deferred deletion leaves the release to the next Update; direct deletion releases now
        // and stops tracking the effect.
        if(!direct)
        {
            effect.CanBeDelete = true;
        }
        else
        {
            effect.Release();
            if (LstEffects.Contains(effect))
            {
                LstEffects.Remove(effect);
            }
        }
    }

    public void ClearAllEffects()
    {
        foreach (Effect effect in LstEffects)
        {
            effect.CanBeDelete = true;
        }

        // Special
        for (int i = 1; i < 7; i++ )
        {
            DeleteRuneEffect(i);
        }
    }

    public void AddRuneEffect(int pos, Effect effect)
    {
        // Several effects can share a position; they are appended to that position's list.
        if(DicDeathRuneEffect.ContainsKey(pos))
        {
            DicDeathRuneEffect[pos].Add(effect);
        }
        else
        {
            List<Effect> lst = new List<Effect>();
            lst.Add(effect);
            DicDeathRuneEffect.Add(pos, lst);
        }
    }

    public void DeleteRuneEffect(int pos)
    {
        if(DicDeathRuneEffect.ContainsKey(pos))
        {
            var countTemp = DicDeathRuneEffect[pos].Count;
            // Walks backwards so RemoveAt does not shift entries still to be visited; a position
            // that is absent does nothing.
            for (int i = countTemp - 1; i >= 0; i--)
            {
                DicDeathRuneEffect[pos][i].Release();
                DicDeathRuneEffect[pos].RemoveAt(i);
            }              
            DicDeathRuneEffect.Remove(pos);
        }
    }

    public bool IsEffectResLoaded(string ResName)
    {
        return DicObjectLoadedPool.ContainsKey(ResName);
    }

    public UnityEngine.Object GetEffectResource(string ResName) 
    {
        UnityEngine.Object resource = null;
        // A missing key logs a warning and returns null.
        if (!DicObjectLoadedPool.TryGetValue(ResName, out resource))
        {
            Debug.LogWarning("<GetEffectResource Failed>!");
        }
        return resource;
    }

}
