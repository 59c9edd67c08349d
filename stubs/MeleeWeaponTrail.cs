// Stand-in for the MeleeWeaponTrail asset (the hammer's swing trail): nothing is drawn; it holds
// whether the trail is emitting.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
    public bool Emit { get; set; }
}
