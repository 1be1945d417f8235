using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Input;
using Xunit;
using ParkingMania;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.States;

// One graphics device and one SDL window at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ParkingMania.Tests
{
    public class StartTests : TempSaveFolderTest
    {
        /// <summary>
        /// Runs the program's own entry point (Application.Main, the UIKit stand-in, the
        /// AppDelegate) and closes the game once it has drawn a frame.
        /// </summary>
        [Fact]
        public void EntryPointRunsTheGameUntilItExits()
        {
            RunningGame.Run(() => { }, () => ParkingManiaGame.Instance.GraphicsDevice != null);

            Assert.Equal(1024, ParkingManiaGame.Instance.GraphicsDevice.PresentationParameters.BackBufferWidth);
        }

        /// <summary>
        /// Yes on the quit dialog, which Back opens on the main menu, ends the game.
        /// </summary>
        [Fact]
        public void YesOnTheQuitDialogEndsTheGame()
        {
            var isExiting = false;
            RunningGame.Run(() =>
            {
                GE.Game.Exiting += (sender, args) => isExiting = true;
                ((SingleGameController)GE.ControllerService.Current).CurrentMenu.OnBackKeyPressed();
                var quit = MenuDriver.FindAny<QuitGameWindow>(GE.UiSystem.CurrentRoot, window => true);
                var yes = MenuDriver.Centre(((IGuiMenu)quit).GuiMenuItems[0][0]);
                GE.UiSystem.InjectTouch(1, TouchState.Pressed, yes);
                GE.UiSystem.InjectTouch(1, TouchState.Released, yes);
            }, () => isExiting);
        }
    }
}
