/*
 * Exposes one public label field for the inspector to assign.
 */
using UnityEngine;

public class DoubleRewardComponent : MonoBehaviour
{
    public UILabel lblDrscContent;
}
