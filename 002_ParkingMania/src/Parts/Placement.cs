using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;

namespace ParkingMania.Parts
{
    /// <summary>
    /// Where an entity is placed: its position, the way it faces and its size.
    /// </summary>
    public class Placement
    {
        public Vector2 Position;

        /// <summary>
        /// The way it moves; Rotation the way it faces, in radians.
        /// </summary>
        public Vector2 Direction;

        public float Rotation;

        public Vector2 Size;

        public bool Mirroring;

        /// <summary>
        /// In degrees, as the level gives it.
        /// </summary>
        public float Angle;

        /// <summary>
        /// "x,y,angle[,size]": the angle in degrees, the size as its two numbers in any form.
        /// </summary>
        public static Placement ParsePlacement(string text)
        {
            var parts = text.Split(new[] { ',' }, 4);
            var placement = new Placement
            {
                Position = new Vector2(_Parse(parts[0]), _Parse(parts[1])),
                Angle = parts.Length > 2 ? _Parse(parts[2]) : 0
            };
            placement.Rotation = MathHelper.ToRadians(placement.Angle);
            if (parts.Length > 3)
            {
                var numbers = Regex.Matches(parts[3], @"-?\d+(\.\d+)?").Cast<Match>().Select(m => _Parse(m.Value)).ToArray();
                if (numbers.Length >= 2)
                    placement.Size = new Vector2(numbers[0], numbers[1]);
            }
            return placement;
        }

        private static float _Parse(string text)
        {
            return float.Parse(text.Trim(), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// What an entity is called: the car or object it is made of.
    /// </summary>
    public class Name
    {
        public string Target;
    }
}
