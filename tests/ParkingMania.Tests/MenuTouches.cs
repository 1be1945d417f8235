using System;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.States;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The menu driver with finders of shown windows only, and drags and scratches.
    /// </summary>
    public class MenuTouches : MenuDriver
    {
        public readonly SingleGameController Controller;

        public MenuTouches()
        {
            Controller = (SingleGameController)GE.ControllerService.Current;
        }

        public static T Find<T>(Window window, Func<T, bool> predicate = null) where T : Window
        {
            var found = window as T;
            if (found != null && found.IsVisible && (predicate == null || predicate(found)))
                return found;
            return window.Children.Select(child => Find(child, predicate)).FirstOrDefault(child => child != null);
        }

        /// <summary>
        /// The shown windows of the type under the window, in the order of their parents' children.
        /// </summary>
        public static System.Collections.Generic.List<T> FindAll<T>(Window window, Func<T, bool> predicate = null) where T : Window
        {
            var found = new System.Collections.Generic.List<T>();
            var own = window as T;
            if (own != null && own.IsVisible && (predicate == null || predicate(own)))
                found.Add(own);
            foreach (var child in window.Children)
                found.AddRange(FindAll(child, predicate));
            return found;
        }

        public static new T Find<T>(Func<T, bool> predicate = null) where T : Window
        {
            return Find(GE.UiSystem.CurrentRoot, predicate);
        }

        /// <summary>
        /// The shown button with an image of the text (a text key).
        /// </summary>
        public static ButtonBase FindButton(string text)
        {
            return Find<SlicedButtonWithImage>(button => button.Label != null && button.Label.Text == text);
        }

        /// <summary>
        /// Opens the main menu's options and presses the button of the text there.
        /// </summary>
        public void OpenFromOptions(string text)
        {
            Click(FindButton("more"));
            Click(FindButton(text));
        }

        /// <summary>
        /// From the main menu's Multiplayer to the car shop, whose ticket button opens the
        /// lottery.
        /// </summary>
        public LotteryWindow OpenLottery()
        {
            Click(Button("multiplayer"));
            Click(Find<SelectCarImage>());
            Click(Find<TicketButton>(CurrentMenu));
            return Find<LotteryWindow>();
        }

        /// <summary>
        /// A touch pressed at from, moved to to and released there.
        /// </summary>
        public void Drag(Vector2 from, Vector2 to)
        {
            _touchId++;
            GE.UiSystem.InjectTouch(_touchId, TouchState.Pressed, from);
            GE.UiSystem.InjectTouch(_touchId, TouchState.Moved, to);
            GE.UiSystem.InjectTouch(_touchId, TouchState.Released, to);
            Frames(20);
        }

        /// <summary>
        /// A touch pressed on the window's left edge that goes to and fro over it, row by row,
        /// and is released.
        /// </summary>
        public void Scratch(Window window)
        {
            var bounds = window.RenderNode.WorldBounds;
            _touchId++;
            GE.UiSystem.InjectTouch(_touchId, TouchState.Pressed, new Vector2(bounds.MinX, bounds.MinY));
            for (var y = bounds.MinY; y <= bounds.MaxY; y += 10)
                for (var x = bounds.MinX; x <= bounds.MaxX; x += 10)
                    GE.UiSystem.InjectTouch(_touchId, TouchState.Moved, new Vector2(x, y));
            GE.UiSystem.InjectTouch(_touchId, TouchState.Released, new Vector2(bounds.MaxX, bounds.MaxY));
            Frames(20);
        }
    }
}
