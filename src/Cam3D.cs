using UnityEngine;

/// <summary>
/// On the camera that shows the 3D prize present. Off until a present shows.
/// </summary>
public class Cam3D : MonoBehaviour
{
    static Camera _camera;

    void Awake()
    {
        _camera = GetComponent<Camera>();
        _camera.enabled = false;
    }

    public static void SetCamera(bool on)
    {
        _camera.enabled = on;
    }
}
