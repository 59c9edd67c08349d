using UnityEngine;

public class ToggleOnAndroid : MonoBehaviour
{
	public GameObject normalAsset;
	public GameObject googleAsset;

	void Start() 
	{
#if UNITY_ANDROID && !UNITY_EDITOR
		bool isAndroid = true;
#else
		bool isAndroid = false;
#endif
		normalAsset.SetActive(!isAndroid);
		googleAsset.SetActive(isAndroid);
	}
}
