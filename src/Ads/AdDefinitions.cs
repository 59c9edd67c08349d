/*
 * Shared ad vocabulary: result codes, banner placement, and the interfaces that banner and
 * full-screen ad providers implement. Providers raise Notification events when ads are shown,
 * hidden, opened or closed. ShowAd reports its outcome through an optional AdResult callback.
 */
namespace Ads {
    public enum AdResult {
        Finished,
        Skipped,
        Failed,
        NoneAvailable,
    }

    public enum BannerPos {
        Top,
        Bottom,
    }

    public interface IBannerAd {
        event Notification OnBannerShown;
        event Notification OnBannerHidden;

        bool IsAvailable();

        void Init(string adId, bool showOnLoad, BannerPos pos);

        void Show();

        void Hide();

        UnityEngine.Rect BannerSize();
    }

    public interface IFullScreenAd {
        event Notification OnAdOpened;
        event Notification OnAdClosed;

        bool IsAvailable();

        void Init(string adId);

        void ShowAd(System.Action<AdResult> callback = null, bool incentivised = false);
    }

    public delegate bool IsAudioOn();

    public delegate void Notification();

    public delegate void ToggleAudio(bool mute);
}
