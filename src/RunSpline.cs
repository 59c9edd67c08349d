/*
 * Moves this object along a spline over a given number of seconds, either forward from the start
 * or in reverse from the end, then runs the optional callback and destroys the object. Nothing
 * happens until Begin is called.
 */
using UnityEngine;
using System;

public class RunSpline : MonoBehaviour {

    private Transform _pos;
    private BezierSpline _spline;
    private bool _started =false;

    float _ticker = 0;
    float _tickerTarget = 0;
    private Action _callback;

    private bool _reverse = false;

    public void Begin(BezierSpline spline, float time, Action callback = null, bool reverse = false)
    {
        _pos = transform;
        _spline = spline;
        _started = true;

        _reverse = reverse;
        _ticker = reverse ? time : 0;
        _tickerTarget = time;

        _callback = callback;
        Debug.Log("<color=yellow> I'm alive </color>");
    }

    // Update is called once per frame
    void Update ()
    {
        if (!_started)
            return;

        if (_pos == null || _spline == null)
        {
            Destroy(gameObject);
            return;
        }

        if (_reverse)
        {
            _pos.position = _spline.GetPoint(_ticker/_tickerTarget);
            _ticker -= Time.deltaTime;

            if (_ticker < 0)
            {
                if (_callback != null)
                        _callback();
                Destroy(gameObject);
            }
        }
        else
        {
            // The parameter is elapsed time over total time: with a time of 2, one second in, it
            // is 0.5. The position is set before the ticker advances, so the last frame stops just
            // short of the end.
            _pos.position = _spline.GetPoint(_ticker / _tickerTarget);
            _ticker += Time.deltaTime;

            if (_ticker > _tickerTarget)
            {
                if (_callback != null)
                    _callback();
                Destroy(gameObject);
            }
        }  	
	}

}
