// Stand-in for Xamarin.iOS's GameKit (Game Center): only the members the game calls. Nobody is
// signed in to Game Center on the desktop. Authenticating shows the sign-in screen, where the
// desktop's user signs in as the local player, who has no friends; scores and achievements are
// kept for the session, and the Game Center screen closes as soon as it is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Foundation;
using UIKit;

namespace GameKit
{
    public enum GKPhotoSize
    {
        Small,
        Normal
    }

    public class GKPlayer : NSObject
    {
        protected GKPlayer(string playerID, string displayName)
        {
            PlayerID = playerID;
            DisplayName = displayName;
        }

        public string PlayerID { get; }

        public string DisplayName { get; }

        /// <summary>
        /// Game Center knows only the local player on the desktop.
        /// </summary>
        public static void LoadPlayers(string[] identifiers, Action<GKPlayer[], NSError> completionHandler)
        {
            var players = identifiers.Where(id => id == GKLocalPlayer.LocalPlayer.PlayerID).Select(id => (GKPlayer)GKLocalPlayer.LocalPlayer).ToArray();
            MainThread.Post(() => completionHandler(players, null));
        }

        /// <summary>
        /// No player has a photo.
        /// </summary>
        public Task<UIImage> LoadPhotoAsync(GKPhotoSize size)
        {
            return Task.FromResult<UIImage>(null);
        }
    }

    public class GKLocalPlayer : GKPlayer
    {
        Action<UIViewController, NSError> _authenticateHandler;

        GKLocalPlayer() : base("G:desktop", Environment.UserName) { }

        public static GKLocalPlayer LocalPlayer { get; } = new GKLocalPlayer();

        public bool Authenticated { get; private set; }

        /// <summary>
        /// Setting the handler authenticates: a player not signed in gets the sign-in screen to
        /// show, and the handler is called again once signed in.
        /// </summary>
        public Action<UIViewController, NSError> AuthenticateHandler
        {
            get { return _authenticateHandler; }
            set
            {
                _authenticateHandler = value;
                MainThread.Post(() => value(Authenticated ? null : new SignInViewController(), null));
            }
        }

        public void LoadFriends(Action<string[], NSError> completionHandler)
        {
            MainThread.Post(() => completionHandler(new string[0], Authenticated ? null : new NSError("The requested operation could not be completed because local player has not been authenticated.")));
        }

        class SignInViewController : UIViewController
        {
            internal override void OnPresented()
            {
                MainThread.Post(() =>
                {
                    DismissViewController(true, null);
                    LocalPlayer.Authenticated = true;
                    LocalPlayer._authenticateHandler?.Invoke(null, null);
                });
            }
        }
    }

    public class GKScore : NSObject
    {
        internal static readonly List<GKScore> Reported = new List<GKScore>();

        public GKScore(string identifier)
        {
            LeaderboardIdentifier = identifier;
            PlayerID = GKLocalPlayer.LocalPlayer.PlayerID;
        }

        internal string LeaderboardIdentifier { get; }

        public string PlayerID { get; }

        public long Value { get; set; }

        public void ReportScore(Action<NSError> completionHandler)
        {
            lock (Reported)
            {
                Reported.RemoveAll(s => s.LeaderboardIdentifier == LeaderboardIdentifier && s.Value <= Value);
                if (!Reported.Any(s => s.LeaderboardIdentifier == LeaderboardIdentifier))
                    Reported.Add(this);
            }
            MainThread.Post(() => completionHandler(null));
        }
    }

    public class GKLeaderboard : NSObject
    {
        readonly string[] _playerIDs;

        public GKLeaderboard(string[] playerIDs)
        {
            _playerIDs = playerIDs;
        }

        public string Identifier { get; set; }

        /// <summary>
        /// The best reported score of each of the players on this leaderboard.
        /// </summary>
        public Task<GKScore[]> LoadScoresAsync()
        {
            lock (GKScore.Reported)
                return Task.FromResult(GKScore.Reported.Where(s => s.LeaderboardIdentifier == Identifier && _playerIDs.Contains(s.PlayerID)).ToArray());
        }
    }

    public class GKAchievement : NSObject
    {
        static readonly List<GKAchievement> _reported = new List<GKAchievement>();

        public GKAchievement(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; }

        public double PercentComplete { get; set; }

        public bool Hidden { get; set; }

        public void ReportAchievement(Action<NSError> completionHandler)
        {
            lock (_reported)
            {
                _reported.RemoveAll(a => a.Identifier == Identifier);
                _reported.Add(this);
            }
            MainThread.Post(() => completionHandler(null));
        }

        public static void LoadAchievements(Action<GKAchievement[], NSError> completionHandler)
        {
            GKAchievement[] achievements;
            lock (_reported)
                achievements = _reported.ToArray();
            MainThread.Post(() => completionHandler(achievements, null));
        }

        public static void ResetAchievements(Action<NSError> completionHandler)
        {
            lock (_reported)
                _reported.Clear();
            if (completionHandler != null)
                MainThread.Post(() => completionHandler(null));
        }
    }

    public enum GKGameCenterViewControllerState
    {
        Default = -1,
        Leaderboards,
        Achievements,
        Challenges
    }

    public class GKGameCenterControllerDelegate : NSObject
    {
        public virtual void Finished(GKGameCenterViewController controller) { }
    }

    /// <summary>
    /// Game Center's screen; nobody looks at it on the desktop, so it is finished at once.
    /// </summary>
    public class GKGameCenterViewController : UIViewController
    {
        public GKGameCenterViewControllerState ViewState { get; set; }

        public GKGameCenterControllerDelegate GameCenterDelegate { get; set; }

        internal override void OnPresented()
        {
            MainThread.Post(() => GameCenterDelegate?.Finished(this));
        }
    }
}
