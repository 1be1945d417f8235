using System;
using ParkingMania.Gui;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Services.Localization;
namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// Plays the animation of a sticker entering the box and raises AnimationFinished when it
    /// completes.
    /// </summary>
    public class StickerBoxImage : Window
    {
        private Image _sticker;
        private Image _bottom;
        private Button _num;

        public StickerBoxImage() { }

        /// <summary>
        /// Starts as an empty delegate, so raising it needs no null check.
        /// </summary>
        public event Action AnimationFinished = delegate { };

        public void Animate(Image sticker)
        {
        }
    }
}
