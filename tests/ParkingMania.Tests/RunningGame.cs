using System;
using System.Threading.Tasks;
using Foundation;
using Microsoft.Xna.Framework;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// Starts the program through its entry point and acts on the running game from its own
    /// thread, as the menus do. The game saves where the test points the save
    /// (TempSaveFolderTest).
    /// </summary>
    public static class RunningGame
    {
        /// <summary>
        /// Runs start once the game has updated, then lets the game run until done holds (at most
        /// 20 s) and closes it; a game that ends by itself is asked done once more. Fails unless
        /// done held. An exception thrown by start or done is thrown here.
        /// </summary>
        public static void Run(Action start, Func<bool> done)
        {
            var previous = ParkingManiaGame.Instance;
            Exception error = null;
            var isDone = false;
            var hasEnded = false;
            var isClosedHere = false;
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
                while (!isDone && !hasEnded && error == null && DateTime.UtcNow < deadline)
                {
                    await Task.Delay(20);
                    game.InvokeOnMainThread(() => _Catch(() => isDone = done(), ref error));
                }
                if (hasEnded)
                    return;
                isClosedHere = true;
                game.InvokeOnMainThread(game.Exit);
            });

            TestGame.TakeUiThread();
            typeof(ParkingManiaGame).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            hasEnded = true;
            driver.Wait();
            if (error != null)
                throw new AggregateException(error);
            Assert.True(isDone || !isClosedHere && done(), "What the test awaited did not happen.");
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
