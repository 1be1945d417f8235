using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Atlases;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.Friends;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Animation;

namespace ParkingMania.Menu.MenuWindows
{
    public class RaceCompleteInfoPlate : PlayerInfoPlate
    {
        /// <summary>
        /// Adds the finishing time to the player plate on the race result screen.
        /// </summary>
        public RaceCompleteInfoPlate(bool isCurrentUser, bool isWin = false)
            : base(isCurrentUser, isWin)
        {
        }

        public void Setup(Friend user, Car car, bool isWin)
        {
        }

        /// <summary>
        /// The seconds and milliseconds labels are filled separately.
        /// </summary>
        public void SetTime(TimeSpan time, bool showPlus)
        {
        }

        public void Animate()
        {
        }

        /// <summary>
        /// Overrides the base Dispose, so it must call the base to cancel downloads and free
        /// images.
        /// </summary>
        public override void Dispose()
        {
        }

        private Label _timeSec;
        private Label _timeMs;
    }
}
