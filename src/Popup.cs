/*
 * Base for popups: Enter activates the object and triggers its Enter animation, and Exit triggers
 * Exit and deactivates it later. Each frame, an escape press calls Escape, which closes the active
 * popup unless the cross-promo UI is showing.
 */
using UnityEngine;

public abstract class Popup : MonoBehaviour {
    public Animator anim;
    int _entries;

    public void Enter() {
        _entries++;
        gameObject.SetActive(true);
        anim.SetTrigger("Enter");
    }

    public void Exit() {
        anim.SetTrigger("Exit");
        // Deactivates 0.4 s later so the Exit animation can play first, unless entered again meanwhile.
        int entries = _entries;
        Coroutiner.WaitTimeThenAction(() => {
            if (entries == _entries) gameObject.SetActive(false);
        }, .4f);
    }

    public abstract PopupType Type { get; }

    protected virtual void Update() {
        if (!CrossPromoUi.IsActive() && EscapeThrottle.IsEscape()) {
            Escape();
        }
    }

    protected virtual void Escape() {
        Popups.CloseActivePopup();
    }
}
