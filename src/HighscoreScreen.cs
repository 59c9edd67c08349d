using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Highscore screen is similar to the prizewon screen. used to animate highscore while switching screens
/// </summary>
public class HighscoreScreen : UIState
{
	public Text highscore;
	float openTime = 0;
	public Animator band;

	public override State State { get { return global::State.Highscore; } }

	public void OnEnable()
	{
		highscore.text = ScoreKeeper.Highscore.ToString();
        openTime = Time.time;
		band.SetTrigger("Enter");
		AudioManager.PlaySound(SoundFX.Highscore, 1f);
	}

	protected override void Update()
	{
        if(Time.time - openTime > 1f && Input.GetMouseButtonDown(0))
            StateMachine.LoadState(global::State.GameOver);
  
	}
	public override void Exit(System.Action callback = null)
	{	
		band.SetTrigger("Exit");
		base.Exit(callback);
	}
}
