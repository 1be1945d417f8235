/*
 * The daily sign-in rewards menu. The row of rewards is rebuilt from GCS.SignInRewardsService on
 * load, on every Shown, and whenever the service raises SignInRewardsGenerated. Clicking the
 * current reward, if today's reward has not been given, gives it, opens a RewardGivenWindow and
 * rebuilds the row so the colours and the new icon follow.
 */
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Gui;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    public class SignInRewardsMenuWindow : MenuWindowWithSubstrate
    {
        private static readonly Vector2 REWARD_SIZE = new Vector2(230, 300);
        private const float REWARDS_OFFSET = 20;

        /// <summary>
        /// A row of the rewards, in the order they are given, over the working area.
        /// </summary>
        public override bool OnLoad()
        {
            base.OnLoad();
            Title = "sign_in_rewards";
            _rewardsWnd = new Window("Rewards");
            _workingArea.AddChild(_rewardsWnd);
            // The service handler is removed in OnUnload, before the base clears the children.
            GCS.SignInRewardsService.SignInRewardsGenerated += _OnSignInRewardsGenerated;
            Shown += _OnShown;
            _RefreshRewardsWindow();
            return true;
        }

        public override void OnUnload()
        {
            GCS.SignInRewardsService.SignInRewardsGenerated -= _OnSignInRewardsGenerated;
            Shown -= _OnShown;
            base.OnUnload();
        }

        #region private

        public override void OnUpdate(GameTime gameTime)
        {
        }
        
        private Window _rewardsWnd;

        void _OnShown(Window window)
        {
            _RefreshRewardsWindow();
        }

        private RewardGivenWindow _rewardGivenWnd;

        private void _OnSignInRewardsGenerated()
        {  
            _RefreshRewardsWindow();
		}

        /// <summary>
        /// The given rewards, the current one (new while today's is not given) and those to come,
        /// each in its colour.
        /// </summary>
        private void _RefreshRewardsWindow()
        {
            var service = GCS.SignInRewardsService;
            // Rebuilt from scratch; the old buttons and their handlers go with the cleared
            // children.
            _rewardsWnd.ClearChildren();
            // n rewards with gaps only between them: 7 rewards of 230 with 20 between give 7 × 250
            // − 20 = 1730.
            _rewardsWnd.Size = new Vector2(service.Rewards.Count * (REWARD_SIZE.X + REWARDS_OFFSET) - REWARDS_OFFSET, REWARD_SIZE.Y);
            for (int i = 0; i < service.Rewards.Count; i++)
            {
                var reward = service.Rewards[i];
                var isCurrent = reward == service.CurrentReward;
                // "Given" takes precedence over "current", so a current reward that has been given
                // shows the given colour.
                var color = reward.IsGiven ? MenuPresets.SigninRewardGivenColor : (isCurrent ? MenuPresets.SigninRewardCurrentColor : MenuPresets.SigninRewardFutureColor);
                var button = new RewardButton(reward, color, REWARD_SIZE);
                button.Position = new Vector2(i * (REWARD_SIZE.X + REWARDS_OFFSET), 0);
                // The new icon shows only on the current reward, and only until today's reward is
                // given.
                button.IsNewIconVisible = isCurrent && !service.IsTodayRewardGiven;
                button.Clicked += _OnRewardButtonClicked;
                _rewardsWnd.AddChild(button);
            }
            _rewardsWnd.PlaceInCenterOfParent();
        }

        /// <summary>
        /// Only the current reward is given, once a day; the dialog shows it.
        /// </summary>
        private void _OnRewardButtonClicked(Window window)
        {
            var service = GCS.SignInRewardsService;
            var reward = ((RewardButton)window).Reward;
            // Any other button, or a second click on the same day, does nothing.
            if (service.IsTodayRewardGiven || reward != service.CurrentReward)
                return;
            service.GiveReward(reward);
            _rewardGivenWnd = new RewardGivenWindow();
            _rewardGivenWnd.Setup(reward);
            LayoutManager.Instance.AddWindow(_rewardGivenWnd);
            _RefreshRewardsWindow();
        }

	
        #endregion

        public override Window[][] GuiMenuItems { get { return null; }}
        public override Window GuiMenuItem { get { return _workingArea; }}
    }
}
