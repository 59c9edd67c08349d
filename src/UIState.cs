/*
 * Base for the screens StateMachine shows. Enter activates the object and runs its callback. Exit
 * either hides it at once or plays an animated exit and hides it later. Update routes an escape
 * press to Escape only when no popup or cross-promo is open.
 */
using System;
using UnityEngine;

public abstract class UIState : MonoBehaviour
{
    public Animator animator;
    public float transitionTime;
    public float exitTime;

    public abstract State State { get; }

    public virtual void Exit(Action callback = null)
    {
        // Without an animator, the callback runs first and the object is then hidden at once.
        if (animator == null)
        {
            if (callback != null)
            {
                callback();
            }

            gameObject.SetActive(false);
            return;
        }

        // The callback fires after transitionTime and the hide after exitTime, on separate timers,
        // so the next screen can start before this one has disappeared.
        animator.SetTrigger("Exit");
        Coroutiner.WaitTimeThenAction(callback, transitionTime);
        Coroutiner.WaitTimeThenAction(() => gameObject.SetActive(false), exitTime);
    }

    public virtual void Enter(Action callback = null)
    {
        gameObject.SetActive(true);

        if (callback != null)
        {
            callback();
        }
    }

    protected virtual void Update()
    {
        if (!Popups.IsAnyActive() && !CrossPromoUi.IsActive() && EscapeThrottle.IsEscape())
        {
            Escape();
        }
    }

    protected virtual void Escape()
    {
    }
}
