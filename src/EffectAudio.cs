/*
 * When the object starts, plays every audio row stored under sName through the audio manager, each
 * with its own delay; an empty name skips playback.
 */
using UnityEngine;
using System.Collections.Generic;
public class EffectAudio : MonoBehaviour {
	// Use this for initialization
	public string sName = null;
	void Start () {
		if(sName==string.Empty)
			return ;
		List<DBAudioData> tList = new List<DBAudioData>();
		tList = DBManager.GetDBAudio().GetAudio(sName);
		for(int i=0; i < tList.Count; i ++)
		{
			if(tList[i]!=null)
			{
				GameApp.GetAudioManager().PlayEffectAudio(tList[i].sAudioName,tList[i].fDelayTime);
			}		
		}
	}
}
