/*
 * Reloads the Loader scene when this scene wakes without a local user.
 */
using UnityEngine;

public class loader : MonoBehaviour {
    void Awake() {
        if (LANTAVAN.Server.UserAssistant.LocalUser == null) {
            Application.LoadLevel("Loader");
        }
    }
}
