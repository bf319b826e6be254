// Small replacement of NGUI 2.x's SpringPosition, written from the game's calls; not NGUI's code. It moves
// the object's local position toward target over simulated time (faster with a larger strength).
using UnityEngine;

public class SpringPosition : IgnoreTimeScale
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        float delta = UpdateRealTimeDelta();
        Transform trans = transform;
        trans.localPosition = Vector3.Lerp(trans.localPosition, target, Mathf.Clamp01(strength * delta));
        if ((trans.localPosition - target).magnitude < 0.01f)
        {
            trans.localPosition = target;
            enabled = false;
        }
    }

    /// <summary>The SpringPosition of go (added when missing), set moving to pos.</summary>
    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
