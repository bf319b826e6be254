/*
 * Holds inspector-set references for the fusion window: currency, cost, result and intro labels,
 * and the panels it toggles. It also holds six card slots in ChoseCardli and three particle
 * objects per slot in xiaoGuoPaticle, which LianHuaWnd reads by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class LianHuaWndPanel : MonoBehaviour
{
    public UILabel jinbi_;
    public UILabel yuanBao_;
    public UILabel Rate_;
    public UILabel cost_;
    public UILabel outValue_;
    public UILabel willGetLabel_;
    public UILabel IntroLabel_;

    public GameObject CardShowPosition;
    public GameObject shexian;
    public GameObject PanelShow;
    public GameObject prefabe;

    public UILabel notEnoughLabel;

    public GameObject GoFengJieButton;
    public GameObject myDirectpanel;
    public GameObject directCancelButton;
    public GameObject directSendButton;

    public List<GameObject> ChoseCardli = new List<GameObject>();
    public List<GameObject> xiaoGuoPaticle = new List<GameObject>();
}
