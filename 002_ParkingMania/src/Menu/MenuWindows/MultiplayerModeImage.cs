using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Atlases;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Multiplayer;

namespace ParkingMania.Menu.MenuWindows
{
    internal class MultiplayerModeImage : SlicedImage
    {
        /// <summary>
        /// The multiplayer mode this tile launches; set only inside the class.
        /// </summary>
        public MultiplayerMode Mode { get; private set; }
        /// <summary>
        /// A public field rather than an event, so outside code can replace it; the empty delegate
        /// keeps calls null-safe.
        /// </summary>
        public Action<Window> Clicked = delegate { };
    }
}
