using System;
using Ixrivan.Engine.Utils;
using ParkingMania.FB.StickerFrames;
using ParkingMania.Gui;
using ParkingMania.Animation;
using Ixrivan.Engine.Fonts;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Gui.Style;
using Ixrivan.Engine.Services.Log;
using ParkingMania.Controls;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using ParkingMania.Services.Sounds;
using ParkingMania.Services.AdsNetwork.Yandex;
using ParkingMania.FB.Stickers;
using ParkingMania.Services.Tutorial;
using ParkingMania.Services.Settings.GameSettings;
using ParkingMania.Services.Settings;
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
