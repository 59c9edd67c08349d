/*
 * Publishes this object's BezierSpline through a static field in Awake so any script can read the
 * flight path; a later Awake overwrites it.
 */
using UnityEngine;

public class FlyPath : MonoBehaviour
{
	public static BezierSpline path;

	void Awake()
	{
		path = GetComponent<BezierSpline>();
	}
}
