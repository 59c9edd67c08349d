/*
 * Moves the object along the spline from its end to its start over two seconds, then repeats.
 */
using UnityEngine;

public class BezierDebug : MonoBehaviour
{
    public BezierSpline spline;
    private float _ticker = 0;

    // Update is called once per frame
    void Update ()
    {
        _ticker += Time.deltaTime * .5f;
        _ticker = _ticker % 1;


        float percent = 1 - _ticker;
        transform.position = spline.GetPoint(percent);

	}
}
