/*
 * Base of the platform leaderboard backends. Subclasses implement the sign-in, score and
 * achievement calls, and report back through three events that they raise with the protected Raise
 * methods. Most calls return nothing, so callers subscribe to AuthenticationChanged,
 * FriendListReceived and AchievementsLoaded to get results. LeaderboardFactory chooses which
 * subclass a caller gets.
 */
using ParkingMania.Services.Friends;
using ParkingMania.Services.SaveGame;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParkingMania.Services.Leaderboards
{
    public abstract class ILeaderboard : IDisposable
    {
        /// <summary>
        /// Each handler field starts as an empty delegate, and removal takes away only what was
        /// added. So raising an event with no listener does nothing.
        /// </summary>
        private Action<LBError>                             _authCallback = delegate { };
        private Action<IEnumerable<Friend>>                 _onFriendListReceived = delegate { };
        private Action<IEnumerable<string>>                 _onAchievementsLoaded = delegate { };

        public event Action<LBError> AuthenticationChanged
        {
            add
            {
                _authCallback += value;
            }
            remove
            {
                _authCallback -= value;
            }
        }
        public event Action<IEnumerable<Friend>> FriendListReceived
        {
            add
            {
                _onFriendListReceived += value;
            }
            remove
            {
                _onFriendListReceived -= value;
            }
        }
        public event Action<IEnumerable<string>> AchievementsLoaded
        {
            add
            {
                _onAchievementsLoaded += value;
            }
            remove
            {
                _onAchievementsLoaded -= value;
            }
        }
         
        /// <summary>
        /// Subclasses call these methods to pass a result to every subscriber of the matching
        /// event.
        /// </summary>
        protected void RaiseAuthenticationChanged(LBError error)
        {
            if (_authCallback != null)
            {
                _authCallback(error);
            }
        }

        protected void RaiseFriendListReceived(IEnumerable<Friend> friends)
        {
            if (_onFriendListReceived != null)
            {
                _onFriendListReceived(friends);
            }
        }

        protected void RaiseAchievementsLoaded(IEnumerable<string> ids)
        {
            if (_onAchievementsLoaded != null)
            {
                _onAchievementsLoaded(ids);
            }
        }

        public abstract void Dispose();
        /// <summary>
        /// The only asynchronous member; the returned Task lets a caller await sign-in with UI.
        /// </summary>
        public abstract Task AuthenticateWithUI();
        public abstract void AuthenticateWithoutUI();
        public abstract void BeginUserInitiatedSignIn();
        public abstract bool InLoginFlow { get; }
        public abstract void SignOut();
        public abstract bool IsAuthenticated { get; }
        public abstract void ShowLeaderboardUI();
        public abstract void ShowAchievementsUI();
        /// <summary>
        /// The score is unsigned, and lbId identifies the leaderboard on the platform.
        /// </summary>
        public abstract void SubmitScore(string lbId, uint score);
        public abstract void SubmitAchievement(string id);
        public abstract void ResetAchievements();
        public abstract void RequestFriendList();
        public abstract void SynchronizeAchievements();
    }
}
