/*
 * Scrolls this object's UITexture vertically through uvRect at Speed per second, finding the
 * texture lazily and wrapping the offset from above 5 back to −0.75.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class HighRankUV : MonoBehaviour {
	private UITexture me;

	private float TimeTire;

	public float Speed = 1f;

	private void Update()
	{
		if (this.me == null && base.gameObject.GetComponent<UITexture>())
		{
			this.me = base.gameObject.GetComponent<UITexture>();
		}
		if (this.me != null)
		{
			this.TimeTire += Time.deltaTime * this.Speed;
			this.me.uvRect = new Rect(0f, this.TimeTire, 1f, 1f);
			if (this.TimeTire > 5f)
			{
				this.TimeTire = -0.75f;
			}
		}
	}

	private void OnDestroy()
	{
		this.me = null;
	}
}
