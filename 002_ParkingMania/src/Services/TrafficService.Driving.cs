using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Collision;
using Ixrivan.Engine.Components;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using ParkingMania.Parts;
using ParkingMania.Services.Data;
using ParkingMania.States;

namespace ParkingMania.Services
{
    /// <summary>
    /// The traffic's paths as the level gives them, and the driving of the traffic cars: a car
    /// placed on a moving path drives along the path's polygon, corner after corner, at the
    /// path's speed (world units a second), and goes back to its path's pool at the last corner.
    /// </summary>
    internal partial class TrafficService
    {
        /// <summary>
        /// A curve is measured in this many straight pieces.
        /// </summary>
        private const int FINE_MULTIPLIER = 16;

        private class Drive
        {
            public Path Path;
            public int NextCorner;
        }

        private readonly Dictionary<Bunch, Drive> _drives = new Dictionary<Bunch, Drive>();

        /// <summary>
        /// A path of the level, with a pool of the cars of its type; traffic runs once a level
        /// has a path.
        /// </summary>
        public void AddPath(PathEntity pathEntity)
        {
            var vertices = pathEntity.Polygon.Vertices;
            var path = new Path
            {
                PathPolygonName = pathEntity.PathPolygonName,
                Speed = pathEntity.Speed,
                Cartype = pathEntity.Cartype,
                PathInit = pathEntity,
                Enabled = true,
                Angles = vertices.Select((v, i) => _PathAngle(i + 1 < vertices.Count ? vertices[i + 1] - v : v - vertices[i - 1])).ToList()
            };
            AddCarType(pathEntity.Cartype ?? "default");
            path.CreateCarsPool(_carTypes[pathEntity.Cartype ?? "default"]);
            AddPath(path);
            IsTrafficOn = true;
        }

        /// <summary>
        /// Sets the traffic cars going for the next step of the world.
        /// </summary>
        public void DriveCars()
        {
            foreach (var pair in _drives.ToList())
            {
                var bunch = pair.Key;
                var drive = pair.Value;
                var body = bunch.Component<Physics>().Body;
                var corners = drive.Path.PathInit.Polygon.Vertices;
                if (bunch.IsDisposed)
                {
                    _drives.Remove(bunch);
                    continue;
                }
                var toCorner = corners[drive.NextCorner] - body.Position;
                if (toCorner.Length() < 2f && ++drive.NextCorner >= corners.Count)
                {
                    _StopDriving(bunch, drive);
                    continue;
                }
                toCorner = corners[Math.Min(drive.NextCorner, corners.Count - 1)] - body.Position;
                if (toCorner == Vector2.Zero)
                    continue;
                var direction = Vector2.Normalize(toCorner);
                body.LinearVelocity = direction * drive.Path.Speed;
                body.Rotation = _Rotation(direction);
                bunch.Component<BunchSprite>().Place(body.Position, body.Rotation);
            }
        }

        /// <summary>
        /// The traffic cars outside this box round the player's car go.
        /// </summary>
        private AABB _ExistenceRect
        {
            get
            {
                var centre = LevelService.Instance.CarBunch.Position;
                var half = GameView.ViewSize * ExistenceRectMultiplier / 2;
                return new AABB(centre - half, centre + half);
            }
        }

        private void _StartDriving(Bunch carBunch, Path path, Vector2 point)
        {
            var corners = path.PathInit.Polygon.Vertices;
            var nextCorner = Enumerable.Range(1, corners.Count - 1).FirstOrDefault(i => Vector2.Dot(corners[i] - point, corners[i] - corners[i - 1]) > 0);
            var body = carBunch.Component<Physics>().Body;
            body.Position = point;
            body.Enabled = true;
            carBunch.Component<BunchSprite>().Node.IsVisible = true;
            _drives[carBunch] = new Drive { Path = path, NextCorner = Math.Max(nextCorner, 1) };
        }

        private void _StopDriving(Bunch carBunch, Drive drive)
        {
            _drives.Remove(carBunch);
            var body = carBunch.Component<Physics>().Body;
            body.LinearVelocity = Vector2.Zero;
            body.Enabled = false;
            carBunch.Component<BunchSprite>().Node.IsVisible = false;
            _trafficCars.Remove(carBunch);
            drive.Path.FreeCar(carBunch);
        }

        /// <summary>
        /// The angle of a path's corner as the paths give it: the way along it is at 270 less the
        /// angle, in degrees.
        /// </summary>
        private static float _PathAngle(Vector2 direction)
        {
            return 270 - MathHelper.ToDegrees((float)Math.Atan2(direction.Y, direction.X));
        }

        /// <summary>
        /// The rotation of a car facing the direction.
        /// </summary>
        private static float _Rotation(Vector2 direction)
        {
            return (float)Math.Atan2(direction.X, -direction.Y);
        }

        /// <summary>
        /// The angle from a to b in degrees, from 0 up to 360.
        /// </summary>
        private static float angleIn(Vector2 a, Vector2 b)
        {
            float angle = MathHelper.ToDegrees((float)(Math.Atan2(b.Y, b.X) - Math.Atan2(a.Y, a.X)));
            return (angle % 360 + 360) % 360;
        }

        /// <summary>
        /// The curve from p1 to p2 that leaves p1 along p1rot and comes to p2 along p2rot,
        /// measured in fineMultiplier straight pieces: its length, where it begins and ends, and
        /// the way it goes at distance along it.
        /// </summary>
        private static void arcBezier(Vector2 p1, Vector2 p2, Vector2 p1rot, Vector2 p2rot, float pathFraction, int fineMultiplier, float distance,
            out Vector2 direction, out float length, out Vector2 start, out Vector2 end)
        {
            var c1 = p1 + p1rot;
            var c2 = p2 - p2rot;
            Func<float, Vector2> at = t => (1 - t) * (1 - t) * (1 - t) * p1 + 3 * (1 - t) * (1 - t) * t * c1 + 3 * (1 - t) * t * t * c2 + t * t * t * p2;
            length = 0;
            direction = p2 - p1;
            bool isFound = false;
            var previous = p1;
            for (int i = 1; i <= fineMultiplier; i++)
            {
                var point = at((float)i / fineMultiplier);
                float piece = Vector2.Distance(previous, point);
                if (!isFound && length + piece >= distance && piece > 0)
                {
                    direction = point - previous;
                    isFound = true;
                }
                length += piece;
                previous = point;
            }
            start = p1;
            end = p2;
        }
    }

    internal static class TrafficMath
    {
        public static float ToRadians(this float degrees)
        {
            return MathHelper.ToRadians(degrees);
        }

        /// <summary>
        /// The vector turned by the angle, in radians.
        /// </summary>
        public static Vector2 Rotate(this Vector2 vector, float angle)
        {
            return Vector2.Transform(vector, Matrix.CreateRotationZ(angle));
        }
    }
}
