using Ixrivan.Engine.Components;
using Ixrivan.Engine.Data;
using Ixrivan.Engine.Logic.PhysicsEngine.FarseerPhysics;
using Ixrivan.Engine.Logic.Items;
using FarseerPhysics;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Animations;
using Ixrivan.Engine.Animations.Tweening;
using Ixrivan.Engine;
using Ixrivan.Engine.Utilities;

namespace ParkingMania.Class
{
	/// <summary>
	/// Private constructor and no members, so it cannot be created from outside or within.
	/// </summary>
	internal class TrafficLightClass
	{
		private TrafficLightClass()
		{
		}
	}
}
