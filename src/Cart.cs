/*
 * Runs a cart that rolls along Slope.path from parameter 1 toward the castle at 0, where it costs
 * a life and deactivates. ApplyVelocity spends the cart's two lives, knocking it back on the first
 * hit and crediting coins on the second. Smash flings it off the slope, and a second Smash while
 * it is flung credits it. Explode plays smoke and then hides it. Deploy resets the run state, and
 * enabling or disabling the object starts and stops the rolling sound and sets the static Alive
 * flag.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections;
using LANTAVAN.Server;

public class Cart : MonoBehaviour
{
	public float velocity;

	private float baseSpeed = 1F / 1000F;
	private float velocityStrength = 0.05F / 1000F;
	private float height = 1;
	
	public GameObject coins;
    public GameObject smoke;
    public GameObject chips;
    public GameObject cart;

    public GameObject damage;

	public Animator cartAnimator;

	public bool deployed = false;
	
	private float time = 1F;
	
	private bool move = true;
	public float lastHitTime { get; private set; }

    private Vector3 worldFlyPos = new Vector3(-1.1F, -2, 0);

    private float displacementFactor = .35f;

	AudioSource cartSource;

    public bool Flung
    {
        get { return !move; }
    }

    private int lives = 2;
	
	private void Start()
	{
		StateMachine.OnGameOver += TurnOff;
	}

	private void OnDestroy()
	{
		StateMachine.OnGameOver -= TurnOff;
	}

	private void OnEnable()
	{
		if (!cartSource)
			cartSource = AudioManager.PlaySound(SoundFX.CartRoll, true);

		mainCollider.enabled = true;

        lives = 2;
        Alive = true;
    }

    private void OnDisable()
	{
		if (cartSource == null)
			return;

		cartSource.Stop();
		cartSource = null;

        Alive = false;
		
	}

	private void TurnOff()
	{
		gameObject.SetActive(false);
	}
	
	void FixedUpdate ()
	{
		if (!move || TimeKeeper.Paused)
            return;

	    Move();
    }

	private void Move()
	{
		var velocity = Slope.path.GetVelocity(time).y;
		// The cart moves toward lower time, so a positive vertical tangent means going downhill;
		// only those stretches add speed, and flat or uphill ones never slow the cart.
		if (velocity > 0)
		{
			this.velocity += velocity;
		}
		
		// At velocity 0, time drops 0.001 per step and at 100 it drops 0.006; at the floor of -150
		// set by a hit, time rises 0.0065 per step, rolling the cart back uphill.
		time -= baseSpeed + velocityStrength*this.velocity;
		time = Mathf.Clamp(time, 0, 1);
		
		var tangentNormal = Slope.path.GetDirection(time);
		var normal = Slope.FindPerpendicular(tangentNormal);
		var pos = Slope.path.GetPoint(time) + normal*height;

		transform.position = pos;
		transform.rotation = Quaternion.LookRotation(tangentNormal, Vector3.up) * Quaternion.Euler(0, 90, 0);
		
		if (time == 0)
		{
            ScoreKeeper.Lives--;
			QuestAssistant.ReportCartCastleHit();
			if (ScoreKeeper.Lives == 0)
				EndGame();
		
            gameObject.SetActive(false);
		}
	}
	
	private void EndGame()
	{
		if (ScoreKeeper.Score > ScoreKeeper.Highscore)
		{
			StateMachine.LoadState(State.Highscore, waitFunction: action => Coroutiner.WaitTimeThenAction(action, .6F));
		}
		else
		{
			StateMachine.LoadState(State.GameOver, waitFunction: action => Coroutiner.WaitTimeThenAction(action, .6F));
		}
	}

    public void ApplyVelocity(float addVel, float normPower)
    {
        lives--;

        // lives starts at 2 and is reset in OnEnable, so the first hit damages the cart and knocks
        // it back, and the second credits it.
        if (lives == 0)
        {
            Credit();
            AudioManager.PlaySound(SoundFX.CartDestroy);
        }
        else
        {
            AudioManager.PlaySound(SoundFX.CrateHit1);
            if (chips != null)
                chips.SetActive(true);

            if (damage != null)
                damage.SetActive(true);

            if (cartAnimator != null)
                cartAnimator.SetTrigger("Damage");
            
            addVel *= displacementFactor;

            // This is the same clamped blend as the ball's hit: with current velocity 70 the blend
            // is 0, so a scaled hit of -300 sets velocity to -300, and any lower result is held at
            // -150.
            float myVel = Mathf.Lerp(-20, 20, (velocity - 20) / 100);
            velocity = Mathf.Max (addVel - myVel, -150);

                Debug.Log("Vel: " + velocity);

                lastHitTime = Time.time;

        }

        
    }
	
	public void MaxTime(float xPos)
	{
		float minTime = Slope.DetermineOffset(xPos + 0.8F, 0.8F);
		time = Mathf.Max(minTime, time);
		transform.position = GetPos(time);
	}
    /// <summary>
    /// First call flings the cart and stops it moving. A call while it is flung credits coins and
    /// unlocks Class Act.
    /// </summary>
    public void Smash()
    {
        if (move)
        {
            StartCoroutine(Mash());
            move = false;
            lastHitTime = Time.time;

            AudioManager.PlaySound(SoundFX.CrateHit1);
        }
        else
        {
            Credit();
            Achievements.UnlockAchievement(Achievements.A_CLASS_ACT);
            AudioManager.PlaySound(SoundFX.CartDestroy);
        }
    }

    private IEnumerator Mash()
    {
        var startTime = Time.time;
        var lerpVal = 0.0f;
        var startpos = transform.position;

		
        while (lerpVal < 1)
        {
            // The flight lasts 0.45 s, lifted by twice the addheight curve and spinning 400
            // degrees per second; move is already false, so Move no longer places the cart.
            lerpVal = (Time.time - startTime)/0.45F;
            // Animation.curve lerp and adding the extra offset makes the rotation bump more realistic.
            transform.position = Vector3.Lerp(startpos, worldFlyPos, lerpVal);
            transform.position += new Vector3 (0, addheight.Evaluate(lerpVal) * 2, 0);
            transform.Rotate(0, 0, Time.deltaTime * 400);

            yield return null;
        }
    }

    public AnimationCurve addheight;

    private Vector3 GetPos(float time)
    {
        Vector3 normal = Slope.FindPerpendicular(Slope.path.GetDirection(time));

        return Slope.path.GetPoint(time) + (normal * height);
    }
    public void Deploy()
    {
        cart.SetActive(true);
        if (damage != null)
            damage.SetActive(false);

        gameObject.SetActive(true);
        velocity = 0F;
        time = 1F;
        move = true;
        deployed = true;
		// Places the cart on the slope at time 1 right away rather than at its first physics step.
		Move();

	}

    private void Credit()
    {
        // Both the second hit and the second Smash end here: adds the coins, spawns a copy of the
        // coin bag, then deactivates the cart, which stops its sound through OnDisable.
        ScoreKeeper.CartCoinsCollected += Constants.COINS_FOR_CART;
        SpawnCoins();
        gameObject.SetActive(false);
        QuestAssistant.ReportCartDestroyed();
    }

    private void SpawnCoins()
    {
        GameObject moneyBag = GameObject.Instantiate(coins.gameObject);
        moneyBag.transform.position = coins.transform.position;
        moneyBag.SetActive(true);
        CartCoinVacuum.Spawn(Constants.COINS_FOR_CART, transform.position);
    }

    public void Explode()
    {
        StartCoroutine(ExplodeCart());
        AudioManager.PlaySound(SoundFX.CartDestroy);

        // Turning the collider off at once keeps further hits from landing while the explosion
        // plays.
        mainCollider.enabled = false;

    }
    public static bool Alive;

    [FormerlySerializedAs("collider")]
    public Collider mainCollider;

    private IEnumerator ExplodeCart()
    {
        move = false;

        smoke.gameObject.SetActive(true);
        MainCamera.Shake(0.2f);
        // Smoke shows for 0.5 s before the cart body hides; the object itself deactivates 1.5 s
        // later and clears deployed.
        yield return new WaitForSeconds(0.5f);
        cart.SetActive(false);
        yield return new WaitForSeconds(1.5f);

        gameObject.SetActive(false);
        deployed = false;
    }

}
