/*
 * Wraps one spawned effect in a plain class. The constructor makes a logic GameObject that holds
 * an AutoDestroyComponent, and Create instantiates the effect prefab. Both objects are parented
 * under the effect manager's global object and kept across scene loads. The transform setters act
 * on that instance and do nothing before Create or after Release. SetAutoDelete starts a timer on
 * the logic component, and when it expires the component only raises the owner's CanBeDelete flag
 * without destroying anything. Release destroys both objects.
 */
using UnityEngine;

public class AutoDestroyComponent : MonoBehaviour
{
    public Effect Owner;

    private bool AutoDelete;

    public float Duration = 5;
    private bool IsStart;
    private float StartTime;

    private void Update()
    {
        if (IsStart && AutoDelete)
            if (Time.time > StartTime + Duration)
            {
                // The timer fires once, because clearing IsStart stops further checks until
                // SetAutoDelete is called again.
                Owner.CanBeDelete = true;
                IsStart = false;
            }
    }

    public void SetAutoDelete(float fDuration)
    {
        AutoDelete = true;
        Duration = fDuration;
        StartCount();
    }

    void StartCount()
    {
        if (AutoDelete)
        {
            IsStart = true;
            StartTime = Time.time;
        }
    }
}

public class Effect
{
    private GameObject GOLogic;
    private AutoDestroyComponent AutoDestroyComp;
    public GameObject Instance;

    public bool IsLoaded;
    public bool CanBeDelete;

    public float OriginalScale = 1.0f;

    public Effect()
    {
        GOLogic = new GameObject("EffectLogic");
        AutoDestroyComp = GOLogic.AddComponent("AutoDestroyComponent") as AutoDestroyComponent;
        // Update dereferences Owner when the timer expires, so this link has to exist before any
        // SetAutoDelete.
        AutoDestroyComp.Owner = this;
        GOLogic.transform.parent = GameApp.GetEffectManager().GOGolbal.transform;
        GameObject.DontDestroyOnLoad(GOLogic);
    }

    public Object Create(string ResName)
    {
        return Create(ResName, Vector3.zero, Quaternion.identity);
    }

    public Object Create(string ResName, Vector3 position, Quaternion rotation)
    {
        Object origin = null;
        // Uses a resource the effect manager already holds, or falls back to the general resource
        // manager; the prefab object is returned, not the new instance.
        if (GameApp.GetEffectManager().IsEffectResLoaded(ResName))
        {
            origin = GameApp.GetEffectManager().GetEffectResource(ResName);
        }
        else
        {
            origin = GameApp.GetResourceManager().GetResource(ResName);
        }
        Instance = GameObject.Instantiate(origin, position, rotation) as GameObject;
        Instance.transform.parent = GameApp.GetEffectManager().GOGolbal.transform;
        // Captures the prefab's x scale so SetScale values are relative: with an x scale of 2,
        // SetScale(1.5f) gives a uniform local scale of 3.
        OriginalScale = Instance.transform.localScale.x;
        IsLoaded = true;
        GameObject.DontDestroyOnLoad(Instance);
        return origin;
    }

    public void Release()
    {
        if (Instance != null)
        {
            // DestroyImmediate removes the objects now rather than at frame end, and nulling the
            // fields makes a second Release do nothing.
            GameObject.DestroyImmediate(Instance);
            Instance = null;
        }
        if (GOLogic != null)
        {
            GameObject.DestroyImmediate(GOLogic);
            GOLogic = null;
        }
    }

    public Vector3 GetPosition()
    {
        if (Instance == null)
            return Vector3.zero;
        return Instance.transform.position;
    }

    public void SetPosition(Vector3 v3Position)
    {
        if (Instance == null)
            return;
        Instance.transform.position = v3Position;
    }

    public void SetRotation(Quaternion quaRotation)
    {
        if (Instance == null)
            return;
        Instance.transform.rotation = quaRotation;
    }

    public void SetEulerAngles(Vector3 v3EulerAngles)
    {
        if (Instance == null)
            return;
        Instance.transform.eulerAngles = v3EulerAngles;
    }

    public Vector3 GetDir()
    {
        if (Instance == null)
            return Vector3.forward;
        return Instance.transform.forward;
    }

    public void SetDir(Vector3 v3Dir)
    {
        if (Instance == null)
            return;
        Instance.transform.forward = v3Dir;
    }

    public void SetScale(float fScale)
    {
        if (Instance == null)
        {
            return;
        }
        fScale *= OriginalScale;
        Instance.transform.localScale = new Vector3(fScale, fScale, fScale);
    }

    public void SetScale(Vector3 v3Scale)
    {
        if (Instance == null)
        {
            return;
        }
        // All three components are multiplied by the captured x scale only, so (1, 2, 1) with an x
        // scale of 2 becomes (2, 4, 2).
        v3Scale = v3Scale * OriginalScale;
        Instance.transform.localScale = v3Scale;
    }

    public void SetAutoDelete(float fDuration)
    {
        if (AutoDestroyComp == null)
            return;
        AutoDestroyComp.SetAutoDelete(fDuration);
    }
}
