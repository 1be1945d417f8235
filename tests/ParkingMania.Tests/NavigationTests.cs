/*
 * Drives key navigation by writing directly into MonoGame's static list of pressed keys, reached
 * by reflection, and then polling GE.InputService with a game time that grows by each poll's
 * length. Each test shows a TestMenu on a fresh root, and the UI system navigates its item rows
 * and calls its back handler. Button clicks are recorded by name in _clicks, so the order of focus
 * moves can be checked. The key list is static, so it is cleared both in the constructor and in
 * Dispose, which keeps keys held in one test from leaking into the next.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// Key navigation of the running game's UI system: keys go through MonoGame's own key list
    /// to GE.InputService, as in InputTests, and act on the menus the current root shows.
    /// </summary>
    public class NavigationTests : IDisposable
    {
        private readonly TestGame _testGame = new TestGame();
        private readonly RootWindow _root = new RootWindow("test");
        private readonly List<Keys> _pressedKeys;
        private readonly List<string> _clicks = new List<string>();
        /// <summary>
        /// Total game time passed to the input service. Each poll adds its own length, so the
        /// reported times only ever increase.
        /// </summary>
        private double _seconds = 1000;

        public NavigationTests()
        {
            _root.Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
            GE.UiSystem.CurrentRoot = _root;
            // Takes the private static _keys list of Keyboard, so the tests can press and release
            // keys by adding them to it and removing them from it.
            _pressedKeys = (List<Keys>)typeof(Keyboard)
                .GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static)
                .GetValue(null);
            _pressedKeys.Clear();
        }

        public void Dispose()
        {
            _pressedKeys.Clear();
        }

        /// <summary>
        /// A menu of the program's kind: rows of items, its own item and a back key handler.
        /// </summary>
        private class TestMenu : Window, IGuiMenu
        {
            public TestMenu(string name) : base(name) { }
            /// <summary>
            /// Rows may have different lengths, and navigation moves over them as a jagged grid.
            /// </summary>
            public Window[][] Items;
            /// <summary>
            /// The focus starts on this item: Right then Enter clicks b, which is next to a.
            /// </summary>
            public Window OwnItem;
            /// <summary>
            /// Returns whether the back key was consumed. By default it always is.
            /// </summary>
            public Func<bool> Back = () => true;
            public int BackPresses;
            Window[][] IGuiMenu.GuiMenuItems { get { return Items; } }
            Window IGuiMenuBase.GuiMenuItem { get { return OwnItem; } }
            bool IBackKeyHandler.OnBackKeyPressed()
            {
                // Counts back presses, so the tests can tell which menu received the back key.
                BackPresses++;
                return Back();
            }
        }

        private SlicedButton _AddButton(Window parent, string name, float x, float y)
        {
            // Each button's name serves as both its text and the id recorded when it is clicked.
            var button = new SlicedButton("ui/menu_sliced_element.png", Color.Green, Color.Yellow, new Vector2(200, 80), 10, name, GuiManager.DEFAULT_FONT);
            button.Name = name;
            button.Position = new Vector2(x, y);
            parent.AddChild(button);
            // Every click appends the button's name. This list is the only output the tests
            // compare.
            button.Clicked += (window) => _clicks.Add(window.Name);
            return button;
        }

        /// <summary>
        /// Rows a b c / d / e f.
        /// </summary>
        private TestMenu _ShowJaggedMenu()
        {
            var menu = new TestMenu("menu");
            menu.Size = _root.Size;
            _root.AddChild(menu);
            var rows = new[] { "abc", "d", "ef" };
            menu.Items = new Window[rows.Length][];
            for (var row = 0; row < rows.Length; row++)
            {
                menu.Items[row] = new Window[rows[row].Length];
                for (var column = 0; column < rows[row].Length; column++)
                    menu.Items[row][column] = _AddButton(menu, rows[row][column].ToString(), 100 + 300 * column, 100 + 200 * row);
            }
            menu.OwnItem = menu.Items[0][0];
            menu.Show();
            return menu;
        }

        /// <summary>
        /// The key goes down at one poll of the input service and up at the next.
        /// </summary>
        private void _Press(params Keys[] keys)
        {
            foreach (var key in keys)
            {
                _Hold(key);
                _Release(key);
            }
        }

        private void _Hold(Keys key)
        {
            _pressedKeys.Add(key);
            // Each change to the key list needs its own poll, so the service sees the key go down
            // and then up.
            _Poll(0.05);
        }

        private void _Release(Keys key)
        {
            _pressedKeys.Remove(key);
            _Poll(0.05);
        }

        private void _Poll(double seconds)
        {
            _seconds += seconds;
            GE.InputService.Update(new GameTime(TimeSpan.FromSeconds(_seconds), TimeSpan.FromSeconds(seconds)));
        }

        [Fact]
        public void ArrowsMoveTheFocusOverTheJaggedRowsAndEnterClicksTheFocusedButton()
        {
            _ShowJaggedMenu();

            // Starting on a: Right moves to b, which is clicked, then Right moves to c, which is
            // clicked.
            _Press(Keys.Right, Keys.Enter, Keys.Right, Keys.Enter);
            // From the third item of the first row down to the one-item row, then to the
            // nearest item of the last row.
            _Press(Keys.Down, Keys.Enter, Keys.Down, Keys.Right, Keys.Enter, Keys.Up, Keys.Enter, Keys.Up, Keys.Enter);

            // Up from f goes back to d, which is clicked, and Up from d goes to a, the first item
            // of the top row.
            Assert.Equal(new[] { "b", "c", "d", "f", "d", "a" }, _clicks);
        }

        [Fact]
        public void AtAnEdgeAHeldArrowStopsAndANewPressWrapsRound()
        {
            _ShowJaggedMenu();

            // Holding Right and polling past the repeat delay moves the focus along the row. The
            // repeats stop at c, the last item, instead of wrapping, so Enter clicks c.
            _Hold(Keys.Right);
            _Poll(0.55);
            _Poll(0.15);
            _Poll(0.15);
            _Release(Keys.Right);
            _Press(Keys.Enter);
            // A fresh Right press at the edge wraps from c back to a.
            _Press(Keys.Right, Keys.Enter);
            // Up from a, in the top row, wraps round to the bottom row's first item, e.
            _Press(Keys.Up, Keys.Enter);

            Assert.Equal(new[] { "c", "a", "e" }, _clicks);
        }

        [Fact]
        public void KeysActOnTheTopmostModalBeforeTheRootsMenuAndFollowItsRemoval()
        {
            var menu = _ShowJaggedMenu();
            var modal = new TestMenu("modal");
            // Two rows with one button each: yes above no.
            modal.Items = new[] { new Window[] { _AddButton(modal, "yes", 600, 600) }, new Window[] { _AddButton(modal, "no", 600, 800) } };
            modal.OwnItem = modal.Items[0][0];
            modal.Back = () =>
            {
                GE.UiSystem.HideModal(modal);
                return true;
            };
            // Added as a modal over the root, while the root's menu is still shown underneath.
            _root.AddModalWindow(modal, false);

            // Down moves the modal's focus from yes to no, and Enter clicks no. Escape goes only
            // to the modal, which hides itself.
            _Press(Keys.Down, Keys.Enter, Keys.Escape);
            Assert.Equal(1, modal.BackPresses);
            Assert.Equal(0, menu.BackPresses);

            // The modal is taken off without Hide; the root's menu is current from the next frame.
            _testGame.Game.RunOneFrame();
            // Enter now clicks a, the root menu's own item, and Escape reaches the root's menu.
            _Press(Keys.Enter, Keys.Escape);
            Assert.Equal(new[] { "no", "a" }, _clicks);
            Assert.Equal(1, modal.BackPresses);
            Assert.Equal(1, menu.BackPresses);
        }

        [Fact]
        public void WhileTheKeysAreInUseTheFocusShowsAndTouchesWaitUntilThePointerMoves()
        {
            var menu = _ShowJaggedMenu();
            var a = menu.Items[0][0];
            var b = menu.Items[0][1];
            // Reads the rendered pixel at a window's centre. It converts UI world units to back
            // buffer pixels using the ratio of the back buffer width to the camera width.
            Func<Window, Color> pixelOf = (window) =>
            {
                var camera = GE.UiSystem.RenderScene.Camera.WorldBounds;
                var width = _testGame.Game.GraphicsDevice.PresentationParameters.BackBufferWidth;
                var centre = new Vector2(window.CenterX, window.CenterY);
                return _testGame.PixelAt(_testGame.RenderScenes(), (centre - camera.MinPoint) * width / camera.Width);
            };
            // Touch id 7 is pressed and released at b's centre, without the mouse moving.
            Action tap = () =>
            {
                GE.UiSystem.InjectTouch(7, TouchState.Pressed, new Vector2(b.CenterX, b.CenterY));
                GE.UiSystem.InjectTouch(7, TouchState.Released, new Vector2(b.CenterX, b.CenterY));
            };
            _testGame.Game.RunOneFrame();
            // The colour of a while nothing has the key focus.
            var unfocused = pixelOf(a);

            // Right then Left puts the focus back on a, so a must now be drawn differently.
            _Press(Keys.Right, Keys.Left);
            _testGame.Game.RunOneFrame();
            Assert.NotEqual(unfocused, pixelOf(a));
            tap();
            // While the keys are in use, the tap is ignored.
            Assert.Empty(_clicks);

            var mouse = Mouse.GetState();
            // Moving the mouse by 5 pixels ends key use: the focus highlight goes away and taps
            // are accepted again.
            Mouse.SetPosition(mouse.X + 5, mouse.Y + 5);
            _testGame.Game.RunOneFrame();
            Assert.Equal(unfocused, pixelOf(a));
            tap();
            Assert.Equal(new[] { "b" }, _clicks);
        }
    }
}
