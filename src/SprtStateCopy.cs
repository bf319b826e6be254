/*
 * Each frame, when both are set, copies the texture's position with z lowered by one, its scale
 * times scaleFactor, and its alpha onto the sprite.
 */
using UnityEngine;

public class SprtStateCopy : MonoBehaviour
{
    public UITexture texCopyTarget;
    public UISprite sprtSelf;
    public float scaleFactor = 0.9f;

	void Update ()
	{
        if (null != texCopyTarget && null != sprtSelf)
        {
            Vector3 v3 = texCopyTarget.transform.localPosition;
            v3.z--;
            sprtSelf.transform.localPosition = v3;
            sprtSelf.transform.localScale = texCopyTarget.transform.localScale * scaleFactor;
            sprtSelf.alpha = texCopyTarget.alpha;
        }
    }
}
