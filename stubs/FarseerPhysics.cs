// Stand-in for the Farseer Physics Engine (2D rigid bodies), which no package registry serves:
// only the members the game calls, written from its callers. Bodies carry convex polygon and
// circle fixtures; World.Step moves the bodies by their velocities, finds the fixtures that
// overlap (separating axes), tells the bodies when a contact begins, then pushes dynamic bodies
// out of what they hit and takes away the speed they had into it. Sensors only report.
// Angular response, friction, joints and sleeping are not simulated.
using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace FarseerPhysics
{
    public static class Settings
    {
        /// <summary>
        /// World units to the pixels they are drawn at; the game's world is in pixels.
        /// </summary>
        public static Matrix UnitsToPixel = Matrix.Identity;
    }
}

namespace FarseerPhysics.Common
{
    /// <summary>
    /// The corners of a convex polygon, counter-clockwise, in the body's own frame.
    /// </summary>
    public class Vertices : List<Vector2>
    {
        public Vertices()
        {
        }

        public Vertices(IEnumerable<Vector2> vertices)
            : base(vertices)
        {
        }
    }
}

namespace FarseerPhysics.Collision
{
    /// <summary>
    /// An axis-aligned box.
    /// </summary>
    public struct AABB
    {
        public Vector2 LowerBound;
        public Vector2 UpperBound;

        public AABB(Vector2 lowerBound, Vector2 upperBound)
        {
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public static bool TestOverlap(AABB a, AABB b)
        {
            return a.LowerBound.X <= b.UpperBound.X && b.LowerBound.X <= a.UpperBound.X
                && a.LowerBound.Y <= b.UpperBound.Y && b.LowerBound.Y <= a.UpperBound.Y;
        }

        public static AABB Combine(AABB a, AABB b)
        {
            return new AABB(Vector2.Min(a.LowerBound, b.LowerBound), Vector2.Max(a.UpperBound, b.UpperBound));
        }
    }

    /// <summary>
    /// Where two fixtures touch: the points in world space and the normal from the first to the
    /// second.
    /// </summary>
    public struct Manifold
    {
        /// <summary>
        /// Points and Normal are in world space and Depth is stored directly here. Farseer's
        /// Manifold instead holds local points, and world points come from the contact's
        /// GetWorldManifold.
        /// </summary>
        public Vector2[] Points;
        public Vector2 Normal;
        public float Depth;
    }
}

namespace FarseerPhysics.Collision.Shapes
{
    public abstract class Shape
    {
        protected Shape(float density)
        {
            Density = density;
        }

        public float Density { get; private set; }

        public abstract float Area { get; }

        internal abstract AABB ComputeAABB(Body body);
    }

    public sealed class CircleShape : Shape
    {
        public CircleShape(float radius, float density)
            : base(density)
        {
            Radius = radius;
        }

        public float Radius { get; private set; }

        /// <summary>
        /// The centre in the body's frame.
        /// </summary>
        public Vector2 Position { get; set; }

        public override float Area { get { return MathHelper.Pi * Radius * Radius; } }

        internal override AABB ComputeAABB(Body body)
        {
            var centre = body.GetWorldPoint(Position);
            return new AABB(centre - new Vector2(Radius), centre + new Vector2(Radius));
        }
    }

    public sealed class PolygonShape : Shape
    {
        public PolygonShape(Vertices vertices, float density)
            : base(density)
        {
            Vertices = vertices;
        }

        public Vertices Vertices { get; private set; }

        public override float Area
        {
            get
            {
                float area = 0;
                for (int i = 0; i < Vertices.Count; i++)
                {
                    var a = Vertices[i];
                    var b = Vertices[(i + 1) % Vertices.Count];
                    area += a.X * b.Y - a.Y * b.X;
                }
                return Math.Abs(area) / 2;
            }
        }

        internal Vector2[] WorldVertices(Body body)
        {
            return Vertices.Select(body.GetWorldPoint).ToArray();
        }

        internal override AABB ComputeAABB(Body body)
        {
            var points = WorldVertices(body);
            return new AABB(points.Aggregate(Vector2.Min), points.Aggregate(Vector2.Max));
        }
    }
}

namespace FarseerPhysics.Dynamics
{
    public enum BodyType
    {
        Static,
        Kinematic,
        Dynamic
    }

    /// <summary>
    /// fixtureA belongs to the body that raises the event, fixtureB to the other one.
    /// </summary>
    public delegate void OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public class Fixture
    {
        internal Fixture(Body body, Shape shape)
        {
            Body = body;
            Shape = shape;
        }

        public Body Body { get; private set; }

        public Shape Shape { get; private set; }

        /// <summary>
        /// A sensor reports its contacts and pushes nothing.
        /// </summary>
        public bool IsSensor { get; set; }

        public object UserData { get; set; }

        public AABB GetAABB()
        {
            return Shape.ComputeAABB(Body);
        }
    }

    /// <summary>
    /// Two fixtures that touch.
    /// </summary>
    public class Contact
    {
        public Manifold Manifold { get; internal set; }
    }

    public class Body
    {
        private BodyType _bodyType;

        internal Body(World world)
        {
            World = world;
            FixtureList = new List<Fixture>();
            Enabled = true;
            world.BodyList.Add(this);
        }

        public World World { get; private set; }

        public List<Fixture> FixtureList { get; private set; }

        public BodyType BodyType
        {
            get { return _bodyType; }
            set
            {
                _bodyType = value;
                if (value == BodyType.Static)
                {
                    LinearVelocity = Vector2.Zero;
                    AngularVelocity = 0;
                }
            }
        }

        public bool IsStatic { get { return _bodyType == BodyType.Static; } }

        public Vector2 Position { get; set; }

        /// <summary>
        /// Radians, counter-clockwise in the world's axes.
        /// </summary>
        public float Rotation { get; set; }

        public Vector2 LinearVelocity { get; set; }

        public float AngularVelocity { get; set; }

        /// <summary>
        /// A disabled body neither moves nor touches anything.
        /// </summary>
        public bool Enabled { get; set; }

        public object UserData { get; set; }

        /// <summary>
        /// Sensor fixtures add no mass in this stub. Farseer, like Box2D, counts every fixture that
        /// has a density, sensors included.
        /// </summary>
        public float Mass { get { return FixtureList.Where(f => !f.IsSensor).Sum(f => f.Shape.Density * f.Shape.Area); } }

        public event OnCollisionEventHandler OnCollision = delegate { };

        public Vector2 GetWorldPoint(Vector2 localPoint)
        {
            return Position + GetWorldVector(localPoint);
        }

        public Vector2 GetWorldVector(Vector2 localVector)
        {
            return Vector2.Transform(localVector, Matrix.CreateRotationZ(Rotation));
        }

        public Vector2 GetLinearVelocityFromWorldPoint(Vector2 worldPoint)
        {
            var arm = worldPoint - Position;
            // The arm is measured from Position here. Farseer measures it from the body's centre
            // of mass, so results differ when that centre is off the origin.
            return LinearVelocity + AngularVelocity * new Vector2(-arm.Y, arm.X);
        }

        internal float InverseMass
        {
            get
            {
                if (_bodyType != BodyType.Dynamic)
                    return 0;
                var mass = Mass;
                return mass > 0 ? 1 / mass : 1;
            }
        }

        internal void RaiseCollision(Fixture own, Fixture other, Contact contact)
        {
            OnCollision(own, other, contact);
        }
    }

    public class World
    {
        private const float SLOP = 0.01f;
        private readonly Dictionary<Tuple<Fixture, Fixture>, Contact> _contacts = new Dictionary<Tuple<Fixture, Fixture>, Contact>();

        public World(Vector2 gravity)
        {
            Gravity = gravity;
            BodyList = new List<Body>();
        }

        public Vector2 Gravity { get; private set; }

        public List<Body> BodyList { get; private set; }

        public void RemoveBody(Body body)
        {
            BodyList.Remove(body);
            foreach (var pair in _contacts.Keys.Where(k => k.Item1.Body == body || k.Item2.Body == body).ToList())
                _contacts.Remove(pair);
        }

        public void RemoveBodies(params Body[] bodies)
        {
            foreach (var body in bodies)
                RemoveBody(body);
        }

        /// <summary>
        /// Moves the bodies by dt seconds, then solves and reports the contacts.
        /// </summary>
        public void Step(float dt)
        {
            foreach (var body in BodyList.Where(b => b.Enabled && !b.IsStatic))
            {
                if (body.BodyType == BodyType.Dynamic)
                    body.LinearVelocity += Gravity * dt;
                body.Position += body.LinearVelocity * dt;
                body.Rotation += body.AngularVelocity * dt;
            }

            var touching = new HashSet<Tuple<Fixture, Fixture>>();
            var bodies = BodyList.Where(b => b.Enabled).ToList();
            for (int i = 0; i < bodies.Count; i++)
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    var a = bodies[i];
                    var b = bodies[j];
                    if (a.BodyType != BodyType.Dynamic && b.BodyType != BodyType.Dynamic)
                        continue;
                    foreach (var fixtureA in a.FixtureList)
                        foreach (var fixtureB in b.FixtureList)
                            _Collide(fixtureA, fixtureB, touching);
                }

            foreach (var pair in _contacts.Keys.Where(k => !touching.Contains(k)).ToList())
                _contacts.Remove(pair);
        }

        private void _Collide(Fixture fixtureA, Fixture fixtureB, HashSet<Tuple<Fixture, Fixture>> touching)
        {
            if (!AABB.TestOverlap(fixtureA.GetAABB(), fixtureB.GetAABB()))
                return;
            Manifold manifold;
            if (!_Overlap(fixtureA, fixtureB, out manifold))
                return;

            var pair = Tuple.Create(fixtureA, fixtureB);
            touching.Add(pair);
            Contact contact;
            bool isNew = !_contacts.TryGetValue(pair, out contact);
            if (isNew)
            {
                contact = new Contact();
                _contacts.Add(pair, contact);
            }
            contact.Manifold = manifold;

            var bodyA = fixtureA.Body;
            var bodyB = fixtureB.Body;
            if (isNew)
            {
                bodyA.RaiseCollision(fixtureA, fixtureB, contact);
                bodyB.RaiseCollision(fixtureB, fixtureA, contact);
            }
            if (!fixtureA.IsSensor && !fixtureB.IsSensor)
                _Solve(bodyA, bodyB, manifold, Vector2.Dot(bodyA.LinearVelocity - bodyB.LinearVelocity, manifold.Normal));
        }

        private static void _Solve(Body bodyA, Body bodyB, Manifold manifold, float approach)
        {
            float inverseA = bodyA.InverseMass;
            float inverseB = bodyB.InverseMass;
            float inverseSum = inverseA + inverseB;
            if (inverseSum <= 0)
                return;
            var correction = manifold.Normal * Math.Max(manifold.Depth - SLOP, 0) / inverseSum;
            bodyA.Position -= correction * inverseA;
            bodyB.Position += correction * inverseB;
            if (approach > 0)
            {
                var impulse = manifold.Normal * approach / inverseSum;
                bodyA.LinearVelocity -= impulse * inverseA;
                bodyB.LinearVelocity += impulse * inverseB;
            }
        }

        /// <summary>
        /// Whether the two fixtures overlap; the normal points from a to b.
        /// </summary>
        private static bool _Overlap(Fixture a, Fixture b, out Manifold manifold)
        {
            var circleA = a.Shape as CircleShape;
            var circleB = b.Shape as CircleShape;
            if (circleA != null && circleB != null)
                return _CircleCircle(a.Body.GetWorldPoint(circleA.Position), circleA.Radius, b.Body.GetWorldPoint(circleB.Position), circleB.Radius, out manifold);
            if (circleA != null)
                return _PolygonCircle(((PolygonShape)b.Shape).WorldVertices(b.Body), a.Body.GetWorldPoint(circleA.Position), circleA.Radius, true, out manifold);
            if (circleB != null)
                return _PolygonCircle(((PolygonShape)a.Shape).WorldVertices(a.Body), b.Body.GetWorldPoint(circleB.Position), circleB.Radius, false, out manifold);
            return _PolygonPolygon(((PolygonShape)a.Shape).WorldVertices(a.Body), ((PolygonShape)b.Shape).WorldVertices(b.Body), out manifold);
        }

        private static bool _CircleCircle(Vector2 centreA, float radiusA, Vector2 centreB, float radiusB, out Manifold manifold)
        {
            manifold = new Manifold();
            var between = centreB - centreA;
            float distance = between.Length();
            if (distance >= radiusA + radiusB)
                return false;
            manifold.Normal = distance > 0 ? between / distance : Vector2.UnitX;
            manifold.Depth = radiusA + radiusB - distance;
            manifold.Points = new[] { centreA + manifold.Normal * radiusA };
            return true;
        }

        /// <summary>
        /// circleFirst tells that the circle is the first fixture, so the normal points to the
        /// polygon.
        /// </summary>
        private static bool _PolygonCircle(Vector2[] polygon, Vector2 centre, float radius, bool circleFirst, out Manifold manifold)
        {
            manifold = new Manifold();
            var closest = polygon[0];
            float closestDistance = float.MaxValue;
            for (int i = 0; i < polygon.Length; i++)
            {
                var point = _ClosestOnSegment(polygon[i], polygon[(i + 1) % polygon.Length], centre);
                float distance = Vector2.Distance(point, centre);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closest = point;
                }
            }
            bool inside = _Contains(polygon, centre);
            if (!inside && closestDistance >= radius)
                return false;
            var outward = closestDistance > 0 ? (centre - closest) / closestDistance : Vector2.UnitX;
            if (inside)
                outward = -outward;
            manifold.Depth = inside ? radius + closestDistance : radius - closestDistance;
            manifold.Normal = circleFirst ? -outward : outward;
            manifold.Points = new[] { closest };
            return true;
        }

        private static bool _PolygonPolygon(Vector2[] a, Vector2[] b, out Manifold manifold)
        {
            manifold = new Manifold();
            float depth = float.MaxValue;
            var normal = Vector2.Zero;
            foreach (var polygon in new[] { a, b })
                for (int i = 0; i < polygon.Length; i++)
                {
                    var edge = polygon[(i + 1) % polygon.Length] - polygon[i];
                    if (edge == Vector2.Zero)
                        continue;
                    var axis = Vector2.Normalize(new Vector2(edge.Y, -edge.X));
                    float minA, maxA, minB, maxB;
                    _Project(a, axis, out minA, out maxA);
                    _Project(b, axis, out minB, out maxB);
                    float overlap = Math.Min(maxA, maxB) - Math.Max(minA, minB);
                    if (overlap <= 0)
                        return false;
                    if (overlap < depth)
                    {
                        depth = overlap;
                        normal = axis;
                    }
                }
            if (Vector2.Dot(_Centre(b) - _Centre(a), normal) < 0)
                normal = -normal;
            var points = a.Where(p => _Contains(b, p)).Concat(b.Where(p => _Contains(a, p))).ToArray();
            manifold.Normal = normal;
            manifold.Depth = depth;
            manifold.Points = points.Length > 0 ? points : new[] { (_Centre(a) + _Centre(b)) / 2 };
            return true;
        }

        private static void _Project(Vector2[] polygon, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            foreach (var point in polygon)
            {
                float projection = Vector2.Dot(point, axis);
                min = Math.Min(min, projection);
                max = Math.Max(max, projection);
            }
        }

        private static Vector2 _Centre(Vector2[] polygon)
        {
            return polygon.Aggregate(Vector2.Zero, (sum, p) => sum + p) / polygon.Length;
        }

        private static Vector2 _ClosestOnSegment(Vector2 start, Vector2 end, Vector2 point)
        {
            var segment = end - start;
            float lengthSquared = segment.LengthSquared();
            if (lengthSquared == 0)
                return start;
            float t = MathHelper.Clamp(Vector2.Dot(point - start, segment) / lengthSquared, 0, 1);
            return start + segment * t;
        }

        /// <summary>
        /// Whether the point lies in the convex polygon, whichever way round its corners go.
        /// </summary>
        private static bool _Contains(Vector2[] polygon, Vector2 point)
        {
            int sign = 0;
            for (int i = 0; i < polygon.Length; i++)
            {
                var edge = polygon[(i + 1) % polygon.Length] - polygon[i];
                var toPoint = point - polygon[i];
                float cross = edge.X * toPoint.Y - edge.Y * toPoint.X;
                int side = Math.Sign(cross);
                if (side == 0)
                    continue;
                if (sign == 0)
                    sign = side;
                else if (side != sign)
                    return false;
            }
            return true;
        }
    }
}

namespace FarseerPhysics.Factories
{
    public static class BodyFactory
    {
        public static Body CreateBody(World world, Vector2 position = default(Vector2), object userData = null)
        {
            return new Body(world) { Position = position, UserData = userData };
        }

        public static Body CreateCircle(World world, float radius, float density, Vector2 position = default(Vector2))
        {
            var body = CreateBody(world, position);
            FixtureFactory.AttachCircle(radius, density, body);
            return body;
        }
    }

    public static class FixtureFactory
    {
        public static Fixture AttachCircle(float radius, float density, Body body)
        {
            return _Attach(new CircleShape(radius, density), body);
        }

        /// <summary>
        /// A rectangle centred at offset in the body's frame.
        /// </summary>
        public static Fixture AttachRectangle(float width, float height, float density, Vector2 offset, Body body)
        {
            var half = new Vector2(width, height) / 2;
            return AttachPolygon(new Vertices(new[]
            {
                offset + new Vector2(-half.X, -half.Y), offset + new Vector2(half.X, -half.Y),
                offset + new Vector2(half.X, half.Y), offset + new Vector2(-half.X, half.Y)
            }), density, body);
        }

        public static Fixture AttachPolygon(Vertices vertices, float density, Body body)
        {
            return _Attach(new PolygonShape(vertices, density), body);
        }

        private static Fixture _Attach(Shape shape, Body body)
        {
            var fixture = new Fixture(body, shape);
            body.FixtureList.Add(fixture);
            return fixture;
        }
    }
}
