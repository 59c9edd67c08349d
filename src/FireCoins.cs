/*
 * Bursts six coin particles from the left or the right particle system on request.
 */
using UnityEngine;

public class FireCoins : MonoBehaviour
{
	public ParticleSystem particlesL, particlesR;

	public void FireLeft ()
	{
		particlesL.Emit(6);
	}

	public void FireRight()
	{
		particlesR.Emit(6);
	}
}
