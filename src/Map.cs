/*
 * Picks and sets up the scrolling background. Awake reuses a ParallaxScroller already first under
 * this object, otherwise it creates the next prefab from maps, rotating from a random start chosen
 * on the first load. The scroller is held statically so CenterMap and Scroll need no instance. The
 * first load also sends open analytics and the time since the last open.
 */
using UnityEngine;
using System;
using BitAnalytics;

public class Map : MonoBehaviour
{
    public GameObject[] maps;
    public static int mapIndex;

    public GameObject hammer;
    public GameObject castle;

    static ParallaxScroller mapScroller;

    static bool _FirstLoad = true;
    public static int CurrentMap { get; private set; }
    public static bool FirstLoad { get { return _FirstLoad; } }
    public static int LastMapIndex { get; private set; }

    void Awake()
    {
        // Awake and OnDestroy both do nothing on frame 0.
        if (Time.frameCount == 0) { return; }

        if (_FirstLoad)
        {
            mapIndex = UnityEngine.Random.Range(0, maps.Length);

            Analytics.Event("GameOpened");

            if (TimeKeeper.HasEntry("LastOpen"))
            {
                TimeSpan difference = DateTime.UtcNow - TimeKeeper.UnlockTime("LastOpen");

                // The unit depends on the gap: minutes under an hour, hours under a day, days
                // beyond. For example, 90 minutes is reported as 1.5.
                if (difference.TotalMinutes < 60)
                {
                    Analytics.Event("OverlapSinceLastOpen", (float)difference.TotalMinutes);
                }
                else if (difference.TotalHours < 24)
                {
                    Analytics.Event("OverlapSinceLastOpen", (float)difference.TotalHours);
                }
                else
                {
                    Analytics.Event("OverlapSinceLastOpen", (float)difference.TotalDays);
                }
            }
        }

        SpawnMap();
    }

    void SpawnMap()
    {
        if (transform.childCount > 0)
        {
            Transform bkg = transform.GetChild(0);

            ParallaxScroller scroller = bkg.GetComponent<ParallaxScroller>();
            if (scroller != null)
            {
                mapScroller = scroller;
                mapScroller.Setup(hammer, castle);
                return;
            }
        }

        // mapIndex is static, so it survives reloads. The modulo keeps it in range, and the
        // increment moves the next load to the following map. Example: with 3 maps and mapIndex 4,
        // map 1 is used and the next load uses map 2.
        int index = mapIndex % maps.Length;
        CurrentMap = index;

        mapIndex += 1;

        GameObject map = Instantiate<GameObject>(maps[index]);
        map.transform.parent = transform;

        mapScroller = map.GetComponent<ParallaxScroller>();
        mapScroller.Setup(hammer, castle);
    }

    public static void CenterMap(Action callback)
    {
        mapScroller.CenterMap(callback);
    }

    public static void Scroll(bool right)
    {
        mapScroller.Scroll(right);
    }

    void OnDestroy()
    {
        if (Time.frameCount == 0) { return; }

        // Records the map just shown and clears the first-load flag, so later Awakes skip the
        // random pick and the open analytics.
        LastMapIndex = CurrentMap;
        if (_FirstLoad)
        {
            _FirstLoad = false;
        }
    }
}
