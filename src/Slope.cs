/*
 * Finds positions along a slope's BezierSpline, which Awake stores in a static so the static
 * methods can reach it. DetermineOffset bisects the spline parameter t until the point offset by
 * the given size reaches the target x.
 */
using UnityEngine;

public class Slope : MonoBehaviour {

	public static BezierSpline path;

	void Awake() {
		path = GetComponent<BezierSpline>();
	}

	public static float DetermineOffset(float targetX, float diameter) {

		float rightT = 1f;
		float leftT = 0f;
		float testT = 0.5f;
		
		int attempts = 0;
		// Bisection assumes x grows with t. It stops within 0.05 units or after 100 halvings and
		// returns the last t tried.
		while (Mathf.Abs(GetPos(testT, diameter).x - targetX) > 0.05f && attempts < 100) {
			testT = (rightT-leftT)/2f + leftT;
			
			if (GetPos(testT, diameter).x < targetX)
				leftT = testT;
			else
				rightT = testT;
			attempts++;
		}

		return testT;
	}

	static Vector3 GetPos(float time, float radius) {
		Vector3 perp = FindPerpendicular(path.GetDirection(time));
		return path.GetPoint(time) + (perp * radius);
	}

	/// <summary>
	/// For a direction of (1,0,0), the cross product gives (0,-1,0), and negating it yields
	/// (0,1,0), which is 90° counter-clockwise.
	/// </summary>
	public static Vector3 FindPerpendicular(Vector3 dir) {
		Vector3 perp = Vector3.Cross(dir, Vector3.forward);
		perp.Normalize();
		return -perp;
	}
}
