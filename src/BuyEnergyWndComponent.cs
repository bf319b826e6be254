/*
 * Energy purchase dialog. On Awake each tab's price label is set from its tabIndex and its energy
 * label from six times that (tab 3: price 3, energy 18). Tab changes are subscribed so that the
 * chosen index is kept for the buy button, and cancel hides the dialog.
 */
using UnityEngine;

public class BuyEnergyWndComponent : MonoBehaviour
{
    public InfoTab[] buyEnergySelection;
    public GameObject goBtnBuy;
    public GameObject goBtnCancel;

    /// <summary>
    /// Starts at 1 and changes only when a tab reports being switched on.
    /// </summary>
    int selectedPrize = 1;

    void Awake()
    {
        for (int i = 0; i < buyEnergySelection.Length; i++)
        {
            UILabel tmpEnergyVal = buyEnergySelection[i].transform.Find("EnergyValue").GetComponent<UILabel>();
            UILabel tmpPrizeVal = buyEnergySelection[i].transform.Find("PrizeValue").GetComponent<UILabel>();
            tmpPrizeVal.text = ((int)buyEnergySelection[i].tabIndex).ToString();
            tmpEnergyVal.text = ((int)buyEnergySelection[i].tabIndex * 6).ToString();
            buyEnergySelection[i].onTabStateChange += OnBuyNumChange;
        }

        UIEventListener.Get(goBtnBuy).onClick += OnBtnBuyClicked;
        UIEventListener.Get(goBtnCancel).onClick += OnBtnCancelClicked;
    }

    void OnBuyNumChange(GameObject go, bool state, int tabIndex)
    {
        if (state)
        {
            selectedPrize = tabIndex;
            Debuger.Log("cost diamond : " + tabIndex);
        }
    }

    void OnBtnBuyClicked(GameObject go)
    {
        Debuger.Log("Not implement! Try cost diamond:" + selectedPrize);
    }

    void OnBtnCancelClicked(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
}
