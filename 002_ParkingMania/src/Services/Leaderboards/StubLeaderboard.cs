/*
 * A leaderboard that does nothing. Every call returns at once, it reports itself signed in and
 * never in a login flow, and it raises none of the base events.
 */
using System.Threading.Tasks;

namespace ParkingMania.Services.Leaderboards
{
    class StubLeaderboard : ILeaderboard
    {
        public override void Dispose()
        {

        }

        public override Task AuthenticateWithUI()
        {
            // Returns a completed task, so awaiting sign-in with UI returns immediately.
            return Task.FromResult(0);
        }

        public override void AuthenticateWithoutUI()
        {

        }

        public override void BeginUserInitiatedSignIn()
        {
            
        }

        public override bool InLoginFlow
        {
            get { return false; }
        }

        public override void SignOut()
        {

        }

        public override bool IsAuthenticated
        {
            // Reports signed in, so callers take their signed-in path.
            get { return true; }
        }

        public override void ShowLeaderboardUI()
        {

        }

        public override void ShowAchievementsUI()
        {

        }

        public override void SubmitScore(string lbId, uint score)
        {

        }

        public override void SubmitAchievement(string id)
        {

        }

        public override void ResetAchievements()
        {

        }

        public override void SynchronizeAchievements()
        {

        }

        public override void RequestFriendList()
        {

        }
    }
}
