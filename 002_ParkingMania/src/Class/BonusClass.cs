using Ixrivan.Engine;
using Ixrivan.Engine.Data;
using Ixrivan.Engine.Components;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Logic.GameObjects;
using Ixrivan.Engine.Animations.Tweening;
using Ixrivan.Engine.Animations;
using Ixrivan.Engine.Animations.Sprite;
using Ixrivan.Engine.Services.GfxDevice;
using Ixrivan.Engine.Utilities;
using ParkingMania.Assets.Scripts.Logic.GameObjects.Custom;
using Ixrivan.Engine.Logic;

namespace ParkingMania.Class
{
    /// <summary>
    /// Private constructor with no members, so no instance can be made; nothing in it is used.
    /// </summary>
    public class BonusClass
    {
        private BonusClass()
        {
        }
    }
}
