/*
 * Tints the hammer sprite to a uniform grey level at full alpha and exposes that level as
 * Brightness: 1 leaves the sprite's colours unchanged and 0 makes it black.
 */
using UnityEngine;

public class HammerDarken : MonoBehaviour
{

    public SpriteRenderer hammer;

    public float Brightness { get; private set; }

    public virtual void SetBrightness(float brightness)
    {
        Brightness = brightness;
        hammer.color = new Color(brightness, brightness, brightness, 1f);
    }
}
