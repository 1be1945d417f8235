using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using GameKit;
using Foundation;
using Newtonsoft.Json.Linq;
using UIKit;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services;
using ParkingMania.Services.Friends;

namespace ParkingMania.Services.Leaderboards
{    
    /// <summary>
    /// User friendly and easy to use wrapper around native iOS Game Center
    /// </summary>
    public class GameCenter : ILeaderboard
    {
        bool _isWaitingForAuthHandlerCall;
        bool _isWaitingForLoginViewController;
        UIViewController _loginViewController;
        TaskCompletionSource<Object> _tcsAuthenticateWithUI;        

        GameCenterDelegate _gcDelegate;

        List<ParkingMania.Services.Friends.FriendGameCenter> _syncFriends;        

        ILogger _logger;

        string _localPlayerId;
        Task _taskLoadFriends;

        public GameCenter()
        {
            _gcDelegate = new GameCenterDelegate();
            _syncFriends = new List<ParkingMania.Services.Friends.FriendGameCenter>();
            _logger = LoggerFactory.CreateLogger(typeof(GameCenter));
        }

        #region Dispose

        public override void Dispose()
        {            
        }

        #endregion

        public override void AuthenticateWithoutUI()
        {
            _isWaitingForAuthHandlerCall = true;
            GKLocalPlayer.LocalPlayer.AuthenticateHandler = AuthenticateHandler;
        }

        /// <summary>
        /// Ends once the player is signed in, or once the sign-in screen is shown.
        /// </summary>
        public override async Task AuthenticateWithUI()
        {
            _tcsAuthenticateWithUI = new TaskCompletionSource<Object>();
            AuthenticateWithoutUI();
            await _tcsAuthenticateWithUI.Task;
            _tcsAuthenticateWithUI = null;
        }

        void InvokeOnMainThread(Action action)
        {
            Microsoft.Xna.Framework.Game.Instance.InvokeOnMainThread(action);
        }

        /// <summary>
        /// Game Center names its leaderboards after their type.
        /// </summary>
        internal static string TypeToLbID(LeaderboardType type)
        {
            return type.ToString();
        }

        TaskCompletionSource<bool> _tcsFriendsLoaded;

        /// <summary>
        /// Loads the achievements and the friends with their scores; ends when the friends are
        /// in, with false when they could not be loaded.
        /// </summary>
        Task<bool> SynchronizeAsync()
        {
            _tcsFriendsLoaded = new TaskCompletionSource<bool>();
            SynchronizeAchievements();
            RequestFriendList();
            return _tcsFriendsLoaded.Task;
        }

        async void NetworkFriendsLoaded(List<FriendGameCenter> friends)
        {
            await _LoadScoresOfFriendsAsync();
            InvokeOnMainThread(() =>
            {
                RaiseFriendListReceived(friends);
                _tcsFriendsLoaded?.TrySetResult(true);
            });
        }

        void NetworkLoadFriendsFail()
        {
            _logger.LogWarning("[GameCenter] Could not load the friends");
            _tcsFriendsLoaded?.TrySetResult(false);
        }

        /// <summary>
        /// Wrapper around Authenticate.GKLocalPlayer.LocalPlayer
        /// </summary>
        private void AuthenticateHandler(UIViewController controller, NSError error)
        {
            InvokeOnMainThread(() =>
            {
                _isWaitingForAuthHandlerCall = false;
                _logger.LogInfo("AuthenticateWithoutUI continue");
                if (controller != null)
                {
                    _loginViewController = controller;
                    GamePage.Instance.IsInMenu = true;
                    GamePage.Instance.PopUpViewController(_loginViewController, true);

                    _logger.LogInfo("AuthenticateWithoutUI stop2");

                    if (_tcsAuthenticateWithUI != null)
                    {
                        _tcsAuthenticateWithUI.SetResult(null);
                    }
                }
                else if (GKLocalPlayer.LocalPlayer.Authenticated)
                {
                    _isAuthenticated = GKLocalPlayer.LocalPlayer.Authenticated;
                    _localPlayerId = GKLocalPlayer.LocalPlayer.PlayerID;

                    if (_tcsAuthenticateWithUI != null)
                    {
                        _tcsAuthenticateWithUI.SetResult(null);
                    }

                    _taskLoadFriends = SynchronizeAsync();
                    RaiseAuthenticationChanged(new LBError(LBErrorType.None));
                }
                else
                {
                    _isAuthenticated = false;
                    _localPlayerId = null;

                    _taskLoadFriends = null;

                    if (_tcsAuthenticateWithUI != null)
                    {
                        _tcsAuthenticateWithUI.SetResult(null);
                    }
                    RaiseAuthenticationChanged(new LBError(error == null ? LBErrorType.NotAuthenticated : LBErrorType.Unknown));
                }
            });
        }

        public override void BeginUserInitiatedSignIn()
        {
            _ = AuthenticateWithUI();
        }

        /// <summary>
        /// Returns if login flow is in process. 
        /// Login flow is one of: Game Center suggests to create new account (i.e. login with UI is called first time), 
        /// login and approve friend list/games play.
        /// </summary>
        public override bool InLoginFlow
        {
            get { return _isWaitingForLoginViewController; }
        }

        public override void SignOut()
        {
        }

        public override bool IsAuthenticated
        {
            get { return _isAuthenticated; }
        }

        bool _isAuthenticated;

        public ParkingMania.Services.Friends.Friend LocalPlayer
        {
            get { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Alias for GKLocalPlayer.LocalPlayer.PlayerId
        /// </summary>
        public string LocalPlayerId
        {
            get { return _localPlayerId; }
        }

        public string LocalPlayerDisplayName
        {
            get { return GKLocalPlayer.LocalPlayer.DisplayName; }
        }

        public override void ShowLeaderboardUI()
        {
            var gkController = new GKGameCenterViewController();
            gkController.ViewState = GKGameCenterViewControllerState.Leaderboards;

            gkController.GameCenterDelegate = _gcDelegate;

            GamePage.Instance.IsInMenu = true;
            GamePage.Instance.PopUpViewController(gkController, true);
        }

        public override void ShowAchievementsUI()
        {
            var gkController = new GKGameCenterViewController();
            gkController.ViewState = GKGameCenterViewControllerState.Achievements;

            gkController.GameCenterDelegate = _gcDelegate;

            GamePage.Instance.IsInMenu = true;
            GamePage.Instance.PopUpViewController(gkController, true);
        }

        public override void SubmitScore(string lbId, uint score)
        {
            if (!IsAuthenticated)
                return;

            var gkSc = new GKScore(lbId);
            gkSc.Value = score;
            gkSc.ReportScore(SubmitScoreCallback);
        }
        
        private void SubmitScoreCallback(NSError error)
        {
            _logger.LogInfo("ReportScore, e: " + error);
        }

        public override void SubmitAchievement(string id)
        {
            if (!IsAuthenticated)
                return;

            var gkAch = new GKAchievement(id);
            gkAch.PercentComplete = 100.0f;
            gkAch.ReportAchievement(SubmitAchievementCallback);
        }

        private void SubmitAchievementCallback(NSError error)
        {
            _logger.LogInfo("ReportAchievement, e: " + error);
        }

        public override void ResetAchievements()
        {
            _logger.LogInfo("Reset Achievements");
            GKAchievement.ResetAchievements(null);
        }

        public override void RequestFriendList()
        {
            if (!IsAuthenticated)
                return;

            InvokeOnMainThread(() =>
            {

                var gkPlayer = GKLocalPlayer.LocalPlayer;

                gkPlayer.LoadFriends(
                    (f, e) => InvokeOnMainThread(() =>
                    {
                        if (e == null)
                        {
                            GKPlayer.LoadPlayers(f, (p, e0) =>
                                InvokeOnMainThread(() =>
                                {
                                    if (e0 == null)
                                    {
                                        _syncFriends.Clear();

                                        foreach (var player in p)
                                        {
                                            _syncFriends.Add(new FriendGameCenter(player));
                                        }

                                        NetworkFriendsLoaded(_syncFriends);
                                    }
                                    else
                                    {
                                        NetworkLoadFriendsFail();
                                    }
                                }));
                        }
                        else
                        {
                            NetworkLoadFriendsFail();
                        }
                    }));
            });
        }

        class LoadScoreInfo
        {
            public LeaderboardType LbType;
            public Action<ParkingMania.Services.Friends.Friend, long> SetScoreAction;

            public Task AsyncTask;
            public GKScore[] Scores;
        }

        /// <summary>
        /// Updates all scores of friends
        /// </summary>
        /// <returns></returns>
        private async Task _LoadScoresOfFriendsAsync()
        {
            var scInfoList = new List<LoadScoreInfo>();
            scInfoList.Add(new LoadScoreInfo()
            {
                LbType = LeaderboardType.TimeComplete,
                SetScoreAction = (f, score) =>
                {
                    f.BestCompletedTime = score;
                }
            });
            scInfoList.Add(new LoadScoreInfo()
            {
                LbType = LeaderboardType.FailureProgress,
                SetScoreAction = (f, score) =>
                {
                    f.BestFailedProgress = score;
                }
            });
            scInfoList.Add(new LoadScoreInfo()
            {
                LbType = LeaderboardType.TotalScore,
                SetScoreAction = (f, score) =>
                {
                    f.TotalScore = score;
                }
            });

            var playerIDs =
                (from f in _syncFriends
                 select f.GcId).ToArray();

            foreach (var info in scInfoList)
            {
                var leaderboard = new GKLeaderboard(playerIDs);
                leaderboard.Identifier = TypeToLbID(info.LbType);
                info.AsyncTask = leaderboard.LoadScoresAsync().ContinueWith(t =>
                {
                    info.Scores = t.IsFaulted ? null : t.Result;
                });
                await info.AsyncTask;
            }

            scInfoList.RemoveAll(si => si.Scores == null);

            foreach (var info in scInfoList)
            {
                _SetScoresForPlayers(info.Scores, _syncFriends, info.SetScoreAction);
            }
        }

        private void _SetScoresForPlayers(GKScore[] scores, List<FriendGameCenter> players,
            Action<ParkingMania.Services.Friends.Friend, long> setScoreAction)
        {
            foreach (var player in players)
            {
                var score = scores.FirstOrDefault(sc => sc.PlayerID == player.GcId);
                setScoreAction(player, score == null ? 0 : score.Value);
            }
        }

        #region Achievements synchronization

        public override void SynchronizeAchievements()
        {
            GKAchievement.LoadAchievements(SynchronizeAchievementsHandler);
        }        

        private void SynchronizeAchievementsHandler(GKAchievement[] achs, NSError error)
        {
            if (achs == null)
                return;

            InvokeOnMainThread(() =>
            {
                var loadedIds = new List<string>();
                foreach (var ach in achs)
                {
                    if (ach == null || ach.Hidden || ach.PercentComplete < 100)
                        continue;

#if DEBUG
                    _logger.LogInfo("Synchronized ach: " + ach.Identifier);
#endif

                    loadedIds.Add(ach.Identifier);
                }
                RaiseAchievementsLoaded(loadedIds);
            });
            
        }

        #endregion Achievements synchronization
    }

    class GameCenterDelegate : GKGameCenterControllerDelegate
    {
        GKGameCenterViewController _controller;

        public GameCenterDelegate()
        {
        }
        
        public override void Finished(GKGameCenterViewController controller)
        {
            _controller = controller;
            InvokeOnMainThread(() =>
            {
                _controller.DismissViewController(true, null);
                GamePage.Instance.IsInMenu = false;
            });
        }
    }
}
