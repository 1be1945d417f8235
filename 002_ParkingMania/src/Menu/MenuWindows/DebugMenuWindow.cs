using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The debug menu (DebugDefines.DEBUG_MENU_ENABLED): a column of buttons, each opening one
    /// debug window over it, and the back button that closes it.
    /// </summary>
    public class DebugMenuWindow : ClosableModalWindow, IBackKeyHandler
    {
        private static readonly Vector2 BUTTON_SIZE = new Vector2(600, 140);
        private const float BKG_ALPHA = 0.8f;

        /// <summary>
        /// The debug windows it opens hide it.
        /// </summary>
        internal const float WINDOW_BKG_ALPHA = 1f;

        public DebugMenuWindow()
            : base("DebugMenuWindow", BKG_ALPHA)
        {
            AddButton(this, "Achievements", 0).Clicked += _ => LayoutManager.Instance.AddWindow(new DebugAchievementsWindow());
            AddButton(this, "Ads", 1).Clicked += _ => LayoutManager.Instance.AddWindow(new DebugAdsMenuWindow());
            AddButton(this, "Developer", 2).Clicked += _ => LayoutManager.Instance.AddWindow(new DebugDeveloperMenuWindow());
            AddButton(this, "back", 3).Clicked += RaiseWindowClosed;
        }

        /// <summary>
        /// A button of a debug window, in its row from the top, in the middle or on a side.
        /// </summary>
        internal static SlicedButton AddButton(Window window, string text, int row, WindowHAlign hAlign = WindowHAlign.Center)
        {
            var button = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.BlueButtonNormalColor, MenuPresets.BlueButtonPressedColor,
                                          BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font25);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.VerticalAlignment = VerticalAlignment.Center;
            button.NormalTextColor = Color.White;
            button.DisabledTextColor = Color.White;
            window.AddChild(button);
            button.SetPosition(hAlign == WindowHAlign.Center ? 0 : MenuPresets.ButtonsTitleOffset,
                               MenuPresets.ButtonsTitleOffset + row * (BUTTON_SIZE.Y + MenuPresets.MainMenuButtonsOffset), hAlign, WindowVAlign.Top);
            return button;
        }

        /// <summary>
        /// The title of a debug window, on the row of its first button.
        /// </summary>
        internal static Label AddTitle(Window window, string title)
        {
            var label = new Label(MenuPresets.Font28, title);
            label.NormalTextColor = Color.White;
            window.AddChild(label);
            label.SetPosition(0, MenuPresets.ButtonsTitleOffset + (BUTTON_SIZE.Y - label.Height) / 2, WindowHAlign.Center, WindowVAlign.Top);
            return label;
        }
    }
}
