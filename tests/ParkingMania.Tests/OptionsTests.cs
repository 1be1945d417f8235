/*
 * Opens the options through MenuDriver and checks each setting both on screen and in the
 * preferences. PMApplication.Init() runs between a change and the second check, so the value must
 * survive reinitialising. Platform calls are caught where they leave the game: opened links go to
 * an IPlatformCommands recorder passed to PlatformCommandsService, and shared text is caught from
 * the standard error stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Platform;
using ParkingMania.Services;
using ParkingMania.Services.Data;
using ParkingMania.States.MapMenu;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The options and the screens they lead to, in the running menus.
    /// </summary>
    public class OptionsTests
    {
        private readonly MenuDriver _menus = new MenuDriver();

        [Fact]
        public void MusicTurnedOffInTheOptionsIsSaved()
        {
            Assert.Equal("OptionsMenuWindow", _menus.OpenOptions().Name);
            // Music starts enabled, so one click of its button turns it off.
            Assert.True(PMApplication.Preferences.MusicEnabled);

            _menus.Click(_menus.Button("music"));

            Assert.False(PMApplication.Preferences.MusicEnabled);
            PMApplication.Init();
            Assert.False(PMApplication.Preferences.MusicEnabled);
        }

        [Fact]
        public void SoundTurnedOffInTheOptionsKeepsTheEffectsSilentUntilTurnedOn()
        {
            _menus.OpenOptions();
            _menus.Click(_menus.Button("sound"));
            // With sound off, a played effect comes back stopped. The same call after sound is
            // turned on again comes back playing.
            Assert.Equal(SoundState.Stopped, GE.Sound.PlaySfx("blockout", 0.5f).State);

            _menus.Click(_menus.Button("sound"));
            Assert.Equal(SoundState.Playing, GE.Sound.PlaySfx("blockout", 0.5f).State);
        }

        [Fact]
        public void FrenchChosenInTheOptionsRelabelsTheMenuAndIsSaved()
        {
            _menus.OpenOptions();
            // The label is found by its English text before the switch, and its shown text is read
            // again after the language changes.
            var music = _menus.Find<Label>(label => label.Text == "music");
            try
            {
                _menus.Click(_menus.Button<LanguageButton>("lang_fr"));
                // One render lets the labels pick up the new language before their shown text is
                // read.
                _menus.Game.RenderScenes();

                Assert.Equal("Musique", MenuDriver.ShownText(music));
                Assert.True(_menus.Button<LanguageButton>("lang_fr").IsChecked);
                Assert.False(_menus.Button<LanguageButton>("lang_en").IsChecked);
                // The quit dialog, made at the start, asks in French too.
                _menus.CurrentMenu.OnBackKeyPressed();
                _menus.CurrentMenu.OnBackKeyPressed();
                _menus.Game.RenderScenes();
                var quit = _menus.Find<QuitGameWindow>(window => window.IsVisible);
                Assert.Contains(LocalizationService.GetText("quit_caution"), MenuTouches.FindAll<Label>(quit).Select(MenuDriver.ShownText));
                PMApplication.Init();
                Assert.Equal(Locale.fr, PMApplication.Preferences.Locale);
            }
            finally
            {
                // GE's localization is global, so English is restored even when an assertion
                // fails, to keep the following tests in English.
                GE.LocalizationService.Locale = Locale.en;
            }
        }

        /// <summary>
        /// The toggle follows the permission: No leaves it off, Yes asks for the permission.
        /// </summary>
        [Fact]
        public void NotificationsAskFirstAndTheToggleFollowsThePermission()
        {
            _menus.OpenOptions();
            var toggle = _menus.Button<ToggleButton>("notifications");
            // The toggle starts off because there is no permission yet.
            Assert.False(toggle.IsChecked);

            _menus.Click(toggle);
            var prompt = _menus.Find<NotifsWindow>(window => true);
            // Row 1 refuses: the prompt closes, the toggle stays off and no permission is given.
            _menus.Click(((IGuiMenu)prompt).GuiMenuItems[1][0]);
            Assert.Null(prompt.Parent);
            Assert.False(toggle.IsChecked);
            Assert.False(PlatformServices.LocalNotifications.HasPermission());

            _menus.Click(toggle);
            prompt = _menus.Find<NotifsWindow>(window => true);
            // Row 0 accepts: the permission is given and the toggle turns on.
            _menus.Click(((IGuiMenu)prompt).GuiMenuItems[0][0]);
            Assert.Null(prompt.Parent);
            Assert.True(PlatformServices.LocalNotifications.HasPermission());
            Assert.True(toggle.IsChecked);
        }

        [Fact]
        public void ControlsShowTheSettingOfTheChosenSteeringAndSaveTheChoices()
        {
            _menus.OpenOptions();
            _menus.Click(_menus.Button("controls"));
            var sensitivity = _menus.Find<Window>(window => window.Name == "Sensitivity");
            var degrees = _menus.Find<Window>(window => window.Name == "WheelDegrees");
            // The rotating wheel is the default, so only its degrees setting is visible.
            Assert.Equal(ControlsType.RotatingWheel, PMApplication.Preferences.ControlType);
            Assert.True(degrees.IsVisible);
            Assert.False(sensitivity.IsVisible);

            // Switches the wheel degrees before changing to the accelerometer. This is saved as
            // IsRotWheel1080Degrees being true.
            _menus.Click(_menus.Find<Button>(button => button.Name == "DegreesSwitch"));
            _menus.Click(_menus.Button("controls_accel"));
            var bar = _menus.Find<Button>(button => button.Name == "SensitivityBar").RenderNode.WorldBounds;
            // Touches one pixel inside the right end of the bar, at its vertical middle. The saved
            // precision must then fall between 1.45 and 1.5.
            _menus.Touch(new Vector2(bar.MaxX - 1, (bar.MinY + bar.MaxY) / 2), TouchState.Pressed, TouchState.Released);
            // right_hand is checked later as ControlsFlipped and gearbox as ThrottleType.Standard,
            // both read after Init.
            _menus.Click(_menus.Button("right_hand"));
            _menus.Click(_menus.Button("gearbox"));

            Assert.True(sensitivity.IsVisible);
            Assert.False(degrees.IsVisible);
            PMApplication.Init();
            var preferences = PMApplication.Preferences;
            Assert.Equal(ControlsType.Accelerometer, preferences.ControlType);
            Assert.True(preferences.IsRotWheel1080Degrees);
            Assert.InRange(preferences.AccelerometerPrecision, 1.45f, 1.5f);
            Assert.True(preferences.ControlsFlipped);
            Assert.Equal(ThrottleType.Standard, preferences.ThrottleType);
        }

        [Fact]
        public void CreditsScrollUpAndTheirLinksOpenThroughThePlatform()
        {
            var urls = new List<string>();
            // Opened URLs go into the list, so the link of the button clicked below can be
            // compared.
            PlatformCommandsService.Instance.Init(new UrlRecorder(urls));
            _menus.OpenOptions();
            _menus.Click(_menus.Button("credits"));
            var content = _menus.Find<Window>(window => window.Name == "CreditsContent");
            var y = content.Y;

            // Ten frames of scrolling move the content up, so its Y ends below the starting value.
            _menus.Frames(10);
            _menus.Click(_menus.Button("privacy_policy"));

            Assert.True(content.Y < y);
            Assert.Equal(new[] { "https://parkingmania.example/privacy" }, urls);
        }

        [Fact]
        public void StatsShowTheCountersAndShareThem()
        {
            // Set before the stats open, so their row shows this count.
            PMApplication.GameStats.CarsParked = 42;
            _menus.OpenOptions();
            _menus.Click(_menus.Button("stats"));
            var row = _menus.Find<Window>(window => window.Name == "stats_cars_parked");
            Assert.Equal("42", row.Children.OfType<Label>().Last().Text);

            var shared = new StringWriter();
            var error = Console.Error;
            // The share text is written to Console.Error here. The stream is swapped for a
            // StringWriter and restored in the finally block even if the click throws.
            Console.SetError(shared);
            try
            {
                _menus.Click(_menus.Button("share"));
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("[share] I have parked 42 cars", shared.ToString());
            Assert.True(_menus.Button("share").IsEnabled);
        }

        /// <summary>
        /// Records each URL that is opened and ignores alerts.
        /// </summary>
        private class UrlRecorder : IPlatformCommands
        {
            private readonly List<string> _urls;

            public UrlRecorder(List<string> urls) { _urls = urls; }

            public void OpenUrl(string url) { _urls.Add(url); }

            public void ShowAlert(string msg, bool isNeedNegativeButton, string positiveButtonCaption, string negativeButtonCaption) { }
        }
    }
}
