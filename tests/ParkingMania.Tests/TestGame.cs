using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Foundation;
using Ixrivan.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Services.Facebook;
using ParkingMania.Services.SaveGame;
using ParkingMania_iOS;
using UIKit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The real game, started for one frame, so GE's services run on its graphics device. The
    /// host's part is set up as UIApplication.Main does it (the application, its AppDelegate, the
    /// main thread), without running the game's loop; the save goes to a folder of its own. It is
    /// left undisposed: disposing a DesktopGL game quits SDL and leaves its GL context to be
    /// deleted by the next game's run loop, which then crashes the process.
    /// </summary>
    public sealed class TestGame
    {
        public TestGame()
        {
            StartHost();
            TakeUiThread();
            // A game an earlier test disposed (InputTests' does) has shut MonoGame's sound down
            // for the process; it starts again as at a first start.
            typeof(SoundEffect).Assembly.GetType("Microsoft.Xna.Framework.Audio.OpenALSoundController").GetMethod("EnsureInitialized", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
            SaveGameService.Instance.Folder = Directory.CreateTempSubdirectory("ParkingMania.Tests").FullName;
            // The pictures cache lives as long as the process; the pictures earlier tests' games
            // were served count against a session's downloads no more, as at a first start.
            typeof(FbPicCache).GetField("_cacheSkipsCount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(FbPicCache.Instance, 0);
            Game = new ParkingManiaGame();
            Game.RunOneFrame();
        }

        public ParkingManiaGame Game { get; private set; }

        /// <summary>
        /// The application and its AppDelegate on this thread, as UIApplication.Main makes them
        /// before the delegate runs the game: what the platform services are created in.
        /// </summary>
        public static void StartHost()
        {
            var application = (UIApplication)Activator.CreateInstance(typeof(UIApplication), true);
            typeof(UIApplication).GetProperty("Delegate").SetValue(application, new AppDelegate());
            typeof(UIApplication).GetProperty("SharedApplication").SetValue(null, application);
            typeof(MainThread).GetProperty("Thread").SetValue(null, Thread.CurrentThread);
        }

        /// <summary>
        /// The test runner may run a test on another thread than the last: MonoGame takes the
        /// current one as its UI thread, as a game's own thread is.
        /// </summary>
        public static void TakeUiThread()
        {
            typeof(Game).Assembly.GetType("Microsoft.Xna.Framework.Threading").GetField("_mainThreadId", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Draws the game's scenes into a target of the back buffer's size and returns its pixels.
        /// </summary>
        public Color[] RenderScenes()
        {
            var device = Game.GraphicsDevice;
            var presentation = device.PresentationParameters;
            using (var target = new RenderTarget2D(device, presentation.BackBufferWidth, presentation.BackBufferHeight))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                GE.RenderService.Render();
                device.SetRenderTarget(null);
                var pixels = new Color[target.Width * target.Height];
                target.GetData(pixels);
                return pixels;
            }
        }

        public Color PixelAt(Color[] pixels, Vector2 screenPoint)
        {
            return pixels[(int)screenPoint.Y * Game.GraphicsDevice.PresentationParameters.BackBufferWidth + (int)screenPoint.X];
        }
    }
}
