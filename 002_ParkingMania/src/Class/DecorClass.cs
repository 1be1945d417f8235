using Ixrivan.Engine.Components;
using Ixrivan.Engine.Data;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Services.GfxDevice;

namespace ParkingMania.Class
{
    /// <summary>
    /// Private constructor and no members; nothing can create it.
    /// </summary>
    public class DecorClass
    {
        private DecorClass()
        {
        }
    }
}
