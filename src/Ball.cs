/*
 * Drives one ball: it drops until it meets the surface of Slope.path, then slides along the spline
 * parameter time, where 0 is the castle end and 1 the far end. Each fixed step adds the slope's
 * vertical tangent to velocity, and ApplyVelocity replaces it on a hit, so the sign of velocity
 * sets the direction of travel. Reaching 0 costs a life and may end the game, and reaching 1
 * scores. Static counters and a per-type layer table are shared by all balls, claimed in Start and
 * released in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ball : MonoBehaviour
{
    private BezierSpline spline;
    private bool grounded;
    private float fallTime;
	public float displacementFactor;
    [HideInInspector]
    public float velocity;
    [HideInInspector]
    public float lastHitTime = -1;
    public float radius = .5F;
    private Vector3 _lastPos;
    private float _cirumference;
    public BallType type;
	public Animator anim;
	public SpriteRenderer[] spriteElements;
	public Transform ballFace;

	
	void Start()
	{
		spline = Slope.path;
		time = Slope.DetermineOffset(transform.position.x, radius);
		StateMachine.OnGameOver += Destroy;
	
		_cirumference = 2*Mathf.PI * radius;

		SetBallDepth();

		ballsAlive++;

		// Only the first ball of a game is watched. It loses the flag when hit, and reaching the
		// castle while still flagged unlocks Pay Attention.
		payAttentionBall = ballsThisGame == 0;
		ballsThisGame++;
		if (ballsAlive == 20)
			Achievements.UnlockAchievement(Achievements.A_PROFESSIONAL_JUGGLING);
	}


	private static int ballsAlive = 0;
	private static int ballsThisGame = 0;
	private bool payAttentionBall = false;

	
	/// <summary>
	/// Per ball type, maps a depth layer to whether a live ball holds it; entries are never
	/// removed, only set false when freed, so the next ball of that type can reuse the layer.
	/// </summary>
	private static readonly Dictionary<BallType, Dictionary<int, bool>> layerGuide = new Dictionary<BallType, Dictionary<int, bool>>
	{
		{BallType.Light, new Dictionary<int, bool>() },
		{BallType.Medium, new Dictionary<int, bool>() },
		{BallType.Heavy, new Dictionary<int, bool>() },
	};

	private int _depth = -1;
	
	private void SetBallDepth()
	{
		_depth = GetBallDepth();
		foreach (var sprite in spriteElements)
		{
			sprite.sortingOrder += _depth * 2;
		}
	}

	
	private int GetBallDepth()
	{
		var guide = layerGuide[type];
		var layer = 0;
		var found = false;
		// Takes the lowest free layer: with layers 0 and 1 held and 0 then released, the next ball
		// of that type gets 0 again; if none is free it adds the next index.
		while (!found)
		{
			//If we never added an index for the layer, add it and use it
			if (!guide.ContainsKey(layer))
			{
				guide.Add(layer, true);
				found = true;
			}

			//if the guide shows there are no balls at this index, use it
			else if (!guide[layer])
			{
				found = true;
				guide[layer] = true;
			}
			//guide has been marked, look for next layer
			else
				layer++;
		}

		return layer;
	}

	private void OnDestroy()
	{
		StateMachine.OnGameOver -= Destroy;
		if (_depth < 0)
			return;

		layerGuide[type][_depth] = false;
		ballsAlive--;
	}

	void FixedUpdate()
	{
		if (TimeKeeper.Paused)
			return;

        if (!grounded)
        {
            fallTime += Time.deltaTime;
            // lerp grows with fall time, so the drop per step keeps rising: after 0.5 s of falling
            // it is 0.1 units per step, and after 1 s it is 0.2.
            var lerp = fallTime / .5f;  
            transform.position -= new Vector3(0, .1f * lerp, 0);
            Vector3 pos = GetPos(time);
            if (transform.position.y < pos.y)
            {
                transform.position = pos;
                grounded = true;
				PlayBallLand();
                _lastPos = transform.position;
				anim.SetTrigger("Grounded");
            }
        }
        else
        {
			//Apply Bounce physics
			
			velocity += spline.GetVelocity(time).y;

            //Position is equal to time  [0:1]
            //Velocity is direction + speed
            //So larger the velocity the longer it takes 
            //to get to destination
		time -= slideSpeed * (velocity / 80) * TimeKeeper.Scale;
					
            // Positive velocity lowers time toward the castle and negative velocity raises it;
            // velocity 80 at scale 1 moves time 0.004 per step. Clamping makes the exact 0 and 1
            // checks below reachable.
            time = Mathf.Clamp(time, 0, 1);
			
            if (time == 0)
            {
                // Unity defers the GameObject's destruction until after this update, so the life
                // and achievement handling below still runs.
                Destroy();
				if (StateMachine.State != State.InGame)
					return;

                ScoreKeeper.Lives--;
				QuestAssistant.ReportBallCastleHit();
				if (ScoreKeeper.Lives == 0)
                    EndGame();

				if (payAttentionBall)
					Achievements.UnlockAchievement(Achievements.A_PAY_ATTENTION);
            }
            else if (time == 1)
            {
                Destroy();
				if (StateMachine.State != State.InGame)
					return;

                ScoreKeeper.Score++;
				QuestAssistant.ClearedBall(type);
				AudioManager.PlaySound(SoundFX.ScoreUpdated);

			}

            transform.position = GetPos(time);
            // A ball moving up the slope fast enough is blended toward the matching point on
            // FlyPath.path: speed 200 or less stays on the slope, 450 goes halfway, and 700 or
            // more sits fully on the fly path.
            if (velocity < 0)
            {
                //the more velocity
                float lerp = Mathf.Clamp01((Mathf.Abs(velocity) - 200) / 500);

                transform.position = Vector3.Lerp(transform.position, GetFlyPos(time), lerp);
            }

            float dis = Vector3.Distance(transform.position, _lastPos);
            // Rolls the face by arc length: with radius 0.5 the circumference is about 3.14, so
            // moving 0.785 turns it 90 degrees; moving right negates the angle.
            float rotAmount = (dis / _cirumference) * 360;
            if (transform.position.x > _lastPos.x)
                rotAmount *= -1;
			ballFace.Rotate(0F, 0F, rotAmount);
            _lastPos = transform.position;
        }
	}


	private void PlayBallLand()
	{
		switch (type)
		{
			case BallType.Light:
			AudioManager.PlaySound(SoundFX.BallLand, 0.8F, 2.5F);
			break;

			case BallType.Medium:
			AudioManager.PlaySound(SoundFX.BallLand, 1.5F, 1.2F);
			break;

			case BallType.Heavy:
			AudioManager.PlaySound(SoundFX.BallLand, 3F, 0.75F);
			break;
		}
	}
	
	private void EndGame()
	{
		ballsThisGame = 0;
		if (ScoreKeeper.Score > ScoreKeeper.Highscore)
		{
			StateMachine.LoadState(State.Highscore, waitFunction: action => Coroutiner.WaitTimeThenAction(action, .6F));
		}
		else
		{
			StateMachine.LoadState(State.GameOver, waitFunction: action => Coroutiner.WaitTimeThenAction(action, .6F));
		}
	}
	
    private Vector3 GetPos(float time)
    {
        Vector3 normal = Slope.FindPerpendicular(spline.GetDirection(time));

        return spline.GetPoint(time) + (normal * radius);
    }

    private Vector3 GetFlyPos(float time)
    {
        Vector3 perp = Slope.FindPerpendicular(spline.GetDirection(time));
        return FlyPath.path.GetPoint(time) + perp * radius;
    }

    public void ApplyVelocity(float addVel, float normPower)
    {
		addVel *= displacementFactor;

        // Mathf.Lerp clamps its factor, so a current velocity of 20 or less gives -20, 120 or more
        // gives 20, and 70 gives 0. With velocity 70, a scaled hit of -300 sets velocity to -300.
        float vel = Mathf.Lerp(-20, 20, (velocity - 20) / 100);
        velocity = addVel - vel;
        lastHitTime = Time.time;

        //Play a funny sound based on the force it was hit with
		float volume = Mathf.Lerp(0.2F, 0.7F, normPower);
		float pitch = Mathf.Lerp(0.7F, 0.9F, normPower) * (1 - 0.25F * (1- displacementFactor));
		AudioManager.PlaySound(HammerLogic.hammer.hitSound, volume, pitch);
		
		payAttentionBall = false;
		
    }
	
	public void MaxTime(float xPos)
	{
		float minTime = Slope.DetermineOffset(xPos + radius, radius);
		// Only ever raises time, pushing the ball toward the far end to at least the offset
		// DetermineOffset gives for xPos plus radius; a ball already further along keeps its
		// place.
		time = Mathf.Max(minTime, time);
		transform.position = GetPos(time);
		anim.SetTrigger("Hit");
	}

    private void Destroy()
    {
        Destroy(gameObject);
    }

	private float time = .5F;
	private float slideSpeed = 0.004F;
}
