/*
 * Sets this object's UISprite to a name built from ChouJiangText.NiuDanState. SetAnimation
 * restores white color and restarts the TweenScale. SetOffset with 1 dims the sprite to half grey,
 * and other values keep the current color.
 */
using UnityEngine;

public class NiuDanTexAni : MonoBehaviour {

    public UISprite me;

    void Awake()
    {
        
        me = GetComponent<UISprite>();
    }

    private float delaySecond;

    public void SetAnimation(float Second, float speed)
    {
        me.color = Color.white;
        me.spriteName = "NiuDan" + ChouJiangText.NiuDanState.ToString();
        gameObject.GetComponent<TweenScale>().enabled = true;
        gameObject.GetComponent<TweenScale>().Reset();

    }

    public void SetOffset(int Num)
    {
        if (Num == 1)
        {
            me.color = new Color(0.5f, 0.5f, 0.5f, 255);
        }
        me.spriteName = "NiuDan" + ChouJiangText.NiuDanState.ToString();
    }
}
