/*
 * Assigns an atlas from the rank database to a sprite on Awake, taking the sprite from this object
 * when none is set. ChoseAtlas 0 picks ChouJiangAtlas and any other value picks
 * ChouJiangTiaoAtlas. OnDestroy drops the atlas reference.
 */
using UnityEngine;

public class ChouJiangAtlasGo : MonoBehaviour {
    
    public UISprite me;
    public int ChoseAtlas;
	
	void Awake () {
        if (me == null)
        {
            me = this.gameObject.GetComponent<UISprite>();
        }
        if (me == null)
        {
            return;
        }
        if (ChoseAtlas == 0)
        {
            me.atlas = DBManager.GetDBRank().ChouJiangAtlas.GetComponent<UIAtlas>();
        }
        else
        {
            me.atlas = DBManager.GetDBRank().ChouJiangTiaoAtlas.GetComponent<UIAtlas>();
        }
    }


    void OnDestroy()
    {
        if (me != null)
        {
            me.atlas = null;
        }
        me = null;
    }
}
