/*
 * Starts Purchasing.Init on Awake and only logs whether store setup succeeded.
 */
using UnityEngine;

public class PurchasingInitialiser : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		Purchasing.Init (delegate(bool initialised) {			
			Debug.Log("Purchase set up complete, sucessful: " + initialised);
		});
	}

}
