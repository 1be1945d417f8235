using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Network;
using System.Net.Http;
using Newtonsoft.Json;
using Ixrivan.Engine.Services.Render2D.Nodes;
using System;
using System.IO;
using Foundation;
using Microsoft.Xna.Framework.Graphics;

namespace ParkingMania.Services.Ads
{
    /// <summary>
    /// In-house ad provider: an ad of a zone is cached from the ad server (its id, picture and
    /// link), then shown full screen in AdTorralioWindow; a tap opens its link, and either way
    /// the listener hears it shown, hidden and watched.
    /// </summary>
    class AdTorralio : IAd
    {
        private enum State
        {
            Idle,
            Caching,
            Cached
        }

        /// <summary>
        /// Base address of the ad server.
        /// </summary>
        private const string TORRALIO_AD_URL = "http://ads.example/";

        private IAdListener _listener;
        private string _adId;
        private AdTorralioWindow _adWindow;
        private string _link;
        private State _state;

        public string Name
        {
            get
            {
                return "AdTorralio";
            }
        }

        public AdTorralio(
            IAdListener listener)
        {
            _listener = listener;
            _state = State.Idle;
        }

        private string _showingZone;

        /// <summary>
        /// The zone of the cached ad, and its picture.
        /// </summary>
        private string _cachedZone;
        private AtlasImage _image;

        private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        /// <summary>
        /// What the ad server answers for a zone.
        /// </summary>
        private class AdInfo
        {
            public string Id;
            public string Image;
            public string Link;
        }

        /// <summary>
        /// Shows the cached ad of the zone; without one nothing shows.
        /// </summary>
        public void ShowAd(string zone)
        {
            if (!IsAdCached(zone) || _adWindow != null)
                return;
            _showingZone = zone;
            _adWindow = new AdTorralioWindow(_image);
            _adWindow.AdClicked = _AdClicked;
            _adWindow.AdClosed = _HideAd;
            LayoutManager.Instance.AddWindow(_adWindow);
            DebugService.TraceInfo("[AdTorralio] ad " + _adId + " shown in " + zone);
            _listener.AdShown();
        }

        /// <summary>
        /// The ad seen goes; another is cached when asked for.
        /// </summary>
        private void _HideAd()
        {
            GE.UiSystem.HideModal(_adWindow);
            _adWindow.Dispose();
            _adWindow = null;
            _state = State.Idle;
            _listener.AdHidden();
            _listener.RewardedVideoWatched(_showingZone);
        }

        /// <summary>
        /// Asks the ad server for an ad of the zone and loads its picture, unless one is cached or
        /// on its way; a failure leaves none cached.
        /// </summary>
        public async void CacheAd(string zone)
        {
            if (_state != State.Idle)
                return;
            _state = State.Caching;
            try
            {
                var ad = JsonConvert.DeserializeObject<AdInfo>(await _http.GetStringAsync(TORRALIO_AD_URL + "ad?zone=" + Uri.EscapeDataString(zone)));
                var picture = await _http.GetByteArrayAsync(ad.Image);
                Game.Instance.InvokeOnMainThread(() =>
                {
                    _image = new AtlasImage(Texture2D.FromStream(GE.Game.GraphicsDevice, new MemoryStream(picture)));
                    _adId = ad.Id;
                    _link = ad.Link;
                    _cachedZone = zone;
                    _state = State.Cached;
                });
            }
            catch (Exception e)
            {
                DebugService.TraceInfo("[AdTorralio] no ad for " + zone + ": " + e.Message);
                Game.Instance.InvokeOnMainThread(() => _state = State.Idle);
            }
        }

        public bool IsAdCached(string zone)
        {
            return _state == State.Cached && _cachedZone == zone;
        }

        /// <summary>
        /// A tap on the ad opens its link.
        /// </summary>
        private void _AdClicked()
        {
            PlatformCommandsService.Instance.OpenUrl(_link);
            _HideAd();
        }
    }
}
