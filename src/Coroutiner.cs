using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs delayed actions on a runner kept across scene loads.
/// </summary>
public class Coroutiner : MonoBehaviour
{
    static Coroutiner _instance;

    static Coroutiner Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject runner = new GameObject("Coroutiner");
                DontDestroyOnLoad(runner);
                _instance = runner.AddComponent<Coroutiner>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Runs the action after the given seconds. A null action is skipped.
    /// </summary>
    public static void WaitTimeThenAction(Action action, float seconds)
    {
        Instance.StartCoroutine(Wait(action, seconds));
    }

    static IEnumerator Wait(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (action != null)
        {
            action();
        }
    }
}
