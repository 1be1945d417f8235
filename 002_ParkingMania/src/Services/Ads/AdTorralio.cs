using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Network;
using System.Net.Http;
using Newtonsoft.Json;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Services.Resourcepacks;

namespace ParkingMania.Services.Ads
{
    /// <summary>
    /// In-house ad provider. All members here are empty, so caching and showing an ad do nothing
    /// and the listener is never called.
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
        }

        private string _showingZone;

        public void ShowAd(string zone)
        {
        }

        private void _HideAd()
        {
        }

        public void CacheAd(string zone)
        {
        }

        private void _AdClicked()
        {
        }
    }
}
