/*
 * MonoBehaviour that writes the price given to SetLoserInfo into its price label as text.
 */
using UnityEngine;
using ProtoBuf;

public class BuyReliveComponent :MonoBehaviour
{
  
    public GameObject goBtnConfirm;
    public GameObject goBtnCancel;
    public UILabel lblPriceTag;

    public void SetLoserInfo(int sweepPrice)
    {
        lblPriceTag.text = sweepPrice.ToString(); 
    }
}
