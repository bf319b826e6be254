/*
 * Keeps a shadow prefab instance under its owner. Init loads it, instantiates it and places it;
 * Update copies the owner's x and z into it on each call and pins y; Release destroys it.
 * SetVisible and ScaleDecal act on the same instance, so they only take effect between Init and
 * Release.
 */
using System;
using UnityEngine;

/// <summary>
/// 贴花组件
/// </summary>
public class DecalComponent : IEventHandler
{
    // 贴花实例
    private GameObject DecalIns = null;

    public PsGameObject Owner
    {
        get
        {
            return m_PsGameObject;
        }
    }

    public void Init()
    {
        UnityEngine.Object shadowPrefab = GameApp.GetResourceManager().Load("LogicPrefab/Other/Shadow");
        // The `as` cast yields null if the loaded asset is not a GameObject, and later position
        // updates are then skipped.
        DecalIns = GameObject.Instantiate(shadowPrefab) as GameObject;

        UpdatePos();
    }

    public GameObject GetGameObject()
    { return DecalIns; }

    public void ScaleDecal(float scale)
    {
        DecalIns.transform.localScale = new Vector3(scale, scale, scale);
    }

    void Update()
    {
        if (DecalIns == null)
            return;

        UpdatePos();
    }

    private void UpdatePos()
    {
        if (DecalIns == null)
            return;

        Vector3 pos = DecalIns.transform.position;
        pos.x = Owner.GetPosition().x;
        pos.y = 0.1f; // 防止贴花与地面的其他贴图抢占深度
        pos.z = Owner.GetPosition().z;
        
        DecalIns.transform.position = pos;
    }

    public void Release()
    {
        if(DecalIns != null)
        {
            GameObject.Destroy(DecalIns);
            DecalIns = null;
        }
    }

    public void SetVisible( bool value )
    {
        // Returns without change when either the owner's model or the decal is missing, so a
        // visibility set before Init is not applied later.
        if (Owner.m_ObjInstance == null || DecalIns == null)
            return;

        DecalIns.SetActive( value );
    }
}
