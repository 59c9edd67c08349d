/*
 * Drives the player's hammer. Holding the pointer, pressed below the top 15% of the screen,
 * rotates the hammer back to charge. Releasing, or passing the rotation limit, starts a Swing
 * coroutine that turns it a full circle, or two at full power. Along the way, overlap-sphere tests
 * push balls and carts or smash carts. New prefabs arrive through HammerList.OnHammerUpdated, and
 * state events stop the lift sound or enable the animator at game over. Quest progress is reported
 * when a swing ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class HammerLogic : MonoBehaviour 
{
	private float SwingProgression
	{
		get
		{
			// Fraction of the retraction done: with initialRot 270, current z 235 and maxRotation
			// 200, this gives 35/70 = 0.5.
			return (initialRot - transform.eulerAngles.z) / (initialRot - maxRotation);
		}
	}
	
	/// <summary>
	/// maxRotation is the z angle where charging auto-releases; retractSpeed is in degrees per
	/// second before time scaling.
	/// </summary>
	private const float maxRotation = 200,
                        retractSpeed = 80f,
                        swingTime = 0.8f;
	
	public AnimationCurve powerCurve;

	private bool swinging;
	public AnimationCurve swingMotion;
	private float swingPower;
	
	private Transform centerPoint;
                        
	private float initialRot;
	
	private AudioSource hammerLiftSFX;

	public bool PreviewSwing { get; set; }
	
	private bool _maxPowerSwing;

	/// <summary>
	/// Static, so it holds the hammer spawned most recently by any HammerLogic.
	/// </summary>
	public static Hammer hammer;
	private float progression;
    public GameObject hammerObj { get; private set; }
    public bool LockHammer { get; set; }
    public bool ForceChargeHammer { get; set; }
    private bool _charging;

    public Animator anim;

    Vector3 initPos;
    public AnimationCurve hammerSpeedBalance;
    private float _hammerSpeed;

    void Awake()
    {
        // Subscribing in Awake, which precedes every Start in the scene, lets HammerList.Start's
        // RefreshHammer spawn the first hammer here.
        HammerList.OnHammerUpdated += SwitchHammer;
        initPos = transform.position;
    }

	// Use this for initialization
	protected void Start () 
	{
		// ResetPos, SwingProgression and the swing end angle all depend on this rest angle
		// captured at Start.
		initialRot = transform.eulerAngles.z;
		PreviewSwing = false;
		StateMachine.OnGameOver += OnGameOver;
        StateMachine.OnStateExit += OnStateExited;
	}

    void OnStateExited(State state)
    {
        if (state == State.InGame)
        {
            StopSoundFX();
        }
    }

    void OnGameOver()
    {
        this.anim.enabled = true;
        AudioManager.PlaySound(SoundFX.Whoosh);
    }

	void StopSoundFX()
	{
		if (hammerLiftSFX) { hammerLiftSFX.Stop(); }
	}

    public void ResetPos()
    {
        this.anim.enabled = false;

        transform.position = initPos;
        transform.eulerAngles = new Vector3(0, 0, initialRot);
    }

    void OnDestroy()
    {
        HammerList.OnHammerUpdated -= SwitchHammer;

        StateMachine.OnGameOver -= OnGameOver;
        StateMachine.OnStateExit -= OnStateExited;
    }

    public void SwitchHammer()
    {
        SwitchHammer(HammerList.Index);
    }

    public void SwitchHammer(int index)
    {
        // Requires HammerList.Instance to be set and index to be within its hammers.
        var prefab = HammerList.Instance.hammers[index];

        if (hammerObj != null)
        {
            // Destroy takes effect at the end of the frame, so the old and new hammer coexist
            // briefly.
            Destroy(hammerObj);
        }

        SetActiveHammer(Instantiate(prefab, transform.position, transform.rotation) as GameObject);
    }

    public void SetActiveHammer(GameObject obj)
    {
        hammerObj = obj;
        hammerObj.transform.parent = this.transform;
        hammer = hammerObj.GetComponent<Hammer>();
        // Reassigning parent keeps the world scale, so local scale is reset to one afterwards.
        hammerObj.transform.localScale = Vector3.one;
        centerPoint = hammer.centerPoint;
        // Evaluated once per hammer; it multiplies every swing's duration.
        _hammerSpeed = hammerSpeedBalance.Evaluate(hammer.ReturnSwingMultiplier());
    }
	
	// Update is called once per frame
	void Update () 
	{
        if (Input.GetMouseButtonDown(0))
        {
            // Presses in the top 15% of the screen never start a charge.
            if (Input.mousePosition.y / Screen.height < 0.85f)
            {
                _charging = true;
            }
        }
        // Cleared before the early return so a release during a swing or lock is not carried over.
        if (Input.GetMouseButtonUp(0))
        {
            _charging = false;
        }

        // Input is ignored while swinging, while locked, or outside InGame unless a preview swing
        // is allowed.
        if (swinging || (StateMachine.State != State.InGame && !PreviewSwing) || LockHammer) { return; }

        if ((Input.GetMouseButton(0) && _charging) || ForceChargeHammer)
        {
            // Time scale is applied twice: at scale 0.5 the hammer retracts at a quarter speed, 20
            // degrees per second.
            transform.Rotate(0, 0, Time.deltaTime * -retractSpeed  * TimeKeeper.Scale * TimeKeeper.Scale);
            hammer.SetBarAmount(SwingProgression);
            
            if (!hammerLiftSFX)
                hammerLiftSFX = AudioManager.PlaySound(SoundFX.HammerLift, true);

            // Once z drops below maxRotation the hammer releases on its own, unless
            // ForceChargeHammer keeps it charging.
            if (transform.localEulerAngles.z < maxRotation && !ForceChargeHammer)
            {
                ReleaseHammer();
            }
        }

        if ((Input.GetMouseButtonUp(0) && !ForceChargeHammer))
        {
            ReleaseHammer();
        }
    }

    public void ReleaseHammer()
    {
        // A tap with no retraction does not swing.
        if (SwingProgression == 0)
            return;

        hammer.SetBarAmount(0f);
        if (hammerLiftSFX != null)
        {
            hammerLiftSFX.Stop();
            hammerLiftSFX = null;
        }

        StartCoroutine(Swing());
    }

	void FixedUpdate()
	{
		if(!swinging) { return; }
		// During a swing, collisions are also tested each physics step, alongside the tests inside
		// the Swing loop.
		CheckCollisions();
	}

	List<Ball> CheckCollisions()
	{
		// Returns null rather than an empty list when nothing is in the .75 sphere.
		Collider[] hits = Physics.OverlapSphere(centerPoint.position, .75f);

        List<Ball> balls = null;
        if (hits.Length == 0) { return balls; }

		if (_maxPowerSwing)
		{
			MainCamera.Shake(.15f);
		}

        // Hit particles play for any overlap; every collider whose name lacks "ball" is handled as
        // a Cart.
        hammer.PlayHitParticles();

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].name.Contains("ball"))
            {
                Ball ball = hits[i].GetComponent<Ball>();

                // Only a ball moving away, or one not hit in the last 0.5 s, is pushed again, so
                // overlapping steps do not re-hit it.
                if (ball.velocity > 0 || Time.time - ball.lastHitTime > .5f)
                {
                    // Force scales with power: swingPower 0.5 gives -550.
                    ball.ApplyVelocity(-Mathf.Lerp(100, 1000, swingPower), swingPower);
                }

                ball.MaxTime(centerPoint.position.x + .75f);
                if (balls == null)
                    balls = new List<Ball>();

                balls.Add(ball);
            }
            else
            {
				Cart cart = hits[i].GetComponent<Cart>();
                Debug.Log("progression: " + progression);
				// A full-power swing smashes a cart hit in the first half of the swing or already
				// flung, at most once per 0.15 s.
				if(_maxPowerSwing && Time.time - cart.lastHitTime > .15f)
				{
					if(progression < .5f || cart.Flung)
					{
						cart.Smash();
						continue;
					}
				}

                if(cart.velocity > 0 || Time.time - cart.lastHitTime > .5f)
                {
                    cart.ApplyVelocity(-Mathf.Lerp(100, 1000, swingPower), swingPower);
                }

                cart.MaxTime(centerPoint.position.x + .75f);
            }
        }

        return balls;
	}
	
	IEnumerator Swing()
	{
		swinging = true;
		hammer.SetTrail(true);
		
		float timeSinceStart = 0;
		var startAngle = transform.eulerAngles;
		
		// One full turn past the rest angle; full power adds a second turn.
		var endAngle = new Vector3(0, 0, 360 + initialRot);
		
		swingPower = powerCurve.Evaluate(SwingProgression);
		// At power 0 the duration is 0.8 × 1.5 = 1.2 s; at power 1 it is 0.8 × 0.8 = 0.64 s, then
		// × 1.8 = 1.152 s, and both are then scaled by _hammerSpeed.
		float duration = swingTime * Mathf.Lerp(1.5f, swingTime, swingPower);

		if(swingPower == 1)
		{
			_maxPowerSwing = true;
			duration *= 1.8f;
			endAngle.z += 360;
			AudioManager.PlaySound(hammer.flourishSound, Settings.Flourishes);
		}

        duration *= _hammerSpeed;

		// Pitch runs from 0.8 to 1.5, volume from 0.6 to 0.8 and delay from 0.2 s to 0.05 s as
		// power rises.
		float pitch  = Mathf.Lerp(swingTime, 1.5f, swingPower);
		float volume = Mathf.Lerp(.6f, swingTime, swingPower);
		float delay = Mathf.Lerp(.2f, .05f, swingPower);

		AudioManager.PlaySoundWithDelay(SoundFX.Whoosh, volume, pitch, delay);


		float t = 0;

        HashSet<Ball> hitThisSwing = new HashSet<Ball>();

        bool hitOnFirstSwing = false;
		while(t < 1)
		{
			// t is taken before time advances, so the first step is at t = 0 and the last places
			// the hammer exactly at endAngle.
			t = Mathf.Min(timeSinceStart / duration, 1);
			timeSinceStart += Time.deltaTime * TimeKeeper.Scale;

			progression = t;
			float p = swingMotion.Evaluate(t);
			transform.eulerAngles = Vector3.Lerp(startAngle, endAngle, p);

            List<Ball> hitBalls = CheckCollisions();
            
            if(hitBalls != null)
            {
                for(int i = 0; i < hitBalls.Count; i++)
                {
                    if (!hitThisSwing.Contains(hitBalls[i]))
                    {
                        hitThisSwing.Add(hitBalls[i]);
                    }
                }

                if(_maxPowerSwing)
                {
                    // The achievement needs a hit before progression 0.4 and another after it
                    // within the same full-power swing.
                    if(!hitOnFirstSwing && progression < .4f)
                    {
                        hitOnFirstSwing = true;
                    }
                    
                    if(hitOnFirstSwing && progression > .4f)
                    {
                        Achievements.UnlockAchievement(Achievements.A_PREPARE_FOR_TROUBLE);
                    }
                }
            }

			// The final step does not yield, so cleanup runs in the same frame.
			if(t < 1)
				yield return new WaitForFixedUpdate();
		}

		// Quest reports: a full-power swing with or without a hit, and hits on more than one
		// distinct ball.
		if(_maxPowerSwing && hitThisSwing.Count > 0)
			QuestAssistant.ReportFullCharge();

		if(_maxPowerSwing && hitThisSwing.Count <= 0)
			QuestAssistant.ReportNoHitFullCharge();

        if (hitThisSwing.Count > 1)
            QuestAssistant.HitMultiple(hitThisSwing.Count);
        
		// Cleared here so the next swing does not start as a full-power one.
		_maxPowerSwing = false;
		swinging = false;
		hammer.SetTrail(false);
	}
}
