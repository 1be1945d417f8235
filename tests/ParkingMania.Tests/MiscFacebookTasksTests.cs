using System.Collections.Generic;
using System.Linq;
using ParkingMania.Services.Facebook;
using ParkingMania.SocialNetwork.Platforms;
using Xunit;

namespace ParkingMania.Tests
{
    public class MiscFacebookTasksTests
    {
        /// <summary>
        /// A task ends with the session's answer, at once when no answer will come: a login
        /// without the login screen, a permission asked of no session or a score published with
        /// none fails.
        /// </summary>
        [Fact]
        public void TasksEndWithTheSessionsAnswer()
        {
            var game = new TestGame().Game;
            var results = new List<TaskFacebookResult>();
            new TaskLogin(false, "public_profile", results.Add).StartAsync();
            new TaskRequestPermissions("public_profile", "publish_actions", results.Add).StartAsync();
            Assert.Equal(new[] { false, false }, results.Select(r => r.IsSuccess));

            new TaskLogin(true, "public_profile", results.Add).StartAsync();
            Assert.Equal(2, results.Count);
            game.RunOneFrame();
            new TaskRequestPermissions("public_profile", "publish_actions", results.Add).StartAsync();
            game.RunOneFrame();
            new TaskPublishScore(100, results.Add).StartAsync().Wait();
            FbManager.Facebook.CloseActiveSessionAndClearTokenInformation();
            new TaskPublishScore(100, results.Add).StartAsync().Wait();

            Assert.Equal(new[] { false, false, true, true, true, false }, results.Select(r => r.IsSuccess));
            Assert.Equal(new[] { "Login", "RequestPermissions", "Login", "RequestPermissions", "PublishScore", "PublishScore" }, results.Select(r => r.Name));
        }
    }
}
