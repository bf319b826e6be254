/*
 * Switches this object's UISprite to a numbered sprite name.
 */
using UnityEngine;

public class FlashSprAni : MonoBehaviour {

	public void SetOn (int Num) {
        gameObject.GetComponent<UISprite>().spriteName = "raceguangyun" + Num.ToString();
	}
	
}
