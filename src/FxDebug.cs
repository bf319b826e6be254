using UnityEngine;

public class FxDebug : MonoBehaviour {
	public GameObject _fx_pref;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI() {
        if (GUI.Button(new Rect(0, 0, 100, 50), "play"))
        {
            if (_fx_pref != null)
            {
                // Each click spawns another copy at the world origin. It bypasses
                // EffectsController, so nothing here tracks or removes it.
                Instantiate(_fx_pref, Vector3.zero, Quaternion.identity);
            }
        }
    }
}
