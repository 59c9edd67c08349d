/*
 * Failure popup that closes the active popup on its own 1.5 seconds after being enabled.
 */
using System.Collections;
using UnityEngine;

public class PurchaseFailed : Popup {
    public override PopupType Type { get { return PopupType.PurchaseFailed; } }

    public void OnEnable() {
        StartCoroutine(Close());
    }

    IEnumerator Close() {
        yield return new WaitForSeconds(1.5f);
        Popups.CloseActivePopup();
    }
}
