using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Fonts;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Gui.Style;
using Microsoft.Xna.Framework;
using ParkingMania.Controls;
using ParkingMania.Gui;
using ParkingMania.Libs.CrossPromo.Promos;
using ParkingMania.Services.AdsNetwork.Yandex;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Settings.GameSettings;
using ParkingMania.Services.MonkeyAnalytics;
using ParkingMania.Services.Settings;
using ParkingMania.Services.Sounds;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The sign-in rewards screen. The rewards area is rebuilt whenever rewards are generated.
    /// </summary>
    public class SignInRewardsMenuWindow : MenuWindowWithSubstrate
    {
        public override void OnUnload()
        {
        }

        #region private

        public override void OnUpdate(GameTime gameTime)
        {
        }
        
        private Window _rewardsWnd;

        void _OnShown(Window window)
        {
        }

        /// <summary>
        /// Held in a field so only one reward dialog is tracked at a time.
        /// </summary>
        private RewardGivenWindow _rewardGivenWnd;

        private void _OnSignInRewardsGenerated()
        {  
		}

        private void _RefreshRewardsWindow()
        {
        }

        private void _OnRewardButtonClicked(Window window)
        {
        }

	
        #endregion

        /// <summary>
        /// Returns null, so focus starts at the working area.
        /// </summary>
        public override Window[][] GuiMenuItems { get { return null; }}
        public override Window GuiMenuItem { get { return _workingArea; }}
    }
}
