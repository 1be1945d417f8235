using Ixrivan.Engine.Components;
using Ixrivan.Engine.Data;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Hull;
using Ixrivan.Engine.Animations;
using Ixrivan.Engine;
using Ixrivan.Engine.Utilities;
using Ixrivan.Engine.Services.GfxDevice;

namespace ParkingMania.Class
{
    /// <summary>
    /// No instance can be created; it holds nothing.
    /// </summary>
    public class BoundsClass
    {
        private BoundsClass()
        {
        }
    }
}
