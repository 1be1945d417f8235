using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Foundation;
using ParkingMania.Platform;
using ParkingMania.Services;
using UIKit;
using Xunit;

namespace ParkingMania.Tests
{
    public class PlatformServicesTests
    {
        [Fact]
        public void ScheduledNotificationReplacesTheEarlierOne()
        {
            UILocalNotification[] scheduled = null;
            RunningGame.Run(() =>
            {
                PlatformServices.LocalNotifications.Schedule("Your car waits", 7200, "later");
                PlatformServices.LocalNotifications.Schedule("Come back and park", 3600, "comeback");
                scheduled = UIApplication.SharedApplication.ScheduledLocalNotifications;
            }, () => true);

            var notification = Assert.Single(scheduled);
            Assert.Equal("Come back and park", notification.AlertBody);
            Assert.Equal("comeback", notification.UserInfo.Values[0].ToString());
            Assert.InRange((DateTime)notification.FireDate, DateTime.UtcNow.AddMinutes(55), DateTime.UtcNow.AddMinutes(61));
        }

        [Fact]
        public void NotificationFiringWhileTheGameRunsReachesTheGame()
        {
            var received = new List<string>();
            RunningGame.Run(() =>
            {
                PlatformServices.LocalNotifications.LocalNotificationReceived += received.Add;
                PlatformServices.LocalNotifications.Schedule("Daily reward", 0, "daily");
            }, () => received.Count > 0);

            Assert.Equal(new[] { "daily" }, received);
            Assert.Empty(UIApplication.SharedApplication.ScheduledLocalNotifications);
        }

        [Fact]
        public void NotificationPermissionAskedIsGranted()
        {
            var answers = new List<bool>();
            var hadPermission = true;
            RunningGame.Run(() =>
            {
                hadPermission = PlatformServices.LocalNotifications.HasPermission();
                PlatformServices.LocalNotifications.PermissionChanged += answers.Add;
                PlatformServices.LocalNotifications.RequestPermission();
            }, () => answers.Count > 0);

            Assert.False(hadPermission);
            Assert.Equal(new[] { true }, answers);
            Assert.True(PlatformServices.LocalNotifications.HasPermission());
        }

        [Fact]
        public void SharingWithAScreenshotEndsWhenTheShareSheetCloses()
        {
            Task sharing = null;
            RunningGame.Run(() => sharing = PlatformServices.Sharer.ShareAsync("12 levels parked", "https://parkingmania.example/", true),
                () => sharing.IsCompleted);

            Assert.True(sharing.IsCompletedSuccessfully);
        }

        [Fact]
        public void AlertAnswerReachesTheCommandsService()
        {
            var answers = new List<string>();
            RunningGame.Run(() =>
            {
                PlatformCommandsService.Instance.AlertOKClicked += () => answers.Add("ok");
                PlatformCommandsService.Instance.AlertCancelClicked += () => answers.Add("cancel");
                PlatformCommandsService.Instance.ShowAlert("Buy the golden car?", true, "Yes", "No");
            }, () => answers.Count > 0);

            Assert.Equal(new[] { "ok" }, answers);
        }
    }
}
