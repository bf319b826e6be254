/*
 * Holds PeiYangWnd's button and label references, and on Start shows goZhuanJingNotify only when
 * CardDegreeData reports any equip available.
 */
using UnityEngine;

public class PeiYangPanelInfo : MonoBehaviour {

    public GameObject QiangHuaBut;
    public GameObject TupoBut;
    public GameObject JiNengBut;
    public GameObject SaleBut;
    public GameObject FengJieBut;
    public GameObject HuanYuanBut;
    public UILabel JiBiLabel;
    public UILabel CanJuanLabel;
    public GameObject goZhuanJingNotify;

    void Start() {
        RefreshNotifyState();
    }

    public void RefreshNotifyState() {
        goZhuanJingNotify.SetActive(CardDegreeData.Instance().IsAnyEquipAvailable());
    }
}
