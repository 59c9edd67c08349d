using UnityEngine;

public abstract class Popup : MonoBehaviour {
    public Animator anim;

    public void Enter() {
        gameObject.SetActive(true);
        anim.SetTrigger("Enter");
    }

    public void Exit() {
        anim.SetTrigger("Exit");
        // Deactivates 0.4 s later so the Exit animation can play first.
        Coroutiner.WaitTimeThenAction(() => {
            gameObject.SetActive(false);
        }, .4f);
    }

    public abstract PopupType Type { get; }

    protected virtual void Update() {
        // Back is ignored while the cross-promo UI is active. Subclasses override Escape to act
        // before closing.
        if (!CrossPromoUi.IsActive() && EscapeThrottle.IsEscape()) {
            Escape();
        }
    }

    protected virtual void Escape() {
        Popups.CloseActivePopup();
    }
}
