/*
 * Success popup that closes the active popup by itself one second after being enabled.
 */
using System.Collections;
using UnityEngine;

public class PurchaseSucess : Popup {
    public override PopupType Type { get { return PopupType.PurchaseSuccess; } }

    public void OnEnable() {
        StartCoroutine(Close());
    }

    IEnumerator Close() {
        yield return new WaitForSeconds(1f);
        Popups.CloseActivePopup();
    }
}
