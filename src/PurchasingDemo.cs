using UnityEngine;

/// <summary>
/// Spare code from the getting started with IAPs
/// </summary>
public class PurchasingDemo : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{
				Purchasing.Init ((init) => {
						Debug.Log ("init: " + init);
				});
		}

}
