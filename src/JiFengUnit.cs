/*
 * Holds one exchange slot's widgets and the card shown in it. JiFengChangePanel fills the slot
 * through setCard and SetCardCanEX.
 */
using UnityEngine;

public class JiFengUnit : MonoBehaviour
{
	public GameObject BuyButton;
	public Transform CardPostion;
	public UILabel JiFengCostText;
	public int MyDBid;
	public UILabel RemainTimeLable;
	public Pet myPet;
	public GameObject TempCardGo;
    public GameObject VipSHow;

	public void SetCardCanEX(bool isCanEx)
	{
		if (isCanEx)
		{
			BuyButton.GetComponentInChildren<UILabel>().text = GameApp.GetLocalization().GetText("UILocal", 28029);
		}
		else
		{
			BuyButton.GetComponentInChildren<UILabel>().text = FontMgr.FontColor_Grey + GameApp.GetLocalization().GetText("UILocal", 28030);
		}
	}

	/// <summary>
	/// VipSHow appears only when the card id is in the rank table's exchange list, the same list
	/// SendDuiHuan uses to gate purchases by month VIP level.
	/// </summary>
	public void setCard(GameObject Go, int DI, Pet Apet)
	{
		TempCardGo = Go;
		myPet = Apet;
		Go.transform.localPosition = new Vector3(0f, 0f, -5f);
		MyDBid = DI;
		if (DBManager.GetDBRank().GetJiFengChangeCardlist().ContainsKey(this.MyDBid)) {
			VipSHow.SetActive(true) ;
		}else{
			VipSHow.SetActive(false) ;
		}
	}
}
