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

        public DebugMenuWindow()
            : base("DebugMenuWindow", BKG_ALPHA)
        {
            _AddButton("Achievements", 0).Clicked += _ => LayoutManager.Instance.AddWindow(new DebugAchievementsWindow());
            _AddButton("Ads", 1).Clicked += _ => LayoutManager.Instance.AddWindow(new DebugAdsMenuWindow());
            _AddButton("Developer", 2).Clicked += _ => LayoutManager.Instance.AddWindow(new DebugDeveloperMenuWindow());
            _AddButton("back", 3).Clicked += RaiseWindowClosed;
        }

        private SlicedButton _AddButton(string text, int row)
        {
            var button = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.BlueButtonNormalColor, MenuPresets.BlueButtonPressedColor,
                                          BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font25);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.VerticalAlignment = VerticalAlignment.Center;
            button.NormalTextColor = Color.White;
            AddChild(button);
            button.SetPosition(0, MenuPresets.ButtonsTitleOffset + row * (BUTTON_SIZE.Y + MenuPresets.MainMenuButtonsOffset), WindowHAlign.Center, WindowVAlign.Top);
            return button;
        }
    }
}
