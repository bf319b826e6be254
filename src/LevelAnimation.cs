/*
 * Plays the attached Animation while also bobbing the object along local z in m_stepnum equal
 * steps over m_anitime seconds, then restores the start position and invokes the callback given to
 * PlayAnimation. Start must run before PlayAnimation, since it caches the Animation and the rest
 * position.
 */
using UnityEngine;

public class LevelAnimation : MonoBehaviour
{
	public delegate void Anicallback();
	public float m_anitime = 0.8f;
	public int m_stepnum = 4;
	public float m_hoffset = 1.3f;
	protected Vector3 m_Position;
	protected Anicallback m_callback;
	
	protected float m_beginTime;
	
	protected bool m_isBegin;
	
	protected Animation m_animation;
	
	protected int m_stepcount;
	
	// Use this for initialization
	void Start ()
	{
		m_animation = GetComponent("Animation") as Animation;
		m_Position = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!m_isBegin)
			return;
		
		// With the defaults, each step lasts 0.8 / 4 = 0.2 s; even steps rise from 0 to 1.3 along
		// z and odd steps fall back.
		float jumptime = m_anitime/m_stepnum;
		
		m_beginTime += Time.deltaTime;
		
		if(m_beginTime > jumptime)
		{
			m_beginTime = 0;
			m_stepcount ++;
			if(m_stepcount >= m_stepnum)
			{
				EndAnimation();
				
				m_isBegin = false;
				
				transform.localPosition = m_Position;
			}
			
			return;
		}
		
		float per = m_beginTime/jumptime;
		
		if(m_stepcount%2 == 0)
		{
			Vector3 offset = new Vector3(m_Position.x, m_Position.y, m_Position.z + per*m_hoffset);
			
			transform.localPosition = offset;
		}else
		{
			Vector3 offset = new Vector3(m_Position.x, m_Position.y, m_Position.z + (1-per)*m_hoffset);
			
			transform.localPosition = offset;
		}
		
	}
	
	public void PlayAnimation(Anicallback callback)
	{
		m_callback = callback;
		
		m_beginTime = 0;
		
		m_stepcount = 0;
		
		m_isBegin = true;
		
		m_animation.Play();
	}
	
	public void EndAnimation()
	{
		m_callback();
	}
}
