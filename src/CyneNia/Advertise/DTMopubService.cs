/*
 * Runs a bottom smart banner and one interstitial through the Google Mobile Ads API on a Unity
 * component. Awake builds both ad objects, and Start then loads them, so neither may be used
 * before Awake. The is_state_show flag is shared by ShowBannter and the banner event handlers, and
 * it keeps a loaded banner hidden until a show is asked for. A counter limits how often
 * interstitials appear, and a new one is requested after each close.
 */
using GoogleMobileAds.Api;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace CyneNia.Advertise
{
    public class DTMopubService : MonoBehaviour
    {

        #region Fields

        private bool is_state_show;
        private int num_call_show_banner;

        private string _bannerAdUnit_android = "YOUR_BANNER_AD_UNIT_ID";

        private string _interstitialAdUnit_android = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        private BannerView bannerView;
        private InterstitialAd interstitial;
        public int interstialCountToShow;
        #endregion

        #region Monobehavior methods

        private void Start()
        {
            CreateBanner();
            RequestInterstitial();
        }

        public void ShowBannter(bool is_show)
        {
            if (is_show)
            {
                num_call_show_banner++;
                // Only the first show request after a hide calls Show; repeated true calls leave
                // the banner as it is.
                if (!is_state_show)
                {
                    is_state_show = true;
                    bannerView.Show();
                }
            }
            else
            {
                HideBanner();
                is_state_show = false;
            }
        }

        private void Awake()
        {
            bannerView = new BannerView(_bannerAdUnit_android, AdSize.SmartBanner, AdPosition.Bottom);
            interstitial = new InterstitialAd(_interstitialAdUnit_android);

            // Requesting on close means the next ShowInterstial can find an ad ready.
            interstitial.AdClosed += (sender, args) =>
            {
                RequestInterstitial();
            };
        }

        #endregion

        #region API

        public void CreateBanner()
        {
            StartCoroutine(CreateBannerSync());
        }

        IEnumerator CreateBannerSync()
        {
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);

            // Each CreateBanner call adds one more set of these handlers to the same banner.
            bannerView.AdLoaded += OnBannerLoad;
            bannerView.AdOpened += OnBannerShow;
            bannerView.AdFailedToLoad += OnBannerFial;

            yield return null;
        }

        private void OnBannerLoad(object sender, EventArgs e)
        {
            // The banner is hidden again after it loads unless ShowBannter(true) has asked for it.
            if (!is_state_show)
                HideBanner();
        }

        private void OnBannerShow(object sender, EventArgs e)
        {
            if (!is_state_show)
                HideBanner();
        }

        private void OnBannerFial(object sender, AdFailedToLoadEventArgs e)
        {
            Debug.Log("Banner fial load");
        }

        public void DestroyBanner()
        {
            // This only hides the banner and clears the flag, and the BannerView object stays
            // alive.
            ShowBannter(false);
        }

        private void HideBanner()
        {
            bannerView.Hide();
        }

        public void RequestInterstitial()
        {
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }

        public void ShowIntertistail()
        {
            interstitial.Show();
        }

        /// <summary>
        /// Example with countToShow 3 and a counter at 0: the first two calls only count up. The
        /// third call reaches 3; if an ad is loaded it is shown, a new one is requested and the
        /// counter resets to 0. If no ad is loaded, only a request is made and the counter keeps
        /// rising, so the next call tries again. With the default of 0, every call passes the gate.
        /// </summary>
        public void ShowInterstial(int countToShow = 0)
        {
            interstialCountToShow++;

            if (interstialCountToShow >= countToShow)
            {
                if (IsInsterstitailAvailable())
                {
                    ShowIntertistail();
                    RequestInterstitial();
                    interstialCountToShow = 0;
                }
                else
                {
                    RequestInterstitial();
                }
            }
        }

        public bool IsInsterstitailAvailable()
        {
            return interstitial.IsLoaded();
        }
        #endregion
    }

}
