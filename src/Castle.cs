/*
 * Shows castle damage as lives fall: each ScoreKeeper.OnLivessUpdated value below the flag count
 * turns on that damage state and flings that flag away with physics. Start reveals the flags one
 * by one, and Rebuild raises the castle once from its ruin.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class Castle : MonoBehaviour
{
    public GameObject[] flags;
    public GameObject castle;
    public GameObject[] castleStates;
    public ParticleSystem rubbleDrop;
    public ParticleSystem rubbleFling;

    public GameObject[] flagParticles;
	public SpriteRenderer[] flagSprites;
	public SpriteRenderer[] flagPoleSprites;

	private bool raised = false;
	public Animator doorAnimator;
	
	private float firstFlagFallTime;

	private void Start()
    {
        ScoreKeeper.OnLivessUpdated += UpdateDamageState;
        StartCoroutine(StaggerFlags());
    }

    private IEnumerator StaggerFlags()
    {
	    for (int i = 0; i < flags.Length; i++)
        {
            flags[i].SetActive (false);
        }

	    // Flags are hidden first, then shown one at a time with random gaps of 0.05 to 0.1 s.
	    for (int i = 0; i < flags.Length; i++)
        {
            flags[i].SetActive(true);
            yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
        }
    }

    private void OnDestroy()
    {
        ScoreKeeper.OnLivessUpdated -= UpdateDamageState;
    }

    /// <summary>
    /// Indexed by damage state, so state 0, the ruin, plays CastleHit3.
    /// </summary>
    private SoundFX[] castleSounds = new[] { SoundFX.CastleHit3, SoundFX.CastleHit2, SoundFX.CastleHit1 };

    private void UpdateDamageState(int flag)
    {
        // The value serves as both the flag index and the damage-state index; 0 is the ruin, which
        // also increments GamesPlayed.
        if (flag < flags.Length)
        {
            DamageCastle(flag);
            RemoveFlag(flag);
            if (flag == 0)
                AnalyticCache.SavedInts.Increment("GamesPlayed");
        }
	}

    private void RemoveFlag(int flag)
    {
        flagParticles[flag].SetActive(true);
        // Losing flag 2 starts the clock; losing flag 0 within 2 s of it unlocks Feels Bad Man.
        if (flag == 2)
            firstFlagFallTime = Time.time;
	    if (flag == 0 && Time.time - firstFlagFallTime < 2)
	    {
	        Achievements.UnlockAchievement(Achievements.A_FEELS_BAD_MAN);
        }
	        

        flagSprites[flag].sortingOrder = 5;
		flagPoleSprites[flag].sortingOrder = 5;

        StartCoroutine(FlingFlag(flags[flag]));
        AudioManager.PlaySound(SoundFX.FlagRemove, 1, Random.Range(0.5f, 1.5f));
    }

    private void DamageCastle(int state)
    {
        Debug.Log("state: " + state);
        castleStates[state].SetActive(true);
        AudioManager.PlaySound(castleSounds[state],1);
        rubbleDrop.Emit(10);
        // The ruin hides the intact castle and the other two states, and shakes the camera at 0.5
        // instead of 0.15.
        if (state == 0)
        {
            castle.SetActive(false);
            castleStates[2].SetActive(false);
            castleStates[1].SetActive(false);
            rubbleFling.Emit(10);
            MainCamera.Shake(0.5f);
        }
        else
        {
            MainCamera.Shake(0.15f);
        }
    }
	
	public void Rebuild()
	{
		// raised is never cleared here, so the castle rises only once per instance; the swap to
		// the intact castle waits 0.25 s after the Raise trigger.
		if (raised)
			return;
		
		MainCamera.Shake(0.5f);
		castleStates[0].GetComponent<Animator>().SetTrigger("Raise");
		raised = true;
		Coroutiner.WaitTimeThenAction(() =>
		{
            castleStates[0].SetActive(false);
            castle.SetActive(true);
        }, 0.25F);
	} 

    private IEnumerator FlingFlag(GameObject flag)
    {
        var body = flag.GetComponent<Rigidbody2D>();
        body.isKinematic = false;
        body.AddTorque(80);
        body.AddForce(new Vector2(-40, 200));

        // After the push up and to the left, the flag falls under physics and is deactivated once
        // it is below y = -10.
        while (flag.transform.position.y > -10)
        {
            yield return null;
        }
        flag.SetActive(false);
    }

}
