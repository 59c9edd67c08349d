/*
 * Drives a round's spawning: while the state machine is InGame and no tutorial pause is set,
 * Update counts down timers for balls and for the single pooled cart. Entering InGame restarts the
 * game clock and the cart timer through the state-enter event. On game over, it reports analytics,
 * queues an ad, counts the game and updates the high score.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    const float minSpawnTime = 2f;
    const float maxSpawnTime = 3.5f;
    float minCartSpawnTime = 15;
    float maxCartSpawnTime = 30;

    /// <summary>
    /// While true, Update returns early, so spawn timers and gameTime all freeze.
    /// </summary>
    public bool PauseForTutorial { get; set; }

    float nextSpawnTimer;
    public Transform leftEdge, rightEdge;
    public Transform ball;
    public GameObject[] balls;
    Cart _cart;
    public GameObject cart;
    float cartSpawnTimer;
    float gameTime;

    void Start()
    {
        // Both handlers are static events and must be removed in OnDestroy, or the events keep
        // this destroyed object referenced.
        StateMachine.OnStateEnter += StartClock;
        StateMachine.OnGameOver += OnGameOver;

        // One cart is made up front and reused; Update only calls Deploy on it.
        _cart = Instantiate(cart).GetComponent<Cart>();
        _cart.gameObject.SetActive(false);
    }

    void OnGameOver()
    {
        // Analytics
        BitAnalytics.Analytics.Event("Gameplay:GameTime:AllTimes", gameTime);
        BitAnalytics.Analytics.Event("Gameplay:Score:AllScores", ScoreKeeper.Score);
        BitAnalytics.Analytics.Event("Gameplay:Coins:AllCoinsCollected", ScoreKeeper.CartCoinsCollected);
        BitAnalytics.Analytics.Event("Gameplay:Coins:CoinsPerSecond", ScoreKeeper.CartCoinsCollected / gameTime);
        BitAnalytics.Analytics.Event("Gameplay:Hammers:AllHammers", HammerList.Index);
        BitAnalytics.Analytics.Event("Gameplay:Hammers:Score with Hammer " + HammerList.Index, ScoreKeeper.Score);
        BitAnalytics.Analytics.Event("Gameplay:Hammers:GameTime with Hammer " + HammerList.Index, gameTime);

        // Per-game breakdowns are sent only while the cached count is 25 or less.
        if (AnalyticCache.SavedInts.Get("GamesPlayed") <= 25)
        {
            int games = AnalyticCache.SavedInts.Get("GamesPlayed");
            BitAnalytics.Analytics.Event("Gameplay:GameTime:Game " + games, gameTime);
            BitAnalytics.Analytics.Event("Gameplay:Score:Game " + games, ScoreKeeper.Score);
            BitAnalytics.Analytics.Event("Gameplay:Coins:Game " + games, ScoreKeeper.CartCoinsCollected);
            BitAnalytics.Analytics.Event("Gameplay:Hammers:Game " + games, HammerList.Index);
        }

        // The ad attempt waits 1.65 s so it runs after the game-over screen has started.
        Coroutiner.WaitTimeThenAction(() => { Ads.AdVendor.UpdateAutoIntAndPlay(); }, 1.65f);

        Progression.GamesPlayed++;

        if (ScoreKeeper.Score > ScoreKeeper.Highscore)
        {
            ScoreKeeper.Highscore = ScoreKeeper.Score;
        }
    }

    void OnDestroy()
    {
        StateMachine.OnGameOver -= OnGameOver;
        StateMachine.OnStateEnter -= StartClock;
    }

    void StartClock(State state)
    {
        if (state == State.InGame)
        {
            gameTime = 0f;
            cartSpawnTimer = Random.Range(minCartSpawnTime, maxCartSpawnTime);
        }
    }

    void Update()
    {
        if (StateMachine.State != State.InGame || PauseForTutorial)
        {
            return;
        }

        nextSpawnTimer -= Time.deltaTime;

        // The cart timer only runs while no cart is alive, so the 15–30 s gap counts from when the
        // previous cart is gone.
        if (!Cart.Alive)
        {
            cartSpawnTimer -= Time.deltaTime;
        }

        gameTime += Time.deltaTime;

        if (nextSpawnTimer < 0)
        {
            SpawnBall();

            // After 30 s of play, Random.Range(0, 3) gives 0, 1 or 2, so there is a one-in-three
            // chance of a second ball.
            if (gameTime > 30 && Random.Range(0, 3) == 0)
            {
                SpawnBall();
            }
        }

        if (cartSpawnTimer < 0)
        {
            _cart.Deploy();
            cartSpawnTimer = Random.Range(minCartSpawnTime, maxCartSpawnTime);
        }
    }

    void SpawnBall()
    {
        // The delay shrinks with play time: at 0 s it is 2–3.5 s; at 20 s Lerp gives 0.7, so
        // 1.4–2.45 s; from 40 s on Lerp clamps to 0.4, so 0.8–1.4 s.
        nextSpawnTimer = Random.Range(minSpawnTime, maxSpawnTime) * Mathf.Lerp(1, .4f, gameTime / 40.0f);
        Vector3 pos = new Vector3(Random.Range(leftEdge.position.x, rightEdge.position.x), Random.Range(leftEdge.position.y, rightEdge.position.y), 0);
        // The integer Random.Range excludes its maximum, so only balls[0] to balls[2] are ever
        // spawned.
        int i = Random.Range(0, 3);
        Instantiate(balls[i], pos, new Quaternion());
    }
}
