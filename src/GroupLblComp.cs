/*
 * Spreads a localized caption across up to three child labels. The text is looked up again every
 * frame from the UILocalize component's file name and key. Chinese text of two or three characters
 * puts one character in each enabled label; any other text goes whole into the left label.
 */
using UnityEngine;

public class GroupLblComp : MonoBehaviour
{
    UILabel LblLeft;
    UILabel LblCenter;
    UILabel LblRight;
    UILocalize mLocalize;

    /// <summary>
    /// Looks up the children Desc_L, Desc_C and Desc_R; SetText expects all three labels to have
    /// been found.
    /// </summary>
    void Awake()
    {
        Transform tmpTF = null;
        tmpTF = this.gameObject.transform.FindChild("Desc_L");
        if (tmpTF != null)
        {
            LblLeft = tmpTF.gameObject.GetComponent<UILabel>();
        }
        tmpTF = this.gameObject.transform.FindChild("Desc_C");
        if (tmpTF != null)
        {
            LblCenter = tmpTF.gameObject.GetComponent<UILabel>();
        }
        tmpTF = this.gameObject.transform.FindChild("Desc_R");
        if (tmpTF != null)
        {
            LblRight = tmpTF.gameObject.GetComponent<UILabel>();
        }

        mLocalize = this.gameObject.GetComponent<UILocalize>();
    }

    /// <summary>
    /// Because the lookup repeats every frame, a change of key or language appears without any
    /// explicit refresh call.
    /// </summary>
    void Update()
    {
        if(mLocalize != null)
        {
            SetText(GameApp.GetLocalization().GetText(mLocalize.filename,mLocalize.key));   
        }
    }

    void SetText(string strText)
    {
        if (CommonFunc.IsChineseStr(strText))
        {            
            // Examples: two characters go to the left and right labels with the centre hidden;
            // three characters take one label each; one character, or four and more, stay whole in
            // the left label.
            switch (strText.Length)
            {
                case 2:
                    LblLeft.enabled = true;
                    LblCenter.enabled = false;
                    LblRight.enabled = true;

                    LblLeft.text = strText.Substring(0, 1);
                    LblRight.text = strText.Substring(1, 1);
                    break;
                case 3:
                    LblLeft.enabled = true;
                    LblCenter.enabled = true;
                    LblRight.enabled = true;

                    LblLeft.text = strText.Substring(0, 1);
                    LblCenter.text = strText.Substring(1, 1);
                    LblRight.text = strText.Substring(2, 1);
                    break;
                default:
                    LblLeft.enabled = true;
                    LblCenter.enabled = false;
                    LblRight.enabled = false;

                    LblLeft.text = strText;
                    break;
            }
        }else
        {
            LblLeft.enabled = true;
            LblCenter.enabled = false;
            LblRight.enabled = false;

            LblLeft.text = strText;
        }
    }
}
