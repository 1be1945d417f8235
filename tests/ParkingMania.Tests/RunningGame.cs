using System;
using System.IO;
using System.Threading.Tasks;
using Foundation;
using Microsoft.Xna.Framework;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Tests
{
    /// <summary>
    /// Starts the program through its entry point and acts on the running game from its own
    /// thread, as the menus do.
    /// </summary>
    public static class RunningGame
    {
        /// <summary>
        /// Runs start once the game has updated, then lets the game run until done holds (at most
        /// 20 s) and closes it. An exception thrown by start or done is thrown here. The game
        /// saves into a folder of its own, deleted afterwards.
        /// </summary>
        public static void Run(Action start, Func<bool> done)
        {
            var userFolder = SaveGameService.Instance.Folder;
            SaveGameService.Instance.Folder = Directory.CreateTempSubdirectory("ParkingMania.Tests").FullName;
            try
            {
                _Run(start, done);
            }
            finally
            {
                Directory.Delete(SaveGameService.Instance.Folder, true);
                SaveGameService.Instance.Folder = userFolder;
            }
        }

        static void _Run(Action start, Func<bool> done)
        {
            var previous = ParkingManiaGame.Instance;
            Exception error = null;
            var isDone = false;
            var driver = Task.Run(async () =>
            {
                ParkingManiaGame game = null;
                var deadline = DateTime.UtcNow.AddSeconds(60);
                while ((game = ParkingManiaGame.Instance) == previous || game == null || game.GameTime == null)
                {
                    if (DateTime.UtcNow > deadline)
                        throw new TimeoutException("The game did not start.");
                    await Task.Delay(20);
                }
                game.InvokeOnMainThread(() => _Catch(start, ref error));
                deadline = DateTime.UtcNow.AddSeconds(20);
                while (!isDone && error == null && DateTime.UtcNow < deadline)
                {
                    await Task.Delay(20);
                    game.InvokeOnMainThread(() => _Catch(() => isDone = done(), ref error));
                }
                game.InvokeOnMainThread(game.Exit);
            });

            TestGame.TakeUiThread();
            typeof(ParkingManiaGame).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            driver.Wait();
            if (error != null)
                throw new AggregateException(error);
        }

        static void _Catch(Action action, ref Exception error)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                error = e;
            }
        }
    }
}
