// Stand-in for Google Mobile Ads: there is no ad server, so every load succeeds on the next engine
// frame. IsShowing and ShownCount are stand-in-only facts for tests and the example.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }
    public enum AdPosition { Bottom }
    public class AdFailedToLoadEventArgs : EventArgs { }

    public class BannerView
    {
        bool loaded, shown = true;
        public event EventHandler<EventArgs> AdLoaded, AdOpened;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public bool IsShowing { get { return loaded && shown; } }

        /// <summary>A loaded banner shows itself.</summary>
        public void LoadAd(AdRequest request)
        {
            EngineHost.nextFrame.Add(delegate
            {
                loaded = shown = true;
                if (AdLoaded != null)
                    AdLoaded(this, EventArgs.Empty);
            });
        }

        public void Show() { shown = true; }
        public void Hide() { shown = false; }
    }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId) { }

        public int ShownCount { get; private set; }

        public void LoadAd(AdRequest request) { EngineHost.nextFrame.Add(delegate { loaded = true; }); }

        public bool IsLoaded() { return loaded; }

        /// <summary>A shown ad is used up; the player closes it on the next frame.</summary>
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            ShownCount++;
            EngineHost.nextFrame.Add(delegate
            {
                if (AdClosed != null)
                    AdClosed(this, EventArgs.Empty);
            });
        }
    }
}
