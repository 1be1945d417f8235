/*
 * Runs a level's street traffic. Each update it moves an AI sensor to the player's car, spawns
 * cars from the routes while traffic is on, disposes cars queued for removal, and drops cars that
 * have left the existence area. Routes are added from outside, and each holds a pool of prepared
 * cars. PlaceCarToPath takes one, walks the route's edges and corner curves to where the route's
 * elapsed time has carried it, and places it there, parked or driving. Removal is deferred:
 * RemoveCar only queues a car, and Update disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

using Ixrivan.Engine.Attributes;
using Ixrivan.Engine.Components;

using ParkingMania.Model;
using ParkingMania.States;
using ParkingMania.Services.Data;
using ParkingMania.Parts;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Services
{
    internal partial class TrafficService : IDisposable
    {
        /// <summary>
        /// Static, so one switch for every TrafficService instance.
        /// </summary>
        public static bool IsTrafficOn = false;
		
		public static bool UseSensorsInsteadOfRaycasts;
	
        public LevelModel LevelModel { private set; get; }

        public TrafficService(LevelModel levelModel)
        {
            LevelModel = levelModel;
            
            _pathes = new List<Path>();
            _trafficCars = new List<Bunch>();
            _trafficCarsToRemove = new List<Bunch>();
            _carTypes = new Dictionary<string, ICollection<CarData>>();

            _carEntity = new LevelEntity();
            _carEntity.Layer = LevelLayer.Main;
            // One shared entity reused to describe each parked car; GenerateEntity overwrites its
            // parts per car.
            _carEntity.AddParts(Placement.ParsePlacement("0,0,0"));
            _carEntity.Init();

            // The first call also loads the "default" type, made of types A to D.
            AddCarType("placeholder");

            _CreateAiSensor();
            // -1 means no outer-car index is chosen yet.
            _deleteOuterCarsIndex = -1;
        }
        
        public void Dispose()
        {
            // The sensor body leaves the physics world before the routes' and cars' bunches are
            // disposed.
            if(_aiSensorBody != null)
                LevelService.Instance.Space.World.RemoveBodies(_aiSensorBody);
            foreach (var path in _pathes)
                path.Dispose();

            // Cars still queued for removal are also in _trafficCars, so they are disposed here.
            _trafficCars.DisposeAndClear();
        }

        public void Update(GameTime gameTime)
        {
            if (LevelModel.LevelData.HasAi) {
                // The sensor follows the player's car only on levels with AI.
                UpdateAi(gameTime);
            }
            if (TrafficService.IsTrafficOn)
                PlaceCars(gameTime);

            // Queued removals run after spawning, in the same update.
            RemovePendingCars();
            
            // A car this call queues is disposed on the next update.
            DeleteOuterCars();
        }

        private void _CreateAiSensor()
        {
            // A circle of radius 5 and density 1, with a separate sensor circle of radius
            // SensorRadius attached.
            _aiSensorBody = FarseerPhysics.Factories.BodyFactory.CreateCircle(LevelModel.Space.World, 5f, 1);
            FarseerPhysics.Factories.FixtureFactory.AttachCircle(SensorRadius, 1, _aiSensorBody).IsSensor = true;
        }

        private void UpdateAi(GameTime gameTime)
        {
            _aiSensorBody.Position = LevelService.Instance.CarBunch.Component<Ixrivan.Engine.Components.Position>().Vect2; 
        }

        private void PlaceCars(GameTime gameTime)
        {
            foreach (var path in _pathes)
            {
                if (!path.Enabled) continue;

                // Elapsed time is cut to whole milliseconds, so 16.7 ms adds 16.
                path.CurrentTime = path.CurrentTime + (int)gameTime.ElapsedGameTime.TotalMilliseconds;

                if (path.CanCreateCar)
                    PlaceCarToPath(_pathes.IndexOf(path));
            }
        }

        private void PlaceCarToPath(int pathIndex)
        {
            var path = _pathes[pathIndex];

            // At the limit no car is taken, and the route's time keeps growing until a slot frees.
            if (_trafficCars.Count >= MaximumCars) return;

            var car = path.CreateCar();
            var carCarData = (CarData)car.Tag;

            Vector2 p1 = Vector2.Zero, p2 = Vector2.Zero;
            // Route speed times elapsed seconds: speed 50 after 2000 ms gives 100 along the route.
            var distance = path.Speed * path.CurrentTime / 1000;

            // A route's first car starts at a random segment index; every other car starts at 0.
            var i = car.RandomizeTime ? 
                Random.Range(0, path.Angles.Count - 1) :
                0;
            var len = 0f;
            // Even i is the straight edge from vertex i/2 to vertex i/2+1, and odd i is the curve
            // at vertex i/2+1. Each segment's length is taken off distance until the car falls
            // inside one.
            for (; i < path.Angles.Count - 1; ++i)
            {
                Vector2 p1rot = Vector2.Zero, p2rot = Vector2.Zero;

                // Check if current point is representing from the vertex (angle directioning in counter clock wise)
                if (i % 2 == 0)
                {
                    var angle1 = path.Angles[i / 2];
                    p1 = path.PathInit.Polygon.Vertices[i / 2];
                    p2 = path.PathInit.Polygon.Vertices[i / 2 + 1];
                    // A unit vector at 270 minus the angle in degrees; both ends of a segment use
                    // the same angle.
                    p1rot = new Vector2(
                        (float)Math.Cos((270-angle1).ToRadians()),
                        (float)Math.Sin((270-angle1).ToRadians())
                    );
                    p2rot = new Vector2(
                        (float)Math.Cos((270-angle1).ToRadians()),
                        (float)Math.Sin((270-angle1).ToRadians())
                    );
                }
                else
                {
                    var angle2 = path.Angles[i / 2 + 1];
                    p1 = p2;
                    p2 = path.PathInit.Polygon.Vertices[(i / 2 + 1) % path.PathInit.Polygon.Vertices.Count];
                    p1rot = new Vector2(
                        (float)Math.Cos((270-angle2).ToRadians()),
                        (float)Math.Sin((270-angle2).ToRadians())
                    );
                    p2rot = new Vector2(
                        (float)Math.Cos((270-angle2).ToRadians()),
                        (float)Math.Sin((270-angle2).ToRadians())
                    );
                }

                // Scaled to the route's curve lengths, 40 by default.
                p1rot *= path.StartVectorLength;
                p2rot *= path.EndVectorLength;
                var direction = p2 - p1;
                // Only straight edges take their length here; arcBezier gives the curve lengths.
                if (i % 2 == 0)
                    len = direction.Length();
                
                if (i % 2 != 0)
                {
                    // The curve's direction, length and end points come back through the out
                    // parameters.
                    arcBezier(p1, p2, p1rot, p2rot, (i / 2f)/(path.Angles.Count-1), FINE_MULTIPLIER, distance, out direction, out len, out p1, out p2);
                    var dir = p2 - p1;
                    // When angleIn between the direction and the new chord is off 270 by more than
                    // 20 and is at least 90, the curve is rebuilt with the end vectors swapped;
                    // 180 qualifies, 260 does not.
                    if(Math.Abs(angleIn(direction, dir) - 270) > 20) {
                        if(angleIn(direction, dir) >= 90)
                            arcBezier(p1, p2, p2rot, p1rot, (i / 2f)/(path.Angles.Count-1), FINE_MULTIPLIER, distance, out direction, out len, out p1, out p2);
                    }
                }

                direction.Normalize();

                // The length is used as a magnitude, so a negative one is flipped.
                if(len < 0)
                    len *= -1;

                // The car sits at distance/len along the segment; NaN from a zero-length segment
                // aborts placement before the car is added.
                if (distance <= len)
                {
                    // A linear step along p1 to p2: distance 30 on a segment of length 60 puts the
                    // car halfway.
                    var result = new Vector2(p1.X + distance / len * (p2-p1).X, p1.Y + distance / len * (p2-p1).Y);
                    if(Single.IsNaN(direction.X) || Single.IsNaN(direction.Y)) {
                        Console.WriteLine("Couldn't create direction vector in bezier(..) method.");
                        return;
                    }
                    if(Single.IsNaN(result.X) || Single.IsNaN(result.Y)) {
                        Console.WriteLine("Couldn't count result point in bezier(..) method.");
                        return;
                    }
                    // The point is recomputed with the same formula as result; the heading goes in
                    // as direction, with angle 0.
                    GenerateEntity(_carEntity, carCarData, new Vector2(p1.X + distance / len * (p2-p1).X, p1.Y + distance / len * (p2-p1).Y), direction, 0);
                    PlaceCarToPoint(ref car, _carEntity, path, new Vector2(p1.X + distance / len * (p2-p1).X, p1.Y + distance / len * (p2-p1).Y));
                    break;
                }
                else
                    distance -= len;
            }

            // Reached also when distance exceeds the whole path, which still adds the car with no
            // placement.
            path.CurrentTime = 0;

            _trafficCars.Add(car);
        }

        private static void GenerateEntity(LevelEntity carEntity, CarData carData, Vector2 point, Vector2 direction, float angle)
        {
            carEntity.ObjectName = carData.Name;
            // The position shifts by the board offset and back by the capsule's own offset, both
            // rotated by angle.
            carEntity.FindPart<Placement>().Position = point + TrafficMath.Rotate(carData.BoardOffset, angle) - TrafficMath.Rotate(carData.CapsuleEntity.FindPart<Placement>().Position, angle);
            carEntity.FindPart<Placement>().Direction = direction;
            carEntity.FindPart<Placement>().Rotation = angle;
            carEntity.FindPart<Placement>().Size = carData.BoardSize;
            carEntity.FindPart<Name>().Target = carData.Name;
            var capsulePlacement = carData.CapsuleEntity.FindPart<Placement>();
            // Mirroring and angle are copied from the car data's capsule entity.
            carEntity.FindPart<Placement>().Mirroring = capsulePlacement.Mirroring;
            carEntity.FindPart<Placement>().Angle = capsulePlacement.Angle;
        }

        private void DeleteOuterCars()
        {
            var outerCars = new List<Bunch>();
            foreach (var bunch in _trafficCars)
            {
                // A car counts as outer when its rect does not overlap the existence rect at all.
                if(!FarseerPhysics.Collision.AABB.TestOverlap(_ExistenceRect, bunch.Rect))
                {
                    outerCars.Add(bunch);
                }
            }
            
            if(_deleteOuterCarsIndex == -1)
            {
                if(_pathes.Count > 0)
                {
                    // Picks an index below the number of moving routes, to be used on the next
                    // call against that call's list of outer cars; at most one car goes every
                    // other update.
                    _deleteOuterCarsIndex = this._pathes.FindAll(x => x.Speed != 0).Count;
                    // With no moving route it stays -1, so no outer car is ever removed.
                    _deleteOuterCarsIndex = _deleteOuterCarsIndex > 0 ? Random.Range(0, _deleteOuterCarsIndex) : -1;
                }
            }
            else
            {
                // Nothing is removed when there are fewer outer cars than the index.
                if (_deleteOuterCarsIndex < outerCars.Count)
                    RemoveCar(outerCars[_deleteOuterCarsIndex]);
                _deleteOuterCarsIndex = -1;
            }
        }

        private void PlaceCarToPoint(ref Bunch carBunch, LevelEntity carEntity, Path path, Vector2 point)
        {
            // Parked cars with speed 0 get a new bunch from the shared entity in place of the
            // path's car.
            if (path.Speed == 0.0f)
            {
                // The pooled bunch is disposed and not returned to its pool, so a route with speed
                // 0 places each of its pooled cars once.
                carBunch.Dispose();
                carBunch = carEntity.EvalBunch(LevelService.Instance.LevelModel.Space);
                // Tagged with text, not CarData as pooled cars are.
                carBunch.Tag = "streettraffic";
            }
            // Parked cars are static and moving cars dynamic.
            carBunch.Static = path.Speed == 0;
            carBunch.Dynamic = path.Speed != 0;
            if (path.Speed != 0)
                _StartDriving(carBunch, path, point);
        }

        public void AddPath(Path path)
        {
            _pathes.Add(path);
        }

        private void AddCarType(string cartype)
        {
            // The "default" entry collects every car of types A to D.
            if (!_carTypes.ContainsKey("default")) 
                _carTypes.Add("default", CommonCarTypes.SelectMany(GCSContentLoader.CarsData.GetCarsOfType).ToList());
            if (!_carTypes.ContainsKey(cartype))
                _carTypes.Add(cartype, GCSContentLoader.CarsData.GetCarsOfType(cartype));
        }

        public void RemoveCar(Bunch trafficCar)
        {
            // The car stays in _trafficCars until the next Update disposes it.
            _trafficCarsToRemove.Add(trafficCar);
        }

        private void RemovePendingCars()
        {
            foreach (var bunch in _trafficCarsToRemove)
            {
                bunch.Dispose();
                _trafficCars.Remove(bunch);
            }
            _trafficCarsToRemove.Clear();
        }

        public void SetCameraPosition(Vector2 position)
        {
            _aiSensorBody.Position = position;
        }
		
		/// <summary>
		/// Atan of 2.5/3, about 0.695 radians.
		/// </summary>
		public static readonly float SensorAngle = (float)Math.Atan(2.5f / 3f); 
        
        /// <summary>
        /// Atan of 1.5/3, about 0.464 radians.
        /// </summary>
        public static readonly float SensorAngleRightShift = (float)Math.Atan((2.5f - 1) / 3f);
        
        public const float SensorRadius = 7f;
        
        private FarseerPhysics.Dynamics.Body _aiSensorBody;
        
        private int _deleteOuterCarsIndex; // To avoid frequent simultaneous cars deleting
        
        private int _lastAiNum = 0;

        private const float VisibleRectMultiplier = 1.0f;
        private const float GenerationRectMultiplier = 2.0f;
        private const float ExistenceRectMultiplier = 2.5f;

        /// <summary>
        /// No car is spawned while this many are out.
        /// </summary>
        private const int MaximumCars = 8;

        private const int PathTimeMultiplier = 10;

        private const float StartSpeed = 5;
        
        private List<Path> _pathes;
        private List<Bunch> _trafficCars;
        private List<Bunch> _trafficCarsToRemove;
        private Dictionary<string, ICollection<CarData>> _carTypes;
        private LevelEntity _carEntity;

        private static List<string> CommonCarTypes = new List<string>() { "A", "B", "C", "D" };
		
		/// <summary>
		/// True only for car data that is predefined, allows category testing, is a player's car
		/// and is dynamic; the cast to StreetTrafficData throws for any other kind of traffic data.
		/// </summary>
		private static Func<CarData, bool> checkCategoryPredicate = (data) => ((StreetTrafficData)data.TrafficCarData).IsPredefinedCar && ((StreetTrafficData)data.TrafficCarData).IsCategoriesTestingAllowed && ((StreetTrafficData)data.TrafficCarData).IsPlayersCar && ((StreetTrafficData)data.TrafficCarData).IsDynamic;
    }
}
