/*
 * Adds a delay to the base effect lifetime: after emit_stop_time seconds it stops legacy particle
 * emission, optionally hides renderers, then removes only this component.
 */
using UnityEngine;

public class Script_TimedEmitter :  EffectsBaseClass
{
	public float	emit_stop_time = 9999;			//停止发射延时时间
	public bool	stopEmitter = true;
	public bool	stopRenderer;
	
	float	timer = 0;
	
	void   Emit( bool   emit )
	{
		ParticleEmitter[] pes = transform.GetComponentsInChildren<ParticleEmitter>(true);
		foreach( ParticleEmitter pe in pes )
			pe.emit = emit;
	}
	
	public override void Update()
	{
		base.Update();
		timer += Time.deltaTime;
		
		if( timer > emit_stop_time )
		{
			if(stopEmitter)
			{
				Emit( false );
			}
			if(stopRenderer)
			{
				Renderer[] renderer_components = gameObject.GetComponentsInChildren<Renderer>(true);
				foreach(Renderer item in renderer_components)
				{
					item.enabled = false;
				}
			}
			// The GameObject and its live particles remain, but the base lifetime countdown, which
			// ran from this Update, ends too.
			GameObject.Destroy(this);
		}
	}
}
