/*
 * Plays the effect sounds stored for an action name, only when that name appears in
 * m_LstActionName on this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionAudio : MonoBehaviour {
	public List<string> m_LstActionName = new List<string>();
	private string sAudioPath = "Audio/Sound/";

	public void SetAudio(string sName)
	{
		// A name listed twice plays its sounds twice, once for each matching entry.
		for(int i=0; i < m_LstActionName.Count; i ++)
		{
			if(m_LstActionName[i]==sName)
			{
				List<DBAudioData> tList = new List<DBAudioData>();
				tList = DBManager.GetDBAudio().GetAudio(sName);
				for(int j=0; j < tList.Count; j ++)
				{
					if(tList[j]!=null)
					{
						GameApp.GetAudioManager().PlayEffectAudio(tList[j].sAudioName,tList[j].fDelayTime);
					}		
				}
			}
		}
	}
}
