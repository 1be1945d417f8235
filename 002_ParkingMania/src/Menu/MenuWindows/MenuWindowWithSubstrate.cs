/*
 * Base for the full-screen menus: an up stripe 180 high across the top, holding a back button and
 * a centred title, and a working area that fills the rest. Both are built in OnLoad. Subclasses
 * call base.OnLoad before adding their own content to _upStripe and _workingArea. They set Title
 * only after that call, because Title writes to the label that OnLoad creates.
 */
using Ixrivan.Engine.Animation;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Gui;
using ParkingMania.States.Game;
using Microsoft.Xna.Framework;
using ParkingMania.Utils;
namespace ParkingMania.Menu.MenuWindows
{
    public abstract class MenuWindowWithSubstrate : MenuWindow
    {
        private const float UP_STRIPE_HEIGHT = 180;
        private const float BACK_BUTTON_WIDTH = 320;

        /// <summary>
        /// The menu covers the menu space.
        /// </summary>
        protected MenuWindowWithSubstrate()
            : base(null)
        {
            // Named after the runtime type, so each subclass gets its own name without passing one
            // to the base.
            Name = GetType().Name;
            Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
        }

        /// <summary>
        /// Builds the substrate: the up stripe on top holds the back button and the title, the
        /// working area fills the rest. Subclasses build their content into it after this.
        /// </summary>
        public override bool OnLoad()
        {
            _upStripe = new SlicedImage(MenuPresets.SlicedButtonName, new Vector2(Width, UP_STRIPE_HEIGHT), MenuPresets.SlicedButtonOffset, MenuPresets.FacebookPanelConnectBackColor);
            _upStripe.Size = new Vector2(Width, UP_STRIPE_HEIGHT);
            AddChild(_upStripe);

            // The back button is as high as the stripe minus one offset above and one below (180 −
            // 2 × offset), and 320 wide.
            var backButton = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor,
                                              new Vector2(BACK_BUTTON_WIDTH, UP_STRIPE_HEIGHT - 2 * MenuPresets.SlicedButtonOffset), MenuPresets.SlicedButtonOffset, "back", MenuPresets.Font25);
            backButton.HorizontalAlignment = HorizontalAlignment.Center;
            backButton.VerticalAlignment = VerticalAlignment.Center;
            backButton.NormalTextColor = Color.White;
            backButton.Clicked += _BackButtonClicked;
            _upStripe.AddChild(backButton);
            backButton.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Left, WindowVAlign.Center);

            _label = new Label(MenuPresets.Font28, string.Empty);
            _label.NormalTextColor = Color.White;
            _upStripe.AddChild(_label);

            _workingArea = new SlicedImage(MenuPresets.SlicedButtonName, new Vector2(Width, Height - UP_STRIPE_HEIGHT), MenuPresets.SlicedButtonOffset, MenuPresets.MenuBkgColor);
            // Its height is the menu height minus the stripe. Aligned to the bottom, it starts
            // right under the stripe.
            _workingArea.Size = new Vector2(Width, Height - UP_STRIPE_HEIGHT);
            AddChild(_workingArea);
            _workingArea.SetPosition(0, 0, WindowHAlign.Left, WindowVAlign.Bottom);
            return true;
        }

        /// <summary>
        /// Takes down what OnLoad built.
        /// </summary>
        public override void OnUnload()
        {
            // Removes every child, including the content the subclass added to the stripe and the
            // working area.
            ClearChildren();
        }

        protected Window _workingArea;
        protected Window _upStripe;

        protected string Title
        {
            // The label is re-centred after each change, because its width follows the text.
            set { _label.Text = value; _label.PlaceInCenterOfParent(); }
        }

        private Label _label;

        private void _BackButtonClicked(Window sender)
        {
            // Back is handed on to whatever listens for this menu's back event.
            RaiseBackMenuButtonClicked();
        }
    }
}
