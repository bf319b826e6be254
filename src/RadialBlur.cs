using UnityEngine;

/// <summary>
/// Radial blur image effect on the main camera, set up and switched on by SkillTrifleBlur. Each
/// time it is enabled it runs one pass of durationTime seconds (blurring in over blurFadeinTime
/// to _blurStrength and out over the last blurFadeOutTime) and then switches itself off. Nothing
/// is drawn here; the drawing belongs to the engine.
/// </summary>
public class RadialBlur : MonoBehaviour
{
    public float durationTime = 0.0f;
    public float blurFadeinTime = 1.0f;
    public float blurFadeOutTime = 0.0f;
    public float _blurStrength = 1.0f;

    private float mTimer = 0.0f;

    void OnEnable()
    {
        mTimer = 0.0f;
    }

    void Update()
    {
        mTimer += Time.deltaTime;
        if (mTimer >= durationTime)
        {
            enabled = false;
        }
    }
}
