/*
 * Shows short battle texts that slide in from the left or right edge of the battle window, drift
 * vertically while fading, and are then destroyed. BeginNameEffect clones a template label,
 * reserves a slot on its side and starts an iTween slide. When the slide ends, iTween calls
 * OnMoveInComplete, which starts the vertical move and the fade. When that move ends, OnMoveOut
 * frees the slot and queues the clone for Update to destroy. ForceDestroy wipes every clone, slot
 * and count at once, and the clone's name carries its side and slot between these callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//-------------------------------------------
// 战斗界面显示技能名 effect 使用类
// eg:闪避 暴击 
//-------------------------------------------

public class BattleWndSkillNameEffect : MonoBehaviour 
{
    /// <summary>
    /// Raised in BeginNameEffect, lowered in OnMoveOut and reset by ForceDestroy, so each count
    /// follows its side's slot flags.
    /// </summary>
    private int nEffectLeftNum = 0;             // 当前左侧效果显示数量
    private int nEffectRightNum = 0;            // 当前右侧效果显示数量

    // 出现位置
    private Vector2[] vec2LeftInitPos = { new Vector2(-(float)Screen.width/2, 155), 
                                          new Vector2(-(float)Screen.width/2, 88), 
                                          new Vector2(-(float)Screen.width/2, 21)};
    /// <summary>
    /// The start x is the screen half-width, so texts begin at the edge, and the array index is the
    /// slot. For example, right slot 0 starts at (Screen.width/2, -21), moves x to -165, then moves
    /// y to 46.
    /// </summary>
    private Vector2[] vec2RightInitPos = { new Vector2(Screen.width/2f, -21), 
                                           new Vector2(Screen.width/2f, -88), 
                                           new Vector2(Screen.width/2f, -155)};

    // 移入后停止位置
    private Vector2[] vec2LeftDestPos = { new Vector2(165, 222), 
                                          new Vector2(190, 155), 
                                          new Vector2(215, 88) };
    /// <summary>
    /// The first move uses only x from these arrays and the second uses only y. So left slot 1 goes
    /// from x -Screen.width/2 to 190 at y 88, then to y 155.
    /// </summary>
    private Vector2[] vec2RightDestPos = { new Vector2(-165, 46), 
                                           new Vector2(-190, -21), 
                                           new Vector2(-215, -88)};

    /// <summary>
    /// Every clone made by BeginNameEffect, so ForceDestroy can remove them all.
    /// </summary>
    private List<GameObject> LstGo = new List<GameObject>();
    /// <summary>
    /// Texts whose moves have ended; Update destroys them and then clears this list.
    /// </summary>
    private List<GameObject> LstGoDelete = new List<GameObject>();

    // 各槽位是否被占用
    private bool[] bLeftSlotUsed = new bool[3];
    /// <summary>
    /// A true flag marks a slot held from TakeFreeSlot until OnMoveOut or ForceDestroy clears it.
    /// </summary>
    private bool[] bRightSlotUsed = new bool[3];

    /// <summary>
    /// Each side holds at most three texts, with slots 0 to 2. The new text takes the lowest free
    /// slot of its side.
    /// </summary>
    public void BeginNameEffect(int textID, bool bLeft)
    {
        // 调试
        if (nEffectLeftNum > 2 || nEffectRightNum > 2)
        {
            // A count of 3 means every slot on that side is taken. In that case all texts on both
            // sides are removed and no new text is shown.
            Debug.LogWarning("BattleWndSkillNameEffect error ");
            ForceDestroy();
            return;
        }

        // 添加一个特效
        BattleWnd battleWnd = GameApp.GetUIManager().GetWnd("BattleWnd") as BattleWnd;

        GameObject goClone;
        if (bLeft)
        {
            // The clone is parented to the side's transform, so the positions set below are local
            // to it.
            goClone = NGUITools.AddChild(battleWnd.TranLeft.gameObject, battleWnd.goSkillNameTemplate);
        }
        else
        {
            goClone = NGUITools.AddChild(battleWnd.TranRight.gameObject, battleWnd.goSkillNameTemplate);
        }
        goClone.SetActive(true);
        SetName(goClone, textID);
        LstGo.Add(goClone);

        // 赋值
        Transform tranClone = goClone.transform;
        int nSlot = TakeFreeSlot(bLeft ? bLeftSlotUsed : bRightSlotUsed);
        
        if (bLeft)
        {
            // The name encodes side and slot, for example "L_1". OnMoveInComplete and OnMoveOut
            // parse it back, so this format has to stay as it is.
            goClone.name = "L_" + nSlot.ToString();
            tranClone.localPosition = new Vector3(vec2LeftInitPos[nSlot].x, vec2LeftInitPos[nSlot].y, 0);
        }
        else
        {
            goClone.name = "R_" + nSlot.ToString();
            tranClone.localPosition = new Vector3(vec2RightInitPos[nSlot].x, vec2RightInitPos[nSlot].y, 0);
        }

        // 移入
        Hashtable hs = new Hashtable();
        if (bLeft)
        {
            hs.Add("x", vec2LeftDestPos[nSlot].x);
        }
        else
        {
            hs.Add("x", vec2RightDestPos[nSlot].x);
        }
        hs.Add("time", 0.35f);
        hs.Add("easetype", iTween.EaseType.easeInBounce);
        // After the 0.35 s slide, iTween calls OnMoveInComplete on this component's object and
        // passes the clone.
        hs.Add("oncomplete", "OnMoveInComplete");
        hs.Add("oncompleteparams", goClone);
        hs.Add("oncompletetarget", this.gameObject);
        hs.Add("islocal", true);
        iTween.MoveTo(goClone, hs);

        // 顺序加1
        if (bLeft)
        {
            // The count goes up after the text has taken its slot above.
            nEffectLeftNum++;
        }
        else
        {
            nEffectRightNum++;
        }
    }

    // 强制删除
    public void ForceDestroy()
    {
        if (LstGo.Count != 0)
        {
            foreach (GameObject go in LstGo)
            {
                Destroy(go);
            }
            LstGo.Clear();
        }
        LstGoDelete.Clear();
        System.Array.Clear(bLeftSlotUsed, 0, bLeftSlotUsed.Length);
        System.Array.Clear(bRightSlotUsed, 0, bRightSlotUsed.Length);
        nEffectLeftNum = 0;
        nEffectRightNum = 0;
    }

    // 动作完成事件1
    private void OnMoveInComplete(object obj)
    {
        // 移出
        Hashtable hs = new Hashtable();
        GameObject go = (GameObject)obj;
        // For "R_2", the first character gives "R" and the text after the underscore gives slot 2.
        string bLeft = go.name.Substring(0, 1);
        int index = System.Convert.ToInt32(go.name.Substring(2));

        if (bLeft.Equals("L"))
        {
            hs.Add("y", vec2LeftDestPos[index].y);
        }
        else
        {
            hs.Add("y", vec2RightDestPos[index].y);
        }

        hs.Add("time", 1f);
        // After a 0.5 s pause the text moves vertically for 1 s, and BeginFadeOut runs when this
        // tween starts.
        hs.Add("delay", 0.5f);
        hs.Add("easetype", iTween.EaseType.linear);
        hs.Add("oncomplete", "OnMoveOut");
        hs.Add("oncompleteparams", (GameObject)obj);
        hs.Add("oncompletetarget", this.gameObject);
        hs.Add("onstart", "BeginFadeOut");
        hs.Add("onstartparams", (GameObject)obj);
        hs.Add("onstarttarget", this.gameObject);
        hs.Add("islocal", true);
        iTween.MoveTo((GameObject)obj, hs);
    }

    // 动作完成事件2
    private void OnMoveOut(object obj)
    {
        // 减
        GameObject go = (GameObject)obj;
        string bLeft = go.name.Substring(0, 1);
        int index = System.Convert.ToInt32(go.name.Substring(2));

        if (bLeft.Equals("L"))
        {
            nEffectLeftNum--;
            // Freeing the slot lets the next BeginNameEffect on this side reuse it.
            bLeftSlotUsed[index] = false;
        }
        else
        {
            nEffectRightNum--;
            bRightSlotUsed[index] = false;
        }

        // 删除
        LstGoDelete.Add((GameObject)obj);
    }

    // 占用最小的空闲槽位
    private int TakeFreeSlot(bool[] slots)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (!slots[i])
            {
                slots[i] = true;
                return i;
            }
        }
        // Reached only when every slot is taken, and then the text shares slot 0.
        return 0;
    }

    // 开始渐变事件
    private void BeginFadeOut(object obj)
    {
        // Fades the whole clone to alpha 0 over 0.5 s.
        TweenAlpha.Begin((GameObject)obj, 0.5f, 0f);
    }

    // 设置技能名文字
    private void SetName(GameObject go, int textID)
    {
        UILabel labName = go.transform.Find("NameLbl").GetComponent<UILabel>();
        // The clone needs a child named NameLbl, and its text is looked up by textID in the
        // SkillNameAriseLocal table.
        labName.text = GameApp.GetLocalization().GetText("SkillNameAriseLocal", textID);
    }

    // 帧函数
    void Update()
    {
        if (LstGoDelete.Count != 0)
        {
            foreach (GameObject go in LstGoDelete)
            {
                // Clearing the list afterwards means each queued object is destroyed once.
                Destroy(go);
            }
            LstGoDelete.Clear();
        }
    }
}
