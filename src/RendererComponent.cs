/*
 * Controls how a Pet's model is drawn. SetVisible stores a flag and then switches every mesh and
 * skinned mesh renderer, plus the decal and pop-blood display, to match the Pet's combined
 * visibility. ChangeTex swaps the main textures on the first skinned mesh and saves the originals
 * once, and Reset restores them. MoveToTransparentQueue switches the shaders of the skinned
 * meshes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RendererComponent : IEventHandler 
{
    public bool Visible = true;
    private bool mbMtlModified = false;
    private List<UnityEngine.Texture> texOriginalList = new List<Texture>();

    public Pet Owner
    {
        get
        {
            return m_PsGameObject as Pet;
        }
    }

    public void SetVisible( bool value )
    {
        if (Owner.m_ObjInstance == null)
            return;

        // The flag is stored first because Owner.Visible reads it together with the skill
        // component's flag; the renderers follow that combined result, not this value alone.
        Visible = value;

        Component[] skinnedList = Owner.m_ObjInstance.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        foreach (SkinnedMeshRenderer skin in skinnedList)
        {
            skin.enabled = Owner.Visible();
        }

        Component[] meshList = Owner.m_ObjInstance.GetComponentsInChildren(typeof(MeshRenderer));
        foreach (MeshRenderer mesh in meshList)
        {
            mesh.enabled = Owner.Visible();
        }

        if (Owner.DecalComp != null)
        {
            Owner.DecalComp.SetVisible(Owner.Visible());
        }
        if (Owner.PopBloodComp != null)
        {
            Owner.PopBloodComp.SetVisible(Owner.Visible());
        }
    }

    public void ChangeTex(List<Texture2D> tex2DList)
    {
        SkinnedMeshRenderer renderer = Owner.m_ObjInstance.GetComponentInChildren<SkinnedMeshRenderer>();
 
        // Originals are captured only on the first call, so repeated swaps still restore the very
        // first textures.
        if (texOriginalList.Count == 0)
        {
            for (int i = 0; i < renderer.materials.Length; i++)
            {
                texOriginalList.Add(renderer.materials[i].mainTexture);
            }
        }

        for (int i = 0; i < renderer.materials.Length; ++i)
        {
            // Materials past the end of the list keep their current texture. Example: with 3
            // materials and 2 textures, the third is left alone.
            if (i + 1 > tex2DList.Count)
                continue;

            renderer.materials[i].mainTexture = tex2DList[i];
        }
    }

    public void Reset()
    {
        SkinnedMeshRenderer renderer = Owner.m_ObjInstance.GetComponentInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < renderer.materials.Length; i++)
        {
            // Reads the saved list by index, so ChangeTex must have run on this same renderer
            // first.
            renderer.materials[i].mainTexture = texOriginalList[i];
        }
    }

    public void MoveToTransparentQueue()
    {
        if (Owner.m_ObjInstance == null)
            return;

        // Loaded from Resources on each call and applied to every skinned mesh material except the
        // two additive shaders.
        Shader shader = Resources.Load("Shaders/Diffuse_PostQueue") as Shader;
        Component[] skinnedList = Owner.m_ObjInstance.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        foreach (SkinnedMeshRenderer skin in skinnedList)
        {
            for (int i = 0; i < skin.materials.Length; ++i)
            {
                // 加法的不能改，要不显示就不对了
                if (skin.renderer.materials[i].shader.name.Equals("Particles/Additive") ||
                    skin.renderer.materials[i].shader.name.Equals("Effects/FX/MaskAdd"))
                    continue;

                skin.renderer.materials[i].shader = shader;
            }
        }
    }
}
