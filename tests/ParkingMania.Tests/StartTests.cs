using System;
using System.Threading.Tasks;
using Xunit;
using ParkingMania;

// One graphics device and one SDL window at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ParkingMania.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Runs the program's own entry point (Application.Main, the UIKit stand-in, the
        /// AppDelegate) and closes the game once it has drawn a frame.
        /// </summary>
        [Fact]
        public void EntryPointRunsTheGameUntilItExits()
        {
            var previous = ParkingManiaGame.Instance;
            var closer = Task.Run(async () =>
            {
                var deadline = DateTime.UtcNow.AddSeconds(60);
                while (DateTime.UtcNow < deadline)
                {
                    var game = ParkingManiaGame.Instance;
                    if (game != null && game != previous && game.GameTime != null && game.GraphicsDevice != null)
                    {
                        game.Exit();
                        return true;
                    }
                    await Task.Delay(50);
                }
                return false;
            });

            TestGame.TakeUiThread();
            typeof(ParkingManiaGame).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });

            Assert.True(closer.Result);
            Assert.Equal(1024, ParkingManiaGame.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth);
        }
    }
}
