using Ixrivan.Engine.Components;
using Microsoft.Xna.Framework;
using ParkingMania.Model;

namespace ParkingMania.Parts
{
    /// <summary>
    /// A traffic light: green, yellow, red, and green again, each for its seconds. Its sprite
    /// shows the colour.
    /// </summary>
    public class TrafficLight : GamePart
    {
        public const float GREEN_SECONDS = 4;
        public const float YELLOW_SECONDS = 1;
        public const float RED_SECONDS = 4;

        private const float CYCLE_SECONDS = GREEN_SECONDS + YELLOW_SECONDS + RED_SECONDS;

        private readonly BunchSprite _sprite;
        private float _time;

        /// <summary>
        /// A light that starts red turns green after its red seconds.
        /// </summary>
        public TrafficLight(Bunch bunch, BunchSprite sprite, bool startsRed)
            : base(bunch)
        {
            _sprite = sprite;
            _time = startsRed ? GREEN_SECONDS + YELLOW_SECONDS : 0;
            _ShowColor();
        }

        public bool IsRed { get { return _time >= GREEN_SECONDS + YELLOW_SECONDS; } }

        public bool IsYellow { get { return _time >= GREEN_SECONDS && !IsRed; } }

        public void Update(float dt)
        {
            _time = (_time + dt) % CYCLE_SECONDS;
            _ShowColor();
        }

        private void _ShowColor()
        {
            _sprite.Color = IsRed ? Color.Red : IsYellow ? Color.Yellow : Color.LimeGreen;
        }
    }
}
