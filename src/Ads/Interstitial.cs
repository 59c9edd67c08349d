/*
 * Front end for image interstitials, backed by a mediator that holds one Google interstitial
 * service. Init registers and initialises that service and relays its opened and closed events
 * through this class's own events. Launch shows a randomly chosen available service, or does
 * nothing when none is ready.
 */
namespace Ads
{
    public class Interstitial
    {
        private FullscreenAdMediator _imageMediator = new FullscreenAdMediator();

        public event Notification OnAdOpened;
        public event Notification OnAdClosed;

        public void Init()
        {
            _imageMediator.AddService(new FullScreenService(new GoogleInterstitialAdsWrapper(), "YOUR_ADMOB_INTERSTITIAL_ANDROID_ID", "YOUR_ADMOB_INTERSTITIAL_IOS_ID"));
            _imageMediator.Initialise();
            _imageMediator.AssignEvents(() => { if (OnAdOpened != null) OnAdOpened.Invoke(); }, () => { if (OnAdClosed != null) OnAdClosed.Invoke(); });
        }

        public void Launch()
        {
            IFullScreenAd service = _imageMediator.SelectService();
            if (service == null) return;
            service.ShowAd();
        }

        public bool IsAvailable()
        {
           return  _imageMediator.IsAvailable();
        }

    }
}
