/*
 * Hides or shows scene geometry and character renderers in the battle view. LayerManagerInit runs
 * on a lazily created shared instance and caches the transforms under the object named "Scene" and
 * the current skybox. showLayer later moves those objects between layers 9 and 0 and changes bit 9
 * of the main camera's culling mask.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayerManager
{
    Material skyMat;
    Transform[] sceneTrans;
    private GameObject Scene;
    public static LayerManager M_Instance;

    public LayerManager()
    {

    }

    /// <summary>
    /// Creates the shared instance on the first call and returns that same instance on later calls.
    /// </summary>
    public static LayerManager Instance()
    {
        if(M_Instance == null) { M_Instance = new LayerManager(); }
        return M_Instance;
    }

    /// <summary>
    /// Must run before showLayer, or sceneTrans is null there. The transforms are captured once, so
    /// objects added under Scene later are not moved.
    /// </summary>
    public void LayerManagerInit()
    {
        sceneTrans = GameObject.Find("Scene").GetComponentsInChildren<Transform>();
        skyMat = RenderSettings.skybox;
    }
    /// <summary>
    /// 调用显示层关闭或开启
    /// </summary>
    /// <param name="tempLayer">显示层级类型枚举</param>
    /// <param name="pet">关闭角色用到的角色属性集合</param>
    /// <param name="isActive">开启或关闭</param>
    /// <param name="fadeSecond">预留淡出淡入效果时间</param>
    public void showLayer(ShowLayer tempLayer,List<Pet> pet ,bool isActive, float fadeSecond)
    {
        if (!isActive) //关闭显示
        {
            // Only Scene and character are handled; any other ShowLayer value changes nothing.
            switch(tempLayer)
            {
                case ShowLayer.Scene:
                    RenderSettings.skybox = null;
                    foreach(Transform tran in sceneTrans)
                    {
                        tran.gameObject.layer = 9;
                    }
                    // Clearing bit 9 stops the main camera drawing everything just moved to layer
                    // 9; for example, mask 0x3FF becomes 0x1FF.
                    Camera.main.cullingMask &= ~(1 << 9);
                    break;
                case ShowLayer.character:
                    foreach(Pet tempPet in pet)
                    {
                        tempPet.RendererComp.SetVisible(false);
                    }
                    break;
            }
        }
        else
        {
            switch(tempLayer)
            {
                case ShowLayer.Scene:
                    RenderSettings.skybox = skyMat;
                    foreach (Transform tran in sceneTrans)
                    {
                        tran.gameObject.layer = 0;
                    }
                    // XOR flips bit 9, so after a hide has cleared it, this sets it again; for
                    // example, 0x1FF becomes 0x3FF.
                    Camera.main.cullingMask ^= 1 << 9;
                    break;

                case ShowLayer.character:
                    foreach (Pet tempPet in pet)
                    {
                        tempPet.RendererComp.SetVisible(true);
                    }
                    break;
            }
        }
    }
   
}
