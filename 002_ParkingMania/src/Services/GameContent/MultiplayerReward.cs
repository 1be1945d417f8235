/*
 * Presents one reward for a multiplayer win. It wraps a Reward with an image path and gives it on
 * demand, while its properties supply the picture, the localized text and the scales of its appear
 * animation.
 */
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Services.SaveGame;
using System;

namespace ParkingMania.Services.GameContent
{
    public class MultiplayerReward
    {
        Reward _reward;

        string _imageName;

        /// <summary>
        /// The animation starts at 1.5 times the size and settles at 1.0. Both values are fixed in
        /// the constructor.
        /// </summary>
        public float StartScale { get; private set; }
        public float FinishScale { get; private set; }

        public RewardType Type
        {
            get { return _reward.Type; }
        }

        /// <summary>
        /// Builds a new Image on every read, so each caller gets its own instance.
        /// </summary>
        public Image RewardImage
        {
            get
            {
                return new Image(_imageName);
            }
        }
        
        public string Description
        {
            get
            {
                // A car uses a text key built from the reward's PictureName. Any other type uses a
                // key ending in the numeric RewardType.
                string resStr = (_reward.Type == RewardType.Car) ?
                    LocalizationService.GetText("window_car_choose_" + _reward.PictureName + "_CarName") :
                    LocalizationService.GetText("mpRewardInfo" + (int)_reward.Type);
                
                string amount;
                switch (_reward.Type)
                {
                    case RewardType.Car:
                        amount = "";
                        break;
                    default:
                        amount = _reward.Amount.ToString();
                        break;
                }
                // The format slot gets the amount, or an empty string for a car. A reward of 5
                // fills a {0} placeholder with "5".
                return string.Format(resStr, amount);
            }
        }

        public MultiplayerReward(Reward reward, string imageName)
        {
            _reward = reward;
            _imageName = imageName;

            // Animations scales
            StartScale = 1.5f;
            FinishScale = 1.0f;
        }

        public void Give()
        {
            // Gives the wrapped reward each time it is called. Nothing here marks it as given.
            _reward.Give();
        }
    }
}
