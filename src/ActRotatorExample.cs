using UnityEngine;

public class ActRotatorExample : MonoBehaviour
{
	[Range(1, 100)]
	public float speed = 5;
	
    // Update is called once per frame
    void Update ()
    {
        // speed is in degrees per second about y; Range limits it to 1..100 in the inspector.
        transform.Rotate (0, speed * Time.deltaTime, 0);
    }
}
