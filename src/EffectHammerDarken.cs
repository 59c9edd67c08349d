/*
 * Extends hammer darkening to particle systems. Each system's start colour is scaled from a copy
 * taken in Awake, so repeated calls darken relative to the original instead of compounding.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectHammerDarken : HammerDarken
{
    public ParticleSystem[] particles;

    private List<Color> _startColours;

    void Awake()
    {
        _startColours = new List<Color>();

        for (int i = 0; i < particles.Length; i++)
        {
            _startColours.Add(particles[i].startColor);
        }
    }

    public override void SetBrightness(float brightness)
    {
        for (int i = 0; i < particles.Length; i++)
        {
            // Multiplying the whole Color also scales alpha: brightness 0.5 turns (1,1,1,1) into
            // (0.5,0.5,0.5,0.5).
            particles[i].startColor = _startColours[i] * brightness;
        }

        base.SetBrightness(brightness);
    }
}
