using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;
using ParkingMania.Services;

namespace ParkingMania.Menu.MenuWindows
{
    public class SelectCarImage : SlicedImage, IDisposable
    {
        /// <summary>
        /// Starts with an empty delegate so raising it never needs a null check.
        /// </summary>
        public event Action EnterButtonClicked = delegate { };

        /// <summary>
        /// Public so the owner can refresh the shown car after the current car changes.
        /// </summary>
        public void _OnCurrentCarChanged()
        {
        }

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
        }
        //========================================================================

        #endregion

        //========================================================================
        private Image _carImage;
        private Image _shadow;
        private Label _carName;
    }
}
