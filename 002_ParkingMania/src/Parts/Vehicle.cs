using System;
using FarseerPhysics.Dynamics;
using Ixrivan.Engine.Components;
using Microsoft.Xna.Framework;
using ParkingMania.Services.Data;

namespace ParkingMania.Parts
{
    /// <summary>
    /// A car the player drives: the throttle speeds it up along the way it faces or brakes it,
    /// the wheel turns it round its rear axle as a car turns. Its speed is what the world leaves
    /// of it, so a car that hits something stops.
    /// </summary>
    public class Vehicle : GamePart
    {
        /// <summary>
        /// The wheels turn this far each way at full lock.
        /// </summary>
        public static readonly float MaxWheelAngle = MathHelper.ToRadians(35);

        /// <summary>
        /// Seconds from standstill to full speed, from full speed to standstill when braking,
        /// and when rolling with no throttle.
        /// </summary>
        private const float ACCELERATION_TIME = 1.5f;
        private const float BRAKING_TIME = 0.5f;
        private const float ROLLING_TIME = 2f;

        /// <summary>
        /// Below this speed a car counts as standing.
        /// </summary>
        public const float STOP_SPEED = 4f;

        private readonly Vector2 _startPosition;
        private readonly float _startRotation;

        public Vehicle(Bunch bunch, Body body, CarData data)
            : base(bunch)
        {
            Body = body;
            Body.UserData = this;
            Data = data;
            _startPosition = body.Position;
            _startRotation = body.Rotation;
            IsEngineOn = true;
            MovementState = MovementState.Stop;
        }

        public Body Body { get; private set; }

        public CarData Data { get; private set; }

        /// <summary>
        /// Along the way the car faces; negative while it reverses.
        /// </summary>
        public float Speed { get { return Vector2.Dot(Body.LinearVelocity, Forward); } }

        public float MaxSpeed { get { return Data.Speed; } }

        public Vector2 Forward { get { return Body.GetWorldVector(Physics.LocalForward); } }

        public MovementState MovementState { get; private set; }

        public bool IsEngineOn { get; set; }

        public bool IsParked { get; set; }

        /// <summary>
        /// Between the axles.
        /// </summary>
        public float WheelBase { get { return Math.Max(Data.FrontOffset + Data.BackOffset, 1); } }

        /// <summary>
        /// The corners of the car's box in the world.
        /// </summary>
        public Vector2[] Corners
        {
            get
            {
                var half = new Vector2(Data.ImageRectangleWidth, Data.ImageRectangleHeight) / 2;
                return new[]
                {
                    Body.GetWorldPoint(new Vector2(-half.X, -half.Y)), Body.GetWorldPoint(new Vector2(half.X, -half.Y)),
                    Body.GetWorldPoint(new Vector2(half.X, half.Y)), Body.GetWorldPoint(new Vector2(-half.X, half.Y))
                };
            }
        }

        /// <summary>
        /// throttle from -1 (full reverse) to 1 (full forward), wheel from -1 (full left) to 1
        /// (full right), over dt seconds.
        /// </summary>
        public void Drive(float throttle, float wheel, float dt)
        {
            float speed = Speed;
            if (!IsEngineOn)
                throttle = 0;
            bool isBraking = throttle != 0 && speed * throttle < 0 && Math.Abs(speed) > STOP_SPEED;
            if (isBraking)
                speed = _Approach(speed, 0, MaxSpeed / BRAKING_TIME * Math.Abs(throttle) * dt);
            else if (throttle != 0)
                speed = _Approach(speed, throttle * (throttle > 0 ? MaxSpeed : MaxSpeed / 2), MaxSpeed / ACCELERATION_TIME * dt);
            else
                speed = _Approach(speed, 0, MaxSpeed / ROLLING_TIME * dt);

            Body.LinearVelocity = Forward * speed;
            Body.AngularVelocity = speed * (float)Math.Tan(MathHelper.Clamp(wheel, -1, 1) * MaxWheelAngle) / WheelBase;
            MovementState = !IsEngineOn ? MovementState.EngineOff
                : isBraking ? MovementState.Brake
                : Math.Abs(speed) <= STOP_SPEED ? MovementState.Stop
                : speed > 0 ? MovementState.Forward : MovementState.Reverse;
        }

        public void Stop()
        {
            Body.LinearVelocity = Vector2.Zero;
            Body.AngularVelocity = 0;
            MovementState = MovementState.Stop;
        }

        /// <summary>
        /// Puts the car back where the level started it, at rest.
        /// </summary>
        public void Restore()
        {
            Stop();
            Body.Position = _startPosition;
            Body.Rotation = _startRotation;
        }

        private static float _Approach(float value, float target, float step)
        {
            return value < target ? Math.Min(value + step, target) : Math.Max(value - step, target);
        }
    }
}
