/*
 * Sets the first five child UILabels to localized texts whose keys come from a type index.
 * Example: type 2 gives keys 22110 to 22114. JiFengUpdateOnce recolors the first JiFengCurrent
 * labels, with ChouJiangText.NiuDanState as the type. At least five child labels are needed.
 */
using UnityEngine;

public class JiFengGet : MonoBehaviour {

    private UILabel[] JiFengAllLabel;

    void Awake()
    {
        JiFengAllLabel = gameObject.GetComponentsInChildren<UILabel>();

    }

    public void JiFengInit(int type)
    {
        for (int i = 0; i < 5; i++)
        {
            JiFengAllLabel[i].text = GameApp.GetLocalization().GetText("UILocal", 22100 + type * 5 + i);
        }
    }

    public void JiFengUpdateOnce(int JiFengCurrent)
    {
        // JiFengCurrent must not be more than the number of child labels.
        for (int i = 0; i < JiFengCurrent; i++)
        {
            JiFengAllLabel[i].text = FontMgr.FontColor_EggGold + GameApp.GetLocalization().GetText("UILocal", 22100 + ChouJiangText.NiuDanState * 5 + i);
        }
    }
}
