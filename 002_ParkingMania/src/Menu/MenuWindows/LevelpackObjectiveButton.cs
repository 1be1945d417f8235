using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    public class LevelpackObjectiveButton : SlicedButton
    {
        /// <summary>
        /// Builds the button from the level pack and its objective text.
        /// </summary>
        private void Init(LevelPack lp, string description)
        {
        }
    }
}
