using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using MultiplayerServer;
using ParkingMania.Services;
using ParkingMania.Services.Ads;
using ParkingMania.Services.Facebook;
using ParkingMania.Services.Friends;
using ParkingMania.Services.Leaderboards;
using ParkingMania.Services.Store;
using ParkingMania.SocialNetwork.Platforms;

namespace ParkingMania.Platform
{
    /// <summary>
    /// Static access point for the platform services of the iOS build: the game creates them
    /// once at its start. Alerts and URLs go through PlatformCommandsService.Instance, Facebook
    /// through FbManager, Google Play Games through GoogleManager.
    /// </summary>
    public static class PlatformServices
    {
        public static IFuse Fuse { get; private set; }

        /// <summary>
        /// The in-house ads (AdTorralio), heard through Fuse's events: CacheAd a zone, then
        /// ShowAd it once IsAdCached.
        /// </summary>
        internal static IAd AdService { get; private set; }

        /// <summary>
        /// The platform's store: payments (CanMakePayments, RequestPayment with the ProductId's
        /// name) and how they end (TransactionFailed, PaymentFinished). Prices and purchases come
        /// as ProductId through Store.Instance.
        /// </summary>
        public static IStore Store { get; private set; }

        public static ILocalNotifications LocalNotifications { get; private set; }

        public static IVibrator Vibrator { get; private set; }

        public static ISharer Sharer { get; private set; }

        /// <summary>
        /// Init with the compliance mode before ShowUI.
        /// </summary>
        public static ITerms Terms { get; private set; }

        /// <summary>
        /// Init with a theme before Show.
        /// </summary>
        public static IPopTheOffer PopTheOffer { get; private set; }

        /// <summary>
        /// Game Center: nobody is signed in until AuthenticateWithUI.
        /// </summary>
        public static ILeaderboard GameCenter { get; private set; }

        /// <summary>
        /// The friends Game Center gave at the player's last sign-in, with their scores.
        /// </summary>
        public static List<Friend> GameCenterFriends { get; private set; } = new List<Friend>();

        /// <summary>
        /// The multiplayer server's client (through HttpUtils); its stand-in answers the server's
        /// address from the replays of PmConstants.ReplaysFolder.
        /// </summary>
        public static HttpClient MultiplayerServer { get; private set; }

        public static void Create()
        {
            MultiplayerServer = new HttpClient(new MultiplayerServerStandIn(PmConstants.Http.MultiplayerServerUrl, PmConstants.ReplaysFolder));
            PlatformCommandsService.Instance.Init(new IOSCommands());
            Fuse = new FuseIOS();
            Fuse.Init();
            AdService = new AdTorralio(FuseIOS.Instance);
            Store = InAppFactory.CreateStore();
            LocalNotifications = new LocalNotificationsIOS();
            LocalNotifications.Init();
            Vibrator = new VibratorIOS();
            Sharer = new SharerIOS();
            Sharer.Init();
            Terms = new TermsIOS();
            PopTheOffer = new PopTheOfferIOS();
            GameCenter = LeaderboardFactory.Create(FriendType.GameCenter);
            GameCenter.FriendListReceived += friends => GameCenterFriends = friends.ToList();
            GoogleManager.Init(LeaderboardFactory.Create(FriendType.GoogleGames));
            var facebook = new FacebookIOS();
            // The game's Facebook app id is not among its files; the desktop's Facebook needs none.
            facebook.Init(null);
            FbManager.Init(facebook);
        }
    }
}
