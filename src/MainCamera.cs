/*
 * Gives static access to the orthographic main camera. Awake stores the instance, scales the size
 * to the screen's aspect capped at 7.2, and derives the zoom amount and downward drop from that
 * size. Shake and Zoom start coroutines on the stored instance, and Shake also raises
 * OnCameraShake.
 */
using UnityEngine;
using System.Collections;

public class MainCamera : MonoBehaviour
{
    Camera cam;
    public delegate void ShakeNotify(float duration);
    public static event ShakeNotify OnCameraShake;
    static MainCamera mainCam;

    float camSize;
    float camZoomDrop;
    bool zoomedIn;
    float zoomInRatio = 0.85f;

    public AnimationCurve motion;

    Vector3 initalCamPos;

    void Awake()
    {
        mainCam = this;

        cam = gameObject.GetComponent<Camera>();

        // Scales the size by the ratio of 16:9 to the actual aspect. A 2:1 screen shrinks it by
        // 0.889 and a 4:3 screen grows it by 1.333 before the 7.2 cap.
        float trueRatio = (16 / 9f) / ((float)Screen.width / Screen.height);

        cam.orthographicSize = cam.orthographicSize * trueRatio;
        cam.orthographicSize = Mathf.Min(cam.orthographicSize, 7.2f);

        camSize = cam.orthographicSize;

        // The ratio is 0 at size 7.2 and 1 at size 6, clamped, so smaller views zoom harder and
        // drop further. Example: size 6.6 gives ratio 0.5, a zoom ratio of 0.925 and a drop of
        // 0.475.
        float ratio = Mathf.InverseLerp(7.2f, 6f, camSize);

        zoomInRatio = Mathf.Lerp(0.95f, 0.9f, ratio);

        camZoomDrop = Mathf.Lerp(0, 0.95f, ratio);

        zoomedIn = false;

        initalCamPos = cam.transform.position;
    }

    public static Camera Cam()
    {
        return mainCam.cam;
    }

    public static void Shake(float duration = 0.15f)
    {
        mainCam.StartCoroutine(mainCam.ShakeCam(duration));

        if (OnCameraShake != null) { OnCameraShake(duration); }
    }

    public static void Zoom(bool zoomIn)
    {
        mainCam.StartCoroutine(mainCam.ZoomCam(zoomIn));
    }

    /// <summary>
    /// Each frame jitters the size by up to ±0.1 and the z rotation by up to ±1°. Afterwards it
    /// restores the saved size and zero rotation.
    /// </summary>
    IEnumerator ShakeCam(float duration)
    {
        float size = cam.orthographicSize;

        float startTime = Time.time;

        while ((Time.time - startTime) < duration)
        {
            float mag = Random.Range(-0.1f, 0.1f);
            cam.orthographicSize = size + mag;

            mag = Random.Range(-1f, 1f);

            Vector3 rot = new Vector3(0,0,mag);
            cam.transform.eulerAngles = rot;

            yield return null;
        }

        cam.orthographicSize = size;
        cam.transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Both ends are computed from the stored base size and initial position, not the current ones,
    /// so every zoom lands on the same two poses. It lasts 0.5 s along motion and only ends once
    /// that curve reaches 1.
    /// </summary>
    IEnumerator ZoomCam(bool zoomIn)
    {
        float startTime = Time.time;
        float t = 0;

        float start = zoomIn ? camSize : camSize * zoomInRatio;
        float end = zoomIn ? camSize * zoomInRatio : camSize;

        Vector3 startPos = zoomIn ? initalCamPos : initalCamPos - new Vector3(0,camZoomDrop,0);
        Vector3 endPos = zoomIn ? initalCamPos - new Vector3(0, camZoomDrop, 0) : initalCamPos;

        while (t < 1)
        {
            t = (Time.time - startTime) / 0.5f;

            t = motion.Evaluate(t);

            cam.orthographicSize = Mathf.Lerp(start, end, t);
            cam.transform.position = Vector3.Lerp(startPos, endPos, t);

            yield return null;
        }

        zoomedIn = !zoomedIn;
    }
}
