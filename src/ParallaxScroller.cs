using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// On each map prefab. Scrolls the map's layers (its children, back to front), the hammer and the
/// castle between the play position and a side position; nearer layers move further.
/// </summary>
public class ParallaxScroller : MonoBehaviour
{
    public float distance = 8f;
    public float scrollTime = 0.6f;

    Transform[] _movers;
    Vector3[] _playPositions;
    float[] _depths;
    float _offset;
    IEnumerator _scrolling;

    /// <summary>
    /// Records the play position of every layer, the hammer and the castle.
    /// </summary>
    public void Setup(GameObject hammer, GameObject castle)
    {
        int layers = transform.childCount;
        _movers = new Transform[layers + 2];
        _depths = new float[layers + 2];

        for (int i = 0; i < layers; i++)
        {
            _movers[i] = transform.GetChild(i);
            _depths[i] = (i + 1f) / layers;
        }

        _movers[layers] = hammer.transform;
        _movers[layers + 1] = castle.transform;
        _depths[layers] = 1f;
        _depths[layers + 1] = 1f;

        _playPositions = new Vector3[_movers.Length];
        for (int i = 0; i < _movers.Length; i++)
        {
            _playPositions[i] = _movers[i].position;
        }
        _offset = 0f;
    }

    public void CenterMap(Action callback)
    {
        ScrollTo(0f, callback);
    }

    public void Scroll(bool right)
    {
        ScrollTo(right ? 1f : -1f, null);
    }

    void ScrollTo(float target, Action callback)
    {
        if (_scrolling != null)
        {
            StopCoroutine(_scrolling);
        }
        _scrolling = Scrolling(target, callback);
        StartCoroutine(_scrolling);
    }

    IEnumerator Scrolling(float target, Action callback)
    {
        float start = _offset;

        for (float t = 0f; t < 1f; )
        {
            t = Mathf.Min(1f, t + Time.deltaTime / scrollTime);
            _offset = Mathf.Lerp(start, target, t * t * (3f - 2f * t));

            for (int i = 0; i < _movers.Length; i++)
            {
                _movers[i].position = _playPositions[i] + new Vector3(_offset * distance * _depths[i], 0f, 0f);
            }
            yield return null;
        }

        _scrolling = null;

        if (callback != null)
        {
            callback();
        }
    }
}
