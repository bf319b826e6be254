/*
 * Plain data holder: a name, a list of ints, a list of floats and a duration defaulting to 1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CustomCameraGroup 
{
    public String name;
    public List<int> mCameraNodeList = new List<int>();
    public List<float> DurationTimeList = new List<float>();
    public float mDuration = 1;
}
