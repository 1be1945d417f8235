using Ixrivan.Engine.Data;
using Ixrivan.Engine.Components;
using Ixrivan.Engine.Services.GfxDevice;
using Microsoft.Xna.Framework;

namespace ParkingMania.Class
{
    /// <summary>
    /// Private constructor with no members, so it cannot be created.
    /// </summary>
    public class BackdropClass
    {
        private BackdropClass()
        {
        }
    }
}
