using UnityEngine;
using System.Collections;

/// <summary>
/// This script is on the present in prize screen. the actual present is 3d
/// </summary>
public class present : MonoBehaviour 
{
	/// <summary>
	/// scales the present when clicked
	/// </summary>
	public Animator scaler;
	/// <summary>
	/// When clicked on finished its animation, plays a animation  that warps the present space
	/// </summary>
	public Animator warper;

	/// <summary>
	/// starts the open script of the prize screen
	/// </summary>
	public PresentHandler handler;

	bool _tapped;

	/// <summary>
	/// called on click of the present. the will trigger an animation and then a wait function
	/// also removes band of the box
	/// </summary>
	public void OnMouseDown()
	{
		if(_tapped)
			return;
		//tapped is true after the first time, because the mousedown function triggers multiple times
		_tapped = true;

		scaler.SetTrigger("open");
		//enable warper script
		warper.enabled = true;

		StartCoroutine(Open());
		handler.RemoveBand();
		AudioManager.PlaySound(SoundFX.DrumRoll, 2f);

	}

	/// <summary>
	/// after wait period, the open functon is called of the prize screen
	/// </summary>
	/// <returns>The open.</returns>
	IEnumerator Open()
	{
		yield return new WaitForSeconds(2.25f);
		handler.Open();
	}
}
