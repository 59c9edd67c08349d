/*
 * Shows one cross-promotion image in an animated panel and lets the player open its store link or
 * dismiss it. Static callers go through Show, which finds the panel through SetInstance or a
 * CrossPromoStaticAssigner in the scene, loads the sprite from Resources and fires the "Open"
 * trigger. Hiding fires "Close" and starts a coroutine that switches the object off a second
 * later. Showing or hiding again first stops that stored coroutine, so a pending switch-off cannot
 * hide a freshly shown promo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public struct CrossPromotion
{
    public string name;
    public string resource;

    public string urlFallback;
    public string urlIos;
    public string urlAndroid;
    public string urlWeb;

    public string urlAmazon;
    public string urlWindowsPhone;
    public string urlWindowsStore;

    public string urlOsx;
    public string urlWindows;

    /// <summary>
    /// Returns urlAndroid whatever the other URL fields hold.
    /// </summary>
    public string GetPlatformUrl()
    {
        return urlAndroid;
    }
}
public class CrossPromoUi : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Image _promo;
    [SerializeField]
    private CanvasGroup _closeGroup;

    private CrossPromotion _current;
    private IEnumerator _animating;

    private static CrossPromoUi _promoUi;

    /// <summary>
    /// Resolves the panel lazily and caches it. If no assigner exists, this returns null and
    /// searches the scene again on the next access.
    /// </summary>
    private static CrossPromoUi PromoUi
    {
        get
        {
            if (_promoUi != null)
                return _promoUi;

            CrossPromoStaticAssigner staticAssigner = FindObjectOfType<CrossPromoStaticAssigner>();
            if (staticAssigner == null)
                return null;

            _promoUi = staticAssigner.Get();
            return _promoUi;
        }
    }

    /// <summary>
    /// Keeps the first registered panel; later calls are ignored while one is set.
    /// </summary>
    public static void SetInstance(CrossPromoUi ui)
    {
        if (_promoUi != null)
            return;

        _promoUi = ui;
    }

    void ShowPromo(CrossPromotion promo)
    {
        this.gameObject.SetActive(true);

        if (_animating != null)
        {
            StopCoroutine(_animating);
            _animating = null;
        }

        _current = promo;
        _promo.sprite = Resources.Load<Sprite>(promo.resource);
        _animator.SetTrigger("Open");
    }

    void HidePromo()
    {
        _animator.SetTrigger("Close");

        if (_animating != null)
        {
            StopCoroutine(_animating);
            _animating = null;
        }

        _animating = CloseDisable();
        StartCoroutine(_animating);
    }

    /// <summary>
    /// The one-second wait gives the Close animation time to play before the object is deactivated.
    /// </summary>
    IEnumerator CloseDisable()
    {
        yield return new WaitForSeconds(1f);
        this.gameObject.SetActive(false);
    }

    public static void Show(CrossPromotion promo)
    {
        if (PromoUi == null)
            return;

        // A promotion with no resource, such as the default struct returned for an empty list,
        // shows nothing.
        if (string.IsNullOrEmpty(promo.resource))
            return;

        PromoUi.gameObject.SetActive(true);
        PromoUi.ShowPromo(promo);
    }

    public void TapPromo()
    {
        HidePromo();

        string url = _current.GetPlatformUrl();
        if (string.IsNullOrEmpty(url))
            return;

        Application.OpenURL(url);
    }

    public void TapClose()
    {
        // While the close group is not interactable, the close button and the escape key both do
        // nothing.
        if (!_closeGroup.interactable)
            return;

        HidePromo();
    }

    public static bool IsActive()
    {
        return PromoUi != null && PromoUi.gameObject.activeSelf;
    }

    void Update()
    {
        // EscapeThrottle reports at most one escape press per second.
        if (EscapeThrottle.IsEscape())
            TapClose();
    }
}
