/*
 * Runs the god-of-wealth slot screen. The start button only sends a network request. When the slot
 * machine reports a stop, a coroutine spawns diamond objects, one per frame, until dropDiamondNum
 * reaches zero.
 */
using UnityEngine;
using System.Collections;

public class GodOfWealthWndComponent : MonoBehaviour
{
    public SlotMachine slotMachine;

    public GameObject goBtnStart;

    public GameObject goSingleDiamondPrefab;

    int diamondValue = 5;
    int dropDiamondNum = 0;



    void Start()
    {
        UIEventListener.Get(goBtnStart).onClick = OnStartButtonClicked;

        slotMachine.OnSlotMachineStart = OnSlotMachineStart;
        slotMachine.OnSlotMachineStop = OnSlotMachineStop;
    }

    void OnStartButtonClicked(GameObject go)
    {
        GameApp.GetNetManager().ReqDoActDiamondRand();//Send Message
    }

    void OnSlotMachineStart()
    {

    }

    void OnSlotMachineStop()
    {
        

        StartCoroutine(DropDiamond());
    }

    IEnumerator DropDiamond()
    {
        // Counts dropDiamondNum down to zero, so a value of 3 spawns three diamonds over three
        // frames.
        while (dropDiamondNum > 0)
        {

            DropADiamond();

            dropDiamondNum--;

            yield return null;
        }
        yield return null;
    }

    void DropADiamond()
    {
        GameObject singleDiamond = NGUITools.AddChild(this.gameObject, goSingleDiamondPrefab);

        // The integer Random.Range excludes its maximum, so x falls in -280..279 and y in
        // 380..419, with z fixed at -5.
        singleDiamond.transform.localPosition = new Vector3(Random.Range(-280, 280), Random.Range(380, 420), -5);
    }
}
