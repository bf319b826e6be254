// Small replacement of NGUI 2.x's UISlider, written from the game's calls; not NGUI's code. It keeps its
// value (0..1) and tells onValueChange when it changes.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float val);

    [SerializeField] float rawValue = 1f;
    public OnValueChange onValueChange;

    public float sliderValue
    {
        get { return rawValue; }
        set
        {
            float before = rawValue;
            rawValue = Mathf.Clamp01(value);
            if (before != rawValue && onValueChange != null) onValueChange(rawValue);
        }
    }
}
