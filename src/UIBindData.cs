/*
 * Holds one object of any type on a GameObject, as UserData.
 */
using UnityEngine;

public class UIBindData : MonoBehaviour
{
    public object UserData;
}
