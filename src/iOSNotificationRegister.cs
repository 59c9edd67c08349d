/*
 * Holds only an empty Start, so attaching it changes nothing.
 */
using UnityEngine;

public class iOSNotificationRegister : MonoBehaviour
{

	void Start () {
	}
}
