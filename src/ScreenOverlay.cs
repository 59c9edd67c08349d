using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Covers the screen around a level reload. Kept across scene loads so the cover stays while the
/// level reloads.
/// </summary>
public class ScreenOverlay : MonoBehaviour
{
    const float FadeTime = 0.3f;

    static ScreenOverlay _instance;
    Image _cover;

    static ScreenOverlay Instance
    {
        get
        {
            if (_instance == null)
            {
                new GameObject("ScreenOverlay").AddComponent<ScreenOverlay>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);

        _cover = GetComponent<Image>();
        if (_cover == null)
        {
            _cover = gameObject.AddComponent<Image>();
        }
        SetCover(0f);
    }

    /// <summary>
    /// Covers the screen, then calls back.
    /// </summary>
    public static void TransitionIn(Action callback)
    {
        Instance.StartCoroutine(Instance.Fade(1f, callback));
    }

    /// <summary>
    /// Uncovers the reloaded level, then calls back.
    /// </summary>
    public static void TransitionOut(int lastMapIndex, int currentMap, Action callback)
    {
        Debug.Log(string.Format("Transition from map {0} to map {1}", lastMapIndex, currentMap));
        Instance.StartCoroutine(Instance.Fade(0f, callback));
    }

    IEnumerator Fade(float target, Action callback)
    {
        float start = _cover.color.a;

        for (float t = 0f; t < 1f; )
        {
            t = Mathf.Min(1f, t + Time.deltaTime / FadeTime);
            SetCover(Mathf.Lerp(start, target, t));
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    void SetCover(float alpha)
    {
        _cover.color = new Color(0f, 0f, 0f, alpha);
        _cover.enabled = alpha > 0f;
    }
}
