using System;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Localization;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.States;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The real game's menus, used as a player uses them: windows are found by what they show
    /// and clicked, then the game runs frames.
    /// </summary>
    public class MenuDriver
    {
        protected int _touchId;

        public MenuDriver()
        {
            Game = new TestGame();
        }

        public TestGame Game { get; private set; }

        public MenuWindow CurrentMenu { get { return ((SingleGameController)GE.ControllerService.Current).CurrentMenu; } }

        public T Find<T>(Func<T, bool> predicate) where T : Window
        {
            return FindAny(GE.UiSystem.CurrentRoot, predicate);
        }

        /// <summary>
        /// The first window of the type under the window that the predicate takes, shown or not.
        /// </summary>
        public static T FindAny<T>(Window window, Func<T, bool> predicate) where T : Window
        {
            var found = window as T;
            if (found != null && predicate(found))
                return found;
            return window.Children.Select(child => FindAny(child, predicate)).FirstOrDefault(child => child != null);
        }

        /// <summary>
        /// The shown text of a window's own text, in the current locale.
        /// </summary>
        public static string ShownText(Window window)
        {
            var sprite = window.RenderNode.Children.OfType<BitmapFontTextSprite>().FirstOrDefault();
            return sprite == null ? null : sprite.Text;
        }

        /// <summary>
        /// The shown button of that text key: its own text, or a label on it.
        /// </summary>
        public T Button<T>(string key) where T : ButtonBase
        {
            var text = LocalizationService.GetText(key);
            return Find<T>(button => button.IsVisible && (ShownText(button) == text || button.Children.OfType<Label>().Any(label => label.Text == key)));
        }

        public ButtonBase Button(string key)
        {
            return Button<ButtonBase>(key);
        }

        /// <summary>
        /// A touch pressed and released at the window's centre, then frames enough for the
        /// menus' animations to end.
        /// </summary>
        public void Click(Window window)
        {
            Assert.NotNull(window);
            Assert.True(window.IsVisible, window.Name + " is not shown");
            Touch(Centre(window), TouchState.Pressed, TouchState.Released);
        }

        public static Vector2 Centre(Window window)
        {
            var bounds = window.RenderNode.WorldBounds;
            return new Vector2((bounds.MinX + bounds.MaxX) / 2, (bounds.MinY + bounds.MaxY) / 2);
        }

        public void Touch(Vector2 point, params TouchState[] states)
        {
            _touchId++;
            foreach (var state in states)
                GE.UiSystem.InjectTouch(_touchId, state, point);
            Frames(20);
        }

        public void Frames(int count)
        {
            for (var i = 0; i < count; i++)
                Game.Game.RunOneFrame();
        }

        /// <summary>
        /// From the main menu through the options fly-out.
        /// </summary>
        public MenuWindow OpenOptions()
        {
            Click(Button("more"));
            Click(Button("options"));
            return CurrentMenu;
        }
    }
}
