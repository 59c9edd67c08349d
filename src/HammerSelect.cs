/*
 * Runs the hammer-shop carousel. When the store opens it spawns one object per hammer entry,
 * reusing the player's equipped hammer object for the current slot, lays them along a Bezier
 * spline and drops the right-hand neighbours in from above. Update turns mouse drags into a
 * fractional `focused` position, with rubber-banding past either end. On release it flings from
 * recent per-frame deltas until the carousel settles on a whole index, and FocusHammer then
 * attaches that hammer to the player hammer and updates the store. Buying runs through Purchasing
 * and PuchaseComplete. Exiting raises the neighbours, destroys the spawned copies and commits the
 * choice only if it is owned, while `_lockSwipe` blocks input during drops, raises and purchases.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Ads;
using LANTAVAN.Server;

public class HammerSelect : MonoBehaviour
{
    public Transform[] hammers;
    /// <summary>
    /// Settled carousel position, kept as a float so drag and inertia results can be stored in it;
    /// FocusedHammer rounds and clamps it to an array slot.
    /// </summary>
    float index;
    public BezierSpline path;
	
	/// <summary>
	/// Spline parameter (0..1) whose x matches the focused hammer when the store opened;
	/// PositionElements lays out every hammer relative to it.
	/// </summary>
	float firstPos;
	
    /// <summary>
    /// Spline-parameter distance between neighbouring hammers; Update also divides drag distance by
    /// it to get a distance in hammers.
    /// </summary>
    float spacing = 0.125f;
    /// <summary>
    /// Extra gap around the focused hammer. In PositionElements it blends from -0.15 at one slot
    /// left of focus to +0.15 at one slot right, and is 0 for the focused hammer itself.
    /// </summary>
    float firstSpacing = 0.15f;

    /// <summary>
    /// Spline parameter under the pointer when the press began; drag distance is measured from it.
    /// </summary>
    float hitX;
    float hitOffset;

	/// <summary>
	/// Live fractional position while dragging or coasting; it equals index once the carousel has
	/// settled.
	/// </summary>
	float focused;
    public Camera cam;
    /// <summary>
    /// Remaining fling distance in hammer units, consumed a little each frame at the end of Update.
    /// </summary>
    float _inertia;
    /// <summary>
    /// Drag value from the previous frame, used to get this frame's delta and to damp it at the
    /// ends.
    /// </summary>
    float _lastDif;
    float _tapBeginTime;

    public AnimationCurve dropCurve;

    bool _sliding;
    bool _previewingSwing;

    public static HammerSelect Instance;
    public HammerLogic hammer;
    Transform _hammerObj;

    /// <summary>
    /// Last five per-frame drag deltas, newest first; their sum sets the release speed.
    /// </summary>
    float[] _speedSamples = new float[5];

    public AnimationCurve flingCurve;
    bool _centering;

    HammerDarken[] hammerVis;

    public GameObject ballPrefab;
    public Transform ballSpawnPos;

    bool _isFocused;

    public HammerStore store;

    bool _lockSwipe;

    /// <summary>
    /// World Y that neighbouring hammers fall from on open and rise to on exit.
    /// </summary>
    float _dropHeight = 11f;

    /// <summary>
    /// Example: with 3 hammers, an index of 2.6 rounds to 3 and is clamped to 2.
    /// </summary>
    int FocusedHammer
    {
        get
        {
            return Mathf.Clamp(Mathf.RoundToInt(index), 0, hammers.Length - 1);
        }
    }

    bool StoreOpen
    {
        get { return StateMachine.State == State.Store; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _hammerObj = hammer.transform;
    }

    /// <summary>
    /// The order matters here. index must be set before SpawnHammers, because FocusedHammer picks
    /// which slot reuses the equipped object. firstPos is read from that object's x before
    /// PositionElements moves anything.
    /// </summary>
    public void OpenStore()
    {
        index = HammerList.Index;
        focused = index;

        hammer.ResetPos();

        SpawnHammers();
        firstPos = DetermineOffset(hammers[FocusedHammer].transform.position.x);

        PositionElements();
        StartCoroutine(DropHammers());
        FocusHammer();

        MainCamera.Zoom(true);
    }

    /// <summary>
    /// Builds hammers and hammerVis as parallel arrays. Every hammer prefab needs a HammerDarken
    /// component, since the result is used directly. Unowned hammers are dimmed to 0.35 brightness,
    /// which LightenHammer undoes after a purchase.
    /// </summary>
    void SpawnHammers()
    {
        GameObject[] hams = HammerList.Instance.hammers;

        hammers = new Transform[hams.Length];
        hammerVis = new HammerDarken[hams.Length];

        for (int i = 0; i < hammers.Length; i++)
        {
            if (i == FocusedHammer)
            {
                hammers[i] = hammer.hammerObj.transform;
            }
            else
            {
                hammers[i] = Instantiate<GameObject>(hams[i]).transform;
            }

            hammerVis[i] = hammers[i].GetComponent<HammerDarken>();
            if (!OwnedHammer(i))
            {
                hammerVis[i].SetBrightness(0.35f);
            }
        }
    }

    /// <summary>
    /// Leaves the focused slot alone because FocusHammer has attached that object to the player
    /// hammer; every other slot holds a copy made for the store.
    /// </summary>
    void DestroyHammers()
    {
        for (int i = 0; i < hammers.Length; i++)
        {
            if (i != FocusedHammer)
            {
                Destroy(hammers[i].gameObject);
            }
        }
    }

    void Update()
    {
        // Input is ignored outside the store state and while a drop, raise or purchase holds the
        // lock.
        if (!StoreOpen || _lockSwipe) { return; }

        if (Input.GetMouseButtonDown(0) && !_centering)
        {
            // A new press clears the fling state and samples, so that speed from an earlier drag
            // cannot carry over.
            hitX = DetermineOffset(GetWorldMouseX());

            _inertia = 0;

            _speedSamples = new float[5];
            _tapBeginTime = Time.time;
            _lastDif = 0;
        }
        if (Input.GetMouseButton(0) && !_centering)
        {
            // Converts pointer travel into hammer units at half the pointer's pace. For example,
            // with spacing 0.125, pointer travel of 0.25 along the spline gives 0.25 / 0.125 / 2 =
            // 1 hammer.
            float diff = DetermineOffset(GetWorldMouseX()) - hitX;
            diff /= spacing;
            diff /= 2f;

            // Movement above 0.05 hammers turns a press into a slide. The focused hammer is
            // detached from the player hammer so it moves with the carousel, and store exit stays
            // locked until FocusHammer runs again.
            if (!_sliding && Mathf.Abs(diff) > 0.05f && !_previewingSwing)
            {
                _sliding = true;
                hammers[FocusedHammer].parent = null;

                _isFocused = false;
                store.LockExit = true;
            }
            if (_sliding)
            {
                // Rubber band: past either end, only a fraction d of this frame's movement is
                // kept, and d falls from 1 to 0 as the overshoot reaches 1.5 hammers. Example: at
                // index 0 with diff 0.75, min = 0.75 / 1.5 = 0.5, so d = 0.5 and half the movement
                // is kept.
                if (index - diff < 0 || focused - diff > hammers.Length - 1)
                {
                    float min = diff > 0 ? Mathf.Abs(index - diff) / 1.5f : (index - diff - hammers.Length + 1) / 1.5f;
                    float d = Mathf.Lerp(1, 0, min);

                    float newD = diff - _lastDif;
                    newD *= d;
                    diff = _lastDif + newD;
                }

                focused = index - diff;
                PositionElements();

                // The damped per-frame delta is recorded, so the fling speed near the ends is
                // reduced as well.
                UpdateSamples(diff - _lastDif);

                _lastDif = diff;
            }
            else if (Time.time - _tapBeginTime > 0.2f && !_previewingSwing && _isFocused && OwnedHammer(FocusedHammer))
            {
                // Holding for more than 0.2 s without sliding, on a settled hammer that is owned,
                // starts a swing preview and spawns one demo ball. _previewingSwing keeps this to
                // once per press and prevents a slide from starting.
                _previewingSwing = true;
                hammer.PreviewSwing = true;

                SpawnDemoBall();
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // A fling is only launched when the carousel is left between two positions.
            if (!Mathf.Approximately(focused % (1f), 0f))
            {
                index = focused;

                // Release speed in hammer units: the sum of the last five deltas divided by the
                // frame time and scaled by 0.03.
                float vel = CombineSamples() / Time.deltaTime * 0.03f;

                // Target slot is the nearest whole index to where the speed would carry the
                // carousel, clamped to the array.
                float dest = Mathf.Clamp(Mathf.RoundToInt(index - vel), 0, hammers.Length - 1);

                // This simplifies to index - dest, so coasting ends exactly on the target.
                // Example: index 1.4 and vel 0.8 give dest 1 and _inertia 0.4, so focused moves
                // from 1.4 to 1.0.
                _inertia = vel - (dest - (index - vel));

                _sliding = false;

                AudioManager.PlaySound(SoundFX.WhooshIn);
            }

            _previewingSwing = false;
            hammer.PreviewSwing = false;
        }

        if (Mathf.Abs(_inertia) > 0)
        {
            // Each frame removes 10·deltaTime of the remaining distance, an ease-out. Once less
            // than 0.01 is left, the whole remainder is applied so the carousel lands exactly.
            float delta = Mathf.Abs(_inertia) > 0.01f ? _inertia * 10f * Time.deltaTime : _inertia;

            _inertia -= delta;
            focused -= delta;

            index = focused;

            PositionElements();

            if (Mathf.Abs(_inertia) < 0.01f)
            {
                // At this point FocusedHammer rounds focused to the target slot.
                FocusHammer();
            }
        }
    }

    void SpawnDemoBall()
    {
        Instantiate(ballPrefab, ballSpawnPos.position, ballPrefab.transform.rotation);
    }

    /// <summary>
    /// The argument is a hammer index, looked up in the local user's owned list.
    /// </summary>
    bool OwnedHammer(int focusedHammer)
    {
        return UserAssistant.LocalUser.hammersOwned.Contains(focusedHammer);
    }

    /// <summary>
    /// The camera zoom-out and the hammer raise run at the same time. The callback only runs after
    /// RaiseHammers finishes. The carousel choice is stored in HammerList.Index only if it is
    /// owned; otherwise HammerList.RefreshHammer is called.
    /// </summary>
    public void ExitStore(Action callback)
    {
        MainCamera.Zoom(false);
        StartCoroutine(RaiseHammers(callback));

        if (OwnedHammer(FocusedHammer))
        {
            HammerList.Index = FocusedHammer;
        }
        else
        {
            HammerList.Instance.RefreshHammer();
        }
    }

    /// <summary>
    /// Applies the same owned-only rule as ExitStore, but without any animation.
    /// </summary>
    public void SetHammer()
    {
        if (OwnedHammer(FocusedHammer))
        {
            HammerList.Index = FocusedHammer;
        }
        else
        {
            HammerList.Instance.RefreshHammer();
        }
    }

    /// <summary>
    /// Attaches the hammer to the player hammer's transform with zero local rotation. It shows the
    /// buy button only if the hammer is not owned, and lifts the exit lock set when sliding began.
    /// </summary>
    void FocusHammer()
    {
        hammers[FocusedHammer].transform.parent = _hammerObj;
        hammers[FocusedHammer].transform.localEulerAngles = Vector3.zero;
        hammer.SetActiveHammer(hammers[FocusedHammer].gameObject);

        SetBuyButton(!OwnedHammer(FocusedHammer));

        _isFocused = true;

        AudioManager.PlaySound(SoundFX.HammerClick);

        store.SetPlace(FocusedHammer);
        store.LockExit = false;
    }

    float CombineSamples()
    {
        float total = 0;
        for (int i = 0; i < _speedSamples.Length; i++)
        {
            total += _speedSamples[i];
        }
        return total;
    }

    /// <summary>
    /// Shifts older samples one place along, so the oldest is dropped and the newest goes into slot
    /// 0.
    /// </summary>
    void UpdateSamples(float diff)
    {
        for (int i = _speedSamples.Length - 1; i >= 1; i--)
        {
            _speedSamples[i] = _speedSamples[i - 1];
        }

        _speedSamples[0] = diff;
    }

    float GetWorldMouseX()
    {
        return cam.ScreenToWorldPoint(Input.mousePosition).x;
    }

    /// <summary>
    /// Each hammer's spline parameter is firstPos + spacing·(i − focused) plus the focus gap.
    /// Mathf.Lerp clamps its t, so rotation is -70° at and left of focus and 0° from one slot right
    /// onward. Hammers left of focus are also shifted 5 world units left in x per slot. Example:
    /// with focused 2, hammer 1 sits at firstPos − 0.275, tilted -70° and moved 5 units left.
    /// </summary>
    void PositionElements()
    {
        for (int i = 0; i < hammers.Length; i++)
        {
			float diff = i - focused;
			
			float lerper = (diff + 1) / 2f;
			
			float additional = Mathf.Lerp(-firstSpacing, firstSpacing, lerper);

            float rotDif = Mathf.Lerp(-70f, 0f, diff);
            float offset = firstPos + additional + spacing * (i - focused);

            float squeeze = Mathf.Min(0f, diff) * 5f;

            hammers[i].transform.position = path.GetPoint(offset) + new Vector3(squeeze, 0, 0);

            hammers[i].transform.localEulerAngles = new Vector3(0, 0, rotDif);
        }
    }

    /// <summary>
    /// Lifts the hammers in slots index+1 to index+4, never slot 0, with a 0.1 s stagger between
    /// them. It waits only for the last one, then destroys the copies, unlocks input and invokes
    /// the callback.
    /// </summary>
    IEnumerator RaiseHammers(Action callback)
    {
        _lockSwipe = true;

        int minHammer = Mathf.Max(1, Mathf.RoundToInt(index + 1));
        int maxHammer = Mathf.Min(hammers.Length - 1, Mathf.RoundToInt(index + 4));
        for (int i = minHammer; i <= maxHammer; i++)
        {
            Vector3 start = hammers[i].position;

            Vector3 dest = hammers[i].position;
            dest.y = _dropHeight;

            float duration = 0.5f;

            if (i == maxHammer)
            {
                yield return StartCoroutine(DropHammer(hammers[i], start, dest, duration));
            }
            else
            {
                StartCoroutine(DropHammer(hammers[i], start, dest, duration));
                yield return new WaitForSeconds(0.1f);
            }
        }

        DestroyHammers();
        _lockSwipe = false;

        if (callback != null)
        {
            callback.Invoke();
        }
    }

    /// <summary>
    /// Mirrors RaiseHammers. First every hammer in the window is moved up and its landing spot
    /// cached, then they fall from the farthest inward, and the routine waits for the nearest one
    /// to land. When the window holds a single slot, nothing is animated and input unlocks at once.
    /// </summary>
    IEnumerator DropHammers()
    {
        Dictionary<int, Vector3> cachedPositions = new Dictionary<int, Vector3>();

        int minHammer = Mathf.Clamp(Mathf.RoundToInt(index + 1), 1, hammers.Length - 1);
        int maxHammer = Mathf.Min(hammers.Length - 1, Mathf.RoundToInt(index + 4));

        if (minHammer == maxHammer)
        {
            _lockSwipe = false;
            yield break;
        }

        _lockSwipe = true;

        for (int i = maxHammer; i >= minHammer; i--)
        {
            Vector3 pos = hammers[i].position;
            cachedPositions.Add(i, pos);

            pos.y = _dropHeight;
            hammers[i].position = pos;
        }
        
        for (int i = maxHammer; i >= minHammer; i--)
        {
            Vector3 start = hammers[i].position;
            start.y = _dropHeight;

            Vector3 dest = cachedPositions[i];

            float duration = 0.5f;

            if (i == minHammer)
            {
                yield return StartCoroutine(DropHammer(hammers[i], start, dest, duration));
            }
            else
            {
                StartCoroutine(DropHammer(hammers[i], start, dest, duration));
                yield return new WaitForSeconds(0.1f);
            }
        }

        _lockSwipe = false;
    }

    /// <summary>
    /// Movement follows dropCurve over duration seconds. The loop only ends once the curve's output
    /// reaches 1, so the curve must end at 1 or above or the caller's yield never returns.
    /// </summary>
    IEnumerator DropHammer(Transform hammer, Vector3 startPos, Vector3 dest, float duration)
    {
        float startTime = Time.time;
        float t = 0;
        while (t < 1)
        {
            t = (Time.time - startTime) / duration;
            t = dropCurve.Evaluate(t);
            hammer.transform.position = Vector3.Lerp(startPos, dest, t);

            yield return null;
        }
    }

    /// <summary>
    /// Bisects the spline parameter between 0 and 1 to find where the spline's x reaches targetX,
    /// assuming x grows along the spline. It stops within the threshold or after 100 steps. A
    /// target outside the spline's x range converges toward an endpoint.
    /// </summary>
    float DetermineOffset(float targetX, float closenessThreshold = 0.01f)
    {
        float btm = 0;
        float top = 1;
        float mid = 0.5f;

        int its = 0;
        while (Mathf.Abs(path.GetPoint(mid).x - targetX) > closenessThreshold && its < 100)
        {
            mid = (top - btm) / 2f + btm;

            if (path.GetPoint(mid).x < targetX)
            {
                btm = mid;
            }
            else
            {
                top = mid;
            }

            its++;
        }
		
		return mid;
    }

    void SetBuyButton(bool show)
    {
        store.SetBuyButton(show);
    }

    /// <summary>
    /// Swipes stay locked until PuchaseComplete reports back. The product id comes from the Hammer
    /// component on the focused object.
    /// </summary>
    public void Buy()
    {
        _lockSwipe = true;

        Purchasing.Purchase(hammers[FocusedHammer].GetComponent<Hammer>().productId, PuchaseComplete, "Store");

        store.HideBuy();
    }

    /// <summary>
    /// On success, the hammer is brightened and recorded as owned, and Play is shown after 1.2 s.
    /// Ads are turned off, and unauthenticated users get the service popup on exit. Owning 10 or
    /// more hammers unlocks an achievement. On failure, analytics note reachability and biller
    /// state, and Buy reappears after 0.2 s. Both paths release the swipe lock.
    /// </summary>
    void PuchaseComplete(bool purchaseSuccess)
    {
        if (purchaseSuccess)
        {
            StartCoroutine(LightenHammer(hammerVis[FocusedHammer]));
            UserAssistant.AddHammer(FocusedHammer);

            Coroutiner.WaitTimeThenAction(() => { store.ShowPlay(); }, 1.2f);

            BitAnalytics.Analytics.Event("Purchased Real Money Hammer:Hammer " + FocusedHammer);
            BitAnalytics.Analytics.Event("Purchasing:Purchase Success");
            Popups.Load(PopupType.PurchaseSuccess);

            UserAssistant.DisableAds();
			
            AdVendor.UseAutoAds = false;
			
            store.RemoveAdText();

            if (!ServerAssistant.IsAuthenticated())
            {
                store.ShowExitPopup = true;
            }

            if (UserAssistant.LocalUser.hammersOwned.Count >= 10)
            {
                Achievements.UnlockAchievement(Achievements.A_VARIETY_PACK);
            }
        }
        else
        {
            BitAnalytics.Analytics.Event("Purchasing:Purchase Fail");
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                BitAnalytics.Analytics.Event("Purchasing:Purchase Fail - No Internet");
            }
            if (Purchasing.Initialised)
            {
                BitAnalytics.Analytics.Event("Purchasing:Purchase Fail - Biller Initialised");
            }
            else
            {
                BitAnalytics.Analytics.Event("Purchasing:Purchase Fail - Biller Not Initialised");
            }

            Popups.Load(PopupType.PurchaseFailed);

            Coroutiner.WaitTimeThenAction(() => { store.ShowBuy(); }, 0.2f);
        }

        _lockSwipe = false;
    }

    /// <summary>
    /// Runs a 0.3 s linear fade to full brightness. Mathf.Lerp clamps p, so the last frame sets
    /// exactly 1.
    /// </summary>
    IEnumerator LightenHammer(HammerDarken hammer)
    {
        float current = hammer.Brightness;

        float startTime = Time.time;

        float p = 0f;
        while (p < 1f)
        {
            p = (Time.time - startTime) / 0.3f;
            hammer.SetBrightness(Mathf.Lerp(current, 1f, p));

            yield return null;
        }
    }
}
