/*
 * Swaps scenery: true shows the big hill, false shows the small hill's sprite and elements.
 */
using UnityEngine;

public class ToggleHill : MonoBehaviour
{
	public SpriteRenderer smallHill;
	public GameObject smallHillElements;
	public GameObject bigHill;

	public void Toggle(bool toHigher) 
	{
		smallHillElements.SetActive(!toHigher);
		smallHill.enabled = !toHigher;
		bigHill.SetActive(toHigher);
	}
}
