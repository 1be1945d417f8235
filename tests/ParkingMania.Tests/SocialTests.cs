using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GameKit;
using Ixrivan.Engine.Gui;
using ParkingMania.Model;
using ParkingMania.Platform;
using ParkingMania.Services.Friends;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Leaderboards;
using ParkingMania.States.MapMenu;
using Xunit;

namespace ParkingMania.Tests
{
    public class SocialTests : TempSaveFolderTest
    {
        /// <summary>
        /// The achievements reported here leave the Game Center stand-in with the test.
        /// </summary>
        public override void Dispose()
        {
            GKAchievement.ResetAchievements(null);
            base.Dispose();
        }

        [Fact]
        public void AchievementReportedOnlyWhenSignedInComesBackSynchronized()
        {
            var loaded = new List<List<string>>();
            RunningGame.Run(() =>
            {
                var gameCenter = PlatformServices.GameCenter;
                gameCenter.AchievementsLoaded += ids => loaded.Add(ids.ToList());
                gameCenter.SubmitAchievement("ach_before_sign_in");
                gameCenter.AuthenticationChanged += e =>
                {
                    gameCenter.SubmitAchievement("ach_signed_in");
                    gameCenter.SynchronizeAchievements();
                };
                gameCenter.AuthenticateWithUI();
            }, () => loaded.Any(ids => ids.Contains("ach_signed_in")));

            Assert.DoesNotContain(loaded, ids => ids.Contains("ach_before_sign_in"));
        }

        /// <summary>
        /// A level completed while signed in to Game Center reports the player's totals to their
        /// leaderboards, and the achievement it unlocks.
        /// </summary>
        [Fact]
        public void ALevelCompletedReportsItsScoresAndAchievementToGameCenter()
        {
            var menus = new MenuTouches();
            PlatformServices.GameCenter.AuthenticateWithUI();
            menus.Frames(10);
            PMApplication.GameStats.CoinsCollected = 1000;
            menus.Controller.StartLevel(1, false);
            menus.Controller.LevelModel.Finish(LevelResult.Success);
            menus.Frames(90);

            var levelsPassed = new GKLeaderboard(new[] { GKLocalPlayer.LocalPlayer.PlayerID }) { Identifier = "LevelsPassed" };
            Assert.True(levelsPassed.LoadScoresAsync().Result.Single().Value >= 1);
            GKAchievement[] reported = null;
            GKAchievement.LoadAchievements((achievements, e) => reported = achievements);
            menus.Frames(1);
            Assert.Contains(reported, a => a.Identifier == "pm.coins_1000");
        }

        /// <summary>
        /// An achievement Game Center has of the player (reached on another device) unlocks here
        /// once the player signs in.
        /// </summary>
        [Fact]
        public void AnAchievementGameCenterHasUnlocksTheLocalOneAtSignIn()
        {
            var menus = new MenuDriver();
            new GKAchievement("pm.night_5") { PercentComplete = 100 }.ReportAchievement(e => { });
            var night = GCS.AchievementService.Achievements.Single(a => a.Id == "night_5");
            Assert.False(night.IsUnlocked);
            PlatformServices.GameCenter.AuthenticateWithUI();
            menus.Frames(10);
            Assert.True(night.IsUnlocked);
        }

        /// <summary>
        /// A Game Center player with no photo gets none, asked once and tried again once, whether
        /// the request is cancelled while its photo loads or others wait behind it; a request
        /// from another thread loads at the game's next update.
        /// </summary>
        [Fact]
        public void EachRequestForAGameCenterPhotoEndsOnce()
        {
            var menus = new MenuDriver();
            var player = GKLocalPlayer.LocalPlayer;
            var cache = GcPicCache.Instance;
            Assert.Null(cache.GetPicture(player, CancellationToken.None).Result);

            var cts = new CancellationTokenSource();
            var cancelled = _AskOffThread(() => cache.GetPicture(player, cts.Token));
            cts.Cancel();
            Assert.Equal(0, Task.WaitAny(cancelled, 5000));
            menus.Frames(1);
            Assert.True(cancelled[0].IsCanceled);

            foreach (var skipFirst in new[] { true, false })
            {
                new FriendGameCenter(player).Dispose();
                var queued = _AskOffThread(() => cache.GetPicture(player, CancellationToken.None, skipFirst), () => cache.GetPicture(player, CancellationToken.None, !skipFirst));
                menus.Frames(1);
                Assert.True(Task.WaitAll(queued, 5000));
                Assert.All(queued, t => Assert.Null(t.Result));
            }
        }

        private static Task<AtlasImage>[] _AskOffThread(params Func<Task<AtlasImage>>[] asks)
        {
            Task<AtlasImage>[] asked = null;
            var thread = new Thread(() => asked = asks.Select(ask => ask()).ToArray());
            thread.Start();
            thread.Join();
            return asked;
        }
    }
}
