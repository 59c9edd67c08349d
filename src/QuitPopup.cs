/*
 * Popup whose Quit action exits the application.
 */
using UnityEngine;

public class QuitPopup : Popup {

    public void Quit() {
        Application.Quit();
    }

    public override PopupType Type { get { return PopupType.Quit; } }
}
