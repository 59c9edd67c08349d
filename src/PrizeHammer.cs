/*
 * Plays sound and particle effects for the Hammer among its children, looked up on each enable.
 * With no Hammer found, both calls do nothing.
 */
using UnityEngine;

public class PrizeHammer : MonoBehaviour {
    Hammer hammer;

    void OnEnable() {
        hammer = GetComponentInChildren<Hammer>();
    }

    public void PlayFlourish() {
        if (hammer == null) {
            return;
        }
        AudioManager.PlaySound(hammer.flourishSound);
    }

    public void PlayHit() {
        if (hammer == null) {
            return;
        }
        AudioManager.PlaySound(hammer.hitSound);
        hammer.PlayHitParticles();
    }
}
