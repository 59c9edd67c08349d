using UnityEngine;
using System.Collections;

/// <summary>
/// This script is added to the ball and cart particle prefabs.
/// This will fix the particle bug where some effects would prefill themselves with pre simulated particles. This foil attempts to counter this by playing the systems the frame after their parent is enabled.
/// </summary>
public class CFX_ShurikenThreadFix : MonoBehaviour
{
	ParticleSystem[] systems;

	private void OnEnable () 
	{
		//get all the children particle systems (includes self)
		systems = GetComponentsInChildren<ParticleSystem> ();
		foreach (ParticleSystem p in systems) 
		{
			//turn them all off
			p.enableEmission = false;
		}
		//start a coroutine that will turn them all back on the next frame
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame()
	{
		//wait a frame
		yield return null;
		//systems are played after the wait a frame to ensure they act on the new variables.
		foreach (ParticleSystem ps in systems) 
		{
			//turn emission back on
			ps.enableEmission = true;
			//play the system including its children
			ps.Play (true);
		}
	}

}
