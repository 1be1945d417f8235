using System;
using System.Threading.Tasks;
using ParkingMania.Services;
using ParkingMania.Services.Leaderboards;

namespace ParkingMania.SocialNetwork.Platforms
{
    /// <summary>
    /// Google Play Games: its sign-in, achievements and leaderboards. The iOS build does not have
    /// it (see ServicesAvailability), so its leaderboard is the stub.
    /// </summary>
    public static class GoogleManager
    {
        static ILeaderboard _leaderboard;

        public static event Action AuthenticationChanged = delegate { };

        public static bool IsAvailable { get { return ServicesAvailability.IsGoogleGamesAvailable; } }

        public static void Init(ILeaderboard leaderboard)
        {
            _leaderboard = leaderboard;
            _leaderboard.AuthenticationChanged += _ => AuthenticationChanged();
        }

        public static bool IsAuthenticated { get { return _leaderboard.IsAuthenticated; } }

        public static bool InLoginFlow { get { return _leaderboard.InLoginFlow; } }

        /// <summary>
        /// Starts the sign-in the player asked for; AuthenticationChanged tells its end.
        /// </summary>
        public static void SignIn()
        {
            _leaderboard.BeginUserInitiatedSignIn();
        }

        public static void SignOut()
        {
            _leaderboard.SignOut();
        }

        /// <summary>
        /// Signs in first where needed.
        /// </summary>
        public static async Task OpenAchievements()
        {
            await _leaderboard.AuthenticateWithUI();
            if (_leaderboard.IsAuthenticated)
                _leaderboard.ShowAchievementsUI();
        }

        public static async Task OpenLeaderboards()
        {
            await _leaderboard.AuthenticateWithUI();
            if (_leaderboard.IsAuthenticated)
                _leaderboard.ShowLeaderboardUI();
        }
    }
}
