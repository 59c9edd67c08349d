/*
 * Runs the first-play tutorial once the game enters InGame with the tutorial unfinished. It spawns
 * a hand guide, pauses the spawner and drops balls one at a time while coaching the press, hold
 * and release of the hammer. Whenever the player is late, time slows to a stop under a darkening
 * overlay. Rounds repeat until one passes without letting go during the hold, up to four drops,
 * then the tutorial is marked complete.
 */
using System.Collections;
using BitAnalytics;
using UnityEngine;

public class TutorialHandler : MonoBehaviour {
    public GameObject Hand;
    private Animator handAnim;

    public Spawner spawner;
    public GameObject ball;
    public HammerLogic hammer;
    public Transform spawnPos;
    public SpriteRenderer overlay;
    bool perfectedTutorial = false;

    // Use this for initialization
    public void Start() {
        // Players who haven't finished the tutorial get a paused spawner from the start.
        spawner.PauseForTutorial = !Settings.CompletedTutorial;
        // StateMachine.OnStateEnter is static, so this handler is removed in OnDestroy.
        StateMachine.OnStateEnter += StartTute;
    }

    void OnDestroy() {
        StateMachine.OnStateEnter -= StartTute;
    }

    void StartTute(State state) {
        if (state == State.InGame && !Settings.CompletedTutorial) {
            StartCoroutine(Tutorial());
        }
    }

    IEnumerator Tutorial() {
        // From here on, Hand refers to the spawned instance rather than the prefab.
        Hand = Instantiate(Hand, new Vector3(0, -2, 0), Hand.transform.rotation) as GameObject;
        handAnim = Hand.GetComponent<Animator>();
        int tutes = 0;
        // tutes counts drops, so tutes <= 3 allows at most four: rounds at 0, 1, 2 and 3, then the
        // loop stops.
        while (!perfectedTutorial && tutes <= 3) {
            yield return StartCoroutine(DropTutorialBall());
            // Logged after every drop, perfect or not.
            Analytics.Event("Progression:Tutorial:Completed Tutorial");
            tutes++;
        }
        Analytics.Event("Progression:Tutorial:Tutorial Plays", tutes);
        spawner.PauseForTutorial = false;
        Settings.CompletedTutorial = true;
        // Ends the tutorial's slow-down; a pause screen showing now sets the scale on Resume.
        if (!TimeKeeper.Paused) TimeKeeper.Scale = 1f;
    }

    IEnumerator DropTutorialBall() {
        Hand.SetActive(false);
        spawner.PauseForTutorial = true;
        hammer.LockHammer = true;
        TimeKeeper.Scale = 0.9f;
        Instantiate(ball, spawnPos.position, new Quaternion());
        yield return new WaitForSeconds(1.8f);
        hammer.LockHammer = false;

        Hand.SetActive(true);
        // Wait for thumb to come into position
        float time = 0f;
        float pauseStartTime = 0f;
        float p = 0f;

        // Each round starts as perfect; only letting go during the hold phase clears it.
        perfectedTutorial = true;

        // Press phase lasts 0.4 s of scaled time; holding the button, or ForceChargeHammer set
        // elsewhere, ends it early.
        while (!hammer.ForceChargeHammer && p < 1f) {
            p = time / .4f;
            p = Mathf.Clamp01(p);

            if (Input.GetMouseButton(0)) {
                hammer.ForceChargeHammer = true;
            }
            yield return null;
            // time keeps counting scaled time, because the hold phase subtracts it from 1.3 s.
            time += Time.deltaTime * TimeKeeper.Scale;
        }

        // ------ Slow to introduce pausing
        if (!hammer.ForceChargeHammer) {
            overlay.enabled = true;
            pauseStartTime = Time.time;
            while (!hammer.ForceChargeHammer) {
                p = (Time.time - pauseStartTime) / .4f;
                p = Mathf.Clamp01(p);
                TimeKeeper.Scale = 1f - (p);

                if (Input.GetMouseButtonDown(0)) {
                    hammer.ForceChargeHammer = true;
                }

                overlay.color = new Color(0f, 0f, 0f, (p / 2f));
                yield return null;
                time += Time.deltaTime * TimeKeeper.Scale;
            }
            overlay.enabled = false;
            TimeKeeper.Scale = 1f;
        }
        // ------
        // Wait for thumb to get into holding-position
        handAnim.SetTrigger("Hold");

        // Hold phase takes what remains of 1.3 s: if the press phase used 0.3 s, holding lasts 1.0
        // s of scaled time.
        float holdDelay = 1.3f - time;
        float freezeTime = .4f;

        while (holdDelay > 0f) {
            if (!Input.GetMouseButton(0)) {
                // Letting go early clears perfectedTutorial and starts a slow-down lasting 0.4 s
                // or 90% of the hold left, whichever is less. With 0.2 s left, freezeTime is 0.18
                // s.
                if (Input.GetMouseButtonUp(0)) {
                    overlay.enabled = true;
                    perfectedTutorial = false;
                    pauseStartTime = Time.time;
                    freezeTime = Mathf.Min(.4f, holdDelay * 0.9f);
                    Debug.Log(holdDelay + " " + freezeTime);
                }
                p = (Time.time - pauseStartTime) / freezeTime;
                p = Mathf.Clamp01(p);
                TimeKeeper.Scale = 1f - (p);
                overlay.color = new Color(0f, 0f, 0f, (p / 2f));
            } else if (Input.GetMouseButtonDown(0)) {
                overlay.enabled = false;
                TimeKeeper.Scale = 1f;
            }

            yield return null;
            // At scale 0, holdDelay stops shrinking, so the phase can only finish after the player
            // presses again.
            holdDelay -= Time.deltaTime * TimeKeeper.Scale;
        }

        handAnim.SetTrigger("Release");

        // Wait for thumb to slam
        time = 0f;
        p = 0f;
        // Release phase gives 0.25 s of scaled time to let go; releasing fires the hammer and
        // clears ForceChargeHammer one frame later, ending the loop.
        while (hammer.ForceChargeHammer && p < 1f) {
            p = time / .25f;
            p = Mathf.Clamp01(p);

            if (Input.GetMouseButtonUp(0)) {
                hammer.ReleaseHammer();
                yield return null;
                hammer.ForceChargeHammer = false;
            }

            yield return null;
            time += Time.deltaTime * TimeKeeper.Scale;
        }

        // Still holding after 0.25 s: time slows to a stop over 0.2 s under the overlay until the
        // player lets go.
        if (hammer.ForceChargeHammer) {
            overlay.enabled = true;
            pauseStartTime = Time.time;
            while (hammer.ForceChargeHammer) {
                p = (Time.time - pauseStartTime) / .2f;
                p = Mathf.Clamp01(p);
                TimeKeeper.Scale = 1f - (p);

                overlay.color = new Color(0f, 0f, 0f, (p / 2f));
                if (Input.GetMouseButtonUp(0)) {
                    hammer.ReleaseHammer();
                    yield return null;
                    hammer.ForceChargeHammer = false;
                }
                yield return null;
            }
            overlay.enabled = false;
            TimeKeeper.Scale = 1f;
        }

        Hand.SetActive(false);

        // One-second gap before the next drop or the end of the tutorial.
        yield return new WaitForSeconds(1f);
    }
}
