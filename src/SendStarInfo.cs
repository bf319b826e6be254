/*
 * Plain data holder pairing an integer with a GameObject reference.
 */
using UnityEngine;

public class SendStarInfo {

    public int Num;
    public GameObject IndexObj;

}
