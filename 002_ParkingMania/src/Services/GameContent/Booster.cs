using System.Collections.Generic;
using Ixrivan.Engine;

namespace ParkingMania.Services.GameContent
{
    public class Booster
    {
        BoosterType _type;

        public Booster(BoosterType type) {
        }

        public List<Sticker> Stickers { private set; get; }
        public string BoosterImageName { get; }

        /// <summary>
        /// Generate and GiveAward are empty, and Stickers stays null until it is assigned.
        /// </summary>
        public void Generate() {
        }

        public void GiveAward() {
        }
   }
}
