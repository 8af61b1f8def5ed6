// Stand-ins for Google Mobile Ads (Android.Gms.Ads) and the Facebook Audience Network
// (Xamarin.Facebook.Ads): ad views and interstitials that never fill here. Every load reports "no
// fill" to its listener at once, as the networks do when they have no ad.
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
    public sealed class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public const int ErrorCodeNoFill = 3;

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public abstract class AdListener : Java.Lang.Object
    {
        public virtual void OnAdLoaded() { }
        public virtual void OnAdClosed() { }
        public virtual void OnAdFailedToLoad(int p0) { }
    }

    public class AdView : ViewGroup
    {
        public AdView(Context context) : base(context) { }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }

        public void LoadAd(AdRequest request) => AdListener?.OnAdFailedToLoad(AdRequest.ErrorCodeNoFill);
    }

    public class InterstitialAd : Java.Lang.Object
    {
        public InterstitialAd(Context context) { }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        /// <summary>
        /// Fixed at false in this stub, so ShowInterstitialAd never shows a Google ad; in the
        /// Google library it turns true after a successful load.
        /// </summary>
        public bool IsLoaded => false;

        public void LoadAd(AdRequest request) => AdListener?.OnAdFailedToLoad(AdRequest.ErrorCodeNoFill);

        public void Show() { }
    }
}

namespace Xamarin.Facebook.Ads
{
    public interface IAd { }

    public class AdError
    {
        public static readonly AdError NoFill = new AdError();
    }

    public interface IInterstitialAdListener
    {
        void OnAdClicked(IAd p0);
        void OnAdLoaded(IAd p0);
        void OnError(IAd p0, AdError p1);
        void OnInterstitialDismissed(IAd p0);
        void OnInterstitialDisplayed(IAd p0);
        void OnLoggingImpression(IAd p0);
    }

    public sealed class AdSize
    {
        public static readonly AdSize Banner32050 = new AdSize();
        public static readonly AdSize BannerHeight50 = new AdSize();
        public static readonly AdSize BannerHeight90 = new AdSize();
    }

    public class AdView : ViewGroup, IAd
    {
        public AdView(Context context, string placementId, AdSize adSize) : base(context)
        {
            PlacementId = placementId;
            AdSize = adSize;
        }

        public string PlacementId { get; }
        public AdSize AdSize { get; }

        /// <summary>
        /// Empty in this stub: nothing is requested or reported, unlike the Audience Network's
        /// load.
        /// </summary>
        public void LoadAd() { }
    }

    public class InterstitialAd : Java.Lang.Object, IAd
    {
        IInterstitialAdListener listener;

        public InterstitialAd(Context context, string placementId) { }

        /// <summary>
        /// Likewise fixed at false, whereas the Audience Network's turns true after a load.
        /// </summary>
        public bool IsAdLoaded => false;

        public void SetAdListener(IInterstitialAdListener adListener) => listener = adListener;

        public void LoadAd() => listener?.OnError(this, AdError.NoFill);

        public void Show() { }
    }
}
