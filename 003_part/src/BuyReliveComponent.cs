using UnityEngine;
using ProtoBuf;
using Assets.Script.Serialize;
using Protocol;
using Networking;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PureMVC.Core;

/// <summary>
/// Revive purchase prompt; only the price label is set here.
/// </summary>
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
