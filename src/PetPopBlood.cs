/*
 * Shows a floating damage or heal number, or a dodge icon, above a pet. InitOrUpdate builds the
 * display once from the battle window's template and parents it under the UI camera's Anchor. It
 * ties the display to the pet's Dummy_Top node and loads the red and green number fonts; later
 * calls only reposition it. SetBloodNum then fills the label or icon and restarts the Child
 * animation, so InitOrUpdate or OnResLoaded must run first. Release destroys the display, so the
 * next InitOrUpdate builds a new one.
 */
using UnityEngine;

public class PetPopBlood : IEventHandler
{
    GameObject goBlood;

    UILabel labelDefault;
    UISprite sprite;
    UnityEngine.Animation aniDefault;

    UIFont redFont;
    UIFont greenFont;

    //目标偏移位置
	public Vector2 offset = new Vector2(0, 0);

    //专门为了掉血数字，写的，实际就是显示一个伤害值的数字在目标头顶
    public void SetBloodNum(int num, string prefix = "", ePopBloodType type = ePopBloodType.Default)
    {
        // Zero counts as positive, so 0 shows as "+0" in the green font.
        string forbidIcon = string.Empty;
        if (num < 0)
        {
            forbidIcon = "-";
        }
        else
        {
            forbidIcon = "+";
        }

        // Recovers the label from the fixed Child/Label path if it isn't cached; with no display
        // nothing is shown.
        if(labelDefault == null)
        {
            if (goBlood == null)
                return;
            labelDefault = goBlood.transform.Find("Child/Label").gameObject.GetComponent<UILabel>();
        }

        if (type == ePopBloodType.Default)
        {
            if (num < 0)
                labelDefault.font = redFont;
            else
                labelDefault.font = greenFont;

            // The label's left pivot and the icon's right pivot, both at the origin, put them side
            // by side. The icon name follows the sign of num.
            if (prefix.Equals("ATK"))
            {
                labelDefault.pivot = UIWidget.Pivot.Left;
                sprite.enabled = true;
                sprite.spriteName = num < 0 ? "gongjihongse" : "gongjilvse";
                sprite.pivot = UIWidget.Pivot.Right;
                sprite.transform.localPosition = Vector3.zero;
            } else
            {
                sprite.enabled = false;
                labelDefault.pivot = UIWidget.Pivot.Center;
            }
            labelDefault.transform.localPosition = new Vector3(0, 0, -1);

            // The sign is already in forbidIcon, so the magnitude follows it: -35 shows "-35" in
            // red, 12 shows "+12" in green.
            num = Mathf.Abs(num);
            labelDefault.enabled = true;
            labelDefault.text = forbidIcon + num.ToString();

        } else if (type == ePopBloodType.Dodge) {
            labelDefault.enabled = false;
            sprite.enabled = true;
            sprite.spriteName = "shanbihongse";
            sprite.pivot = UIWidget.Pivot.Center;
            sprite.transform.localPosition = Vector3.zero;
        }


        // Stopping first restarts the pop from its first frame when a new value arrives
        // mid-animation.
        if (aniDefault.isPlaying)
            aniDefault.Stop();
        aniDefault.Play();

    }

    public void InitOrUpdate()
    {
        if (goBlood != null)
        {
            ResetPos();
            return;
        }

        Pet pet = m_PsGameObject as Pet;
        Transform targetTrans = pet.GetDummyNode("Dummy_Top");
        
        BattleWnd wnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;

        Transform parent = null;
        parent = GameApp.GetUIManager().GetUICamera().gameObject.transform.Find("Anchor");

        goBlood = UnityEngine.Object.Instantiate(wnd.goPopBloodTemplate) as GameObject;
        goBlood.SetActive(true);

        Vector3 localPos = goBlood.transform.localPosition;
        //设置层级
        NGUITools.SetLayer(goBlood, GameApp.GetUIManager().GetUICamera().gameObject.layer);
        Transform trans = goBlood.transform;
        trans.parent = parent;
        // Without a Dummy_Top node no follow component is set up, and the display keeps the local
        // position set below.
        if(targetTrans != null) {
            AddHUDToTarget follow = goBlood.GetComponent< AddHUDToTarget>();
			if( follow == null) {
				follow = goBlood.AddComponent<AddHUDToTarget>();
			}
			follow.target = targetTrans;
			follow.offSet = offset;
			follow.updateWithTarget = false;
        }
        float z = -1800;
        trans.localPosition = new Vector3(localPos.x, localPos.y, z);
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;

        GameObject redFontTmp = GameApp.GetResourceManager().Load("LogicPrefab/Font/RedNumFont") as GameObject;
        GameObject greenFontTmp = GameApp.GetResourceManager().Load("LogicPrefab/Font/GreenNumFont") as GameObject;
        redFont = redFontTmp.GetComponent< UIFont>();
        greenFont = greenFontTmp.GetComponent< UIFont>();
        
        // The template must provide Child/Label, Child/Sprite and an animation on Child. The icon
        // starts hidden until SetBloodNum needs it.
        labelDefault = goBlood.transform.Find("Child/Label").gameObject.GetComponent<UILabel>();
        sprite = goBlood.transform.Find("Child/Sprite").gameObject.GetComponent<UISprite>();
        sprite.enabled = false;
        
        aniDefault = goBlood.transform.Find("Child").animation;
    }

    /// <summary>
    /// Caches only the label and animation from the given object; the icon and fonts stay unset.
    /// </summary>
    void OnResLoaded(GameObject go)
    {
        goBlood = go;

        labelDefault = goBlood.transform.Find("Child/Label").gameObject.GetComponent<UILabel>();
        aniDefault = goBlood.transform.Find("Child").animation;
    }

    public void ResetPos()
    {
        if (goBlood == null)
        {
            return;
        }
        AddHUDToTarget follow = goBlood.GetComponent< AddHUDToTarget>();
        if (follow != null)
        {
            follow.UpdatePos();
        }
    }

    public void SetVisible(bool value)
    {
        if (m_PsGameObject.m_ObjInstance == null || goBlood == null) return;
        goBlood.SetActive(value);
    }

    public void ReInit()
    {
        // Makes the pop invisible and rewinds its animation without destroying the display.
        if (aniDefault != null)
        {
            (aniDefault.GetComponent("UIAlphaAni") as UIAlphaAni).alpha = 0f;
            aniDefault.Rewind();
        }
    }

    public void Release()
    {
        UnityEngine.Object.Destroy(goBlood);
        goBlood = null;
    }
    
}
