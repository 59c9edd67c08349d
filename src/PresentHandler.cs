using UnityEngine;

/// <summary>
/// Present handler starts the open function in the prizeScreen
/// </summary>
public class PresentHandler : MonoBehaviour 
{
	PrizeScreen _prizeScreen;
	
	public void Setup(PrizeScreen prizeScreen)
	{
		_prizeScreen = prizeScreen;
	}
	/// <summary>
	/// called from animator when animation has finished
	/// </summary>
	public void Open()
	{
		_prizeScreen.Open();
	}

	/// <summary>
	/// called from animator after animation
	/// </summary>
	public void RemoveBand()
	{
	}

	void OnEnable()
	{
		Cam3D.SetCamera (true);
	}

}
