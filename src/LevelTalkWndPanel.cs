/*
 * Holds the scene references for the level talk window's two speaker slots: text box, labels and
 * model anchor.
 */
using UnityEngine;
public class LevelTalkWndPanel : MonoBehaviour
{
    public Transform TextBack1;
    public Transform TextBack2;
    public UILabel TextLabel1;
    public UILabel TextLabel2;
    public UILabel NameText1;
    public UILabel NameText2;
    public Transform ModlePosition1;
    public Transform ModlePosition2;
}
