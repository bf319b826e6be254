/*
 * Wraps a ready-made GameObject for exploration. The constructor parents it under the spawn point,
 * finds the first Animation in its hierarchy and starts it. Rotation and transparency calls act on
 * that instance until Release destroys it and clears the field. After that, those calls do nothing
 * and GetInstance returns null.
 */
using UnityEngine;

internal class ExploreObj : BaseExploreObject
{
    public GameObject mInstance;

    public ExploreObj(GameObject obj, Transform spawnPoints, Quaternion rotation)
        : base(spawnPoints)
    {
        if (null != mInstance)
        {
            GameObject.Destroy(mInstance);
            mInstance = null;
        }
        mInstance = obj;
        // The object follows the spawn point: its world position snaps to it, and the rotation
        // argument is applied relative to the spawn's orientation.
        mInstance.transform.parent = spawnPoints;
        mInstance.transform.position = spawnPoints.position;
        mInstance.transform.localRotation = rotation;
        
        // The Animation may sit on a child rather than on the root, so the whole hierarchy is
        // searched.
        Transform animComponent = FindAnimCompTrans(mInstance.transform);
        if( null != animComponent )
        {
            mAnimation = animComponent.gameObject.GetComponent<Animation>();
        }
        PlayDefaultAnim();
    }

    /// <summary>
    /// Depth-first pre-order search: the root is returned if it has an Animation; otherwise
    /// children are tried in index order, and the first match anywhere below is returned, or null
    /// if there is none.
    /// </summary>
    public static Transform FindAnimCompTrans(Transform tsRoot)
    {
        Animation animation = tsRoot.gameObject.GetComponent<Animation>();
        if (null != animation)
            return tsRoot;

        for (int i = 0; i < tsRoot.childCount; i++ )
        {
            Transform animComponentTrans = FindAnimCompTrans(tsRoot.GetChild(i));
            if (null != animComponentTrans)
            {
                return animComponentTrans;
            }
        }
        return null;
    }

    public override void Release()
    {
        GameObject.Destroy(mInstance);
        mInstance = null;
    }

    public override GameObject GetInstance()
    {
        return mInstance;
    }

    public override void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        if (null != mInstance)
        {
            mInstance.transform.RotateAround(point, axis, angle);
        }
    }

    public override void SetTransparent(float transparent, bool autoDestroy = false)
    {
        if (null != mInstance)
        {
            // Zero or a negative value hides the whole object instead of writing a value to its
            // materials.
            if (transparent <= 0)
            {
                mInstance.SetActive(false);
            }
            else
            {
                // Reactivating first makes a previously hidden object visible again before its
                // renderers are gathered and updated.
                mInstance.SetActive(true);
                // 遍历该mInstance下的所有skinmeshrenderer
                Object[] skinMeshRendererArr = mInstance.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
                for (int jj = 0; jj < skinMeshRendererArr.Length; ++jj)
                {
                    SkinnedMeshRenderer renderer = (SkinnedMeshRenderer)skinMeshRendererArr[jj];
                    for (int kk = 0; kk < renderer.materials.Length; ++kk)
                    {
                        renderer.materials[kk].SetFloat("_Transparent", transparent);
                    }
                }

                // 遍历该mInstance下的所有mesh render
                Object[] meshRendererArr = mInstance.GetComponentsInChildren(typeof(MeshRenderer));
                for (int jj = 0; jj < meshRendererArr.Length; ++jj)
                {
                    MeshRenderer renderer = (MeshRenderer)meshRendererArr[jj];
                    for (int kk = 0; kk < renderer.materials.Length; ++kk)
                    {
                        renderer.materials[kk].SetFloat("_Transparent", transparent);
                    }
                }
            }
        }

    }
}
