using UnityEngine;

public class BuyButtonPositioner : MonoBehaviour
{

    public Transform worldPos;
    public Camera cam;
    public Canvas canvas;

    private RectTransform _tform;

    private float _width;
    private float _height;

    private void Start()
    {
        _tform = GetComponent<RectTransform>();

        // Compares 16:9 to the screen's aspect. On a 4:3 screen it is 1.333, so _width becomes
        // 1440 while height stays 1080.
        var skewedRatio = 1.7777778F / (Screen.width / (float)Screen.height);

        
        _width = 1920F / skewedRatio;
        _height = 1080F;
    }

    private void Update ()
    {
        //Get the relative screen position of the transform
        var pos = cam.WorldToViewportPoint(worldPos.position);

        //Figure out the position of the object on the canvas in screenspace
        var newPos = new Vector2(pos.x * _width, pos.y * _height);

        // Viewport 0..1 times the reference size gives the position; the screen centre on 16:9
        // maps to (960, 540).
        _tform.anchoredPosition = newPos;
    }
}
