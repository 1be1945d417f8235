using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using Ixrivan.Engine;
using Ixrivan.Engine.Components;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Trigger;
using Microsoft.Xna.Framework;
using ParkingMania.Class;
using ParkingMania.Logic;
using ParkingMania.Model.LevelModels;
using ParkingMania.Parts;
using ParkingMania.Services;
using ParkingMania.Services.Controls;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.States.MapMenu;
using ParkingMania.Triggers;

namespace ParkingMania.Model
{
    /// <summary>
    /// The result of a finished level.
    /// </summary>
    public enum LevelResult
    {
        Success,
        Failure
    }

    /// <summary>
    /// A level being played: the cars to park, the cars parked in the way, the bounds, the
    /// bonuses and the traffic lights of its content, in a physics world. The level starts once
    /// Start is called (after the start counter); each Update drives the current car with the
    /// player's input, steps the world and judges what happened: collisions and red lights are
    /// offences, a collision faster than CrashForce of the car's top speed is a crash, a car
    /// standing inside its park place is parked, and the level is finished when every car is
    /// parked, or failed when its time runs out.
    /// </summary>
    public partial class LevelModel
    {
        /// <summary>
        /// The polygon types of a level's content.
        /// </summary>
        public const string POLYGON_BOUNDS = "Bounds";
        public const string POLYGON_PARK = "Park";
        public const string POLYGON_STOP_LINE = "StopLine";

        private static readonly Color PARK_PLACE_COLOR = Color.White * 0.35f;
        private static readonly Color STOP_LINE_COLOR = Color.White * 0.6f;

        private readonly List<Vehicle> _cars = new List<Vehicle>();
        private readonly Dictionary<Vehicle, Vector2[]> _parkPlaces = new Dictionary<Vehicle, Vector2[]>();
        private readonly HashSet<Body> _boundsBodies = new HashSet<Body>();
        private readonly HashSet<Body> _stationaryCarBodies = new HashSet<Body>();
        private readonly Dictionary<Body, Bunch> _bonusBodies = new Dictionary<Body, Bunch>();
        private readonly Dictionary<Body, TrafficLight> _stopLines = new Dictionary<Body, TrafficLight>();
        private readonly List<Trigger> _triggers = new List<Trigger>();
        private readonly FlagTriggerCondition _levelStarted = new FlagTriggerCondition(false);
        private bool[] _objectivesFinished;
        private float _elapsedSeconds;
        private float _parkedSeconds;

        /// <summary>
        /// A car stands this long in its place to be parked.
        /// </summary>
        private const float PARK_SECONDS = 0.5f;

        public LevelModel(int levelNum, LevelContent levelData, LevelLayers layers)
        {
            _logger = LoggerFactory.CreateLogger(typeof(LevelModel));
            LevelNum = levelNum;
            LevelData = levelData;
            Type = levelData.Handling;
            Space = new Space(layers);
            _bunchLists = new List<List<Bunch>>();
            TrafficLights = new List<Bunch>();
            Bonuses = new List<Bunch>();
            Coins = new Dictionary<string, Bunch>();
            ObjectivesTracker = new ObjectivesTracker(this);

            BackdropClass.Create(Space, levelData);
            foreach (var polygon in levelData.Polygons.Where(p => p.Type == POLYGON_BOUNDS))
                _boundsBodies.Add(BoundsClass.Create(Space, polygon, false));
            foreach (var entity in levelData.Entities)
                _CreateEntity(entity);
            foreach (var light in levelData.Lights)
                _CreateTrafficLight(light);
            _bunchLists.Add(Bonuses);
            _bunchLists.Add(TrafficLights);

            CoinsTotalCount = Coins.Values.Count(b => b.ObjectPrefab == ObjectPrefab.Coin);
            _coinsLeftCount = CoinsTotalCount;
            ObjectivesTotalCount = levelData.Objectives.Count;
            _objectivesFinished = new bool[ObjectivesTotalCount];
            _CreateTriggers();
            _SetCurrentCar(_cars.FirstOrDefault());
            _state = LevelState.None;
            LevelService.Start(this);
            if (levelData.Paths.Count > 0)
            {
                TrafficService = new TrafficService(this);
                foreach (var path in levelData.Paths)
                {
                    path.Polygon = levelData.Polygons.First(p => p.Name == path.PathPolygonName);
                    TrafficService.AddPath(path);
                }
            }
        }

        public int LevelNum { get; private set; }

        /// <summary>
        /// The contacts of the level being played.
        /// </summary>
        public static ContactListener ContactListener { get; private set; } = new ContactListener();

        /// <summary>
        /// The level's content.
        /// </summary>
        public LevelContent LevelData { get; private set; }

        public Space Space { get; private set; }

        public ObjectivesTracker ObjectivesTracker { get; private set; }

        /// <summary>
        /// The bonuses, by the names of their entities.
        /// </summary>
        public Dictionary<string, Bunch> Coins { get; private set; }

        public Vehicle CurrentCar { get; private set; }

        /// <summary>
        /// The cars to park, in the order they are driven.
        /// </summary>
        public IList<Vehicle> Cars { get { return _cars; } }

        public LevelModelHandling Type { get; set; }

        public CoordEnvironmentType CoordEnvironment { get { return LevelData.CoordEnvironment; } }

        /// <summary>
        /// The weather over the level, its particle systems set up by WeatherForecast.
        /// </summary>
        public ParkingMania.Services.Particles.Weather Weather { get; set; }

        public LevelState State { get { return _state; } }

        public LevelResult Result { get; private set; }

        /// <summary>
        /// Whether the level finished before its time ran out.
        /// </summary>
        public bool IsCompletedInTime { get; private set; }

        /// <summary>
        /// The seconds left; the level's time is not limited when it has none.
        /// </summary>
        public float TimeLeft { get { return LevelData.Time > 0 ? Math.Max(LevelData.Time - _elapsedSeconds, 0) : float.PositiveInfinity; } }

        public int CoinsLeftCount { get { return _coinsLeftCount; } }

        /// <summary>
        /// The money of the coins collected.
        /// </summary>
        public int CoinsMoney { get; private set; }

        /// <summary>
        /// The money of the level's objectives done.
        /// </summary>
        public int ObjectivesMoney
        {
            get { return LevelData.Objectives.Where((o, i) => _objectivesFinished[i]).Sum(o => o.Money); }
        }

        /// <summary>
        /// The player's input that drives the current car.
        /// </summary>
        public CarInputController CarInputController
        {
            get { return _carInputController; }
            set { _carInputController = value; }
        }

        /// <summary>
        /// Starts the level: the time runs and the player drives.
        /// </summary>
        public void Start()
        {
            _levelStarted.IsTrue = true;
        }

        public void Pause()
        {
            if (IsPaused || CurrentCar == null)
                return;
            IsPaused = true;
            _carSavedEngineState = CurrentCar.IsEngineOn;
            _carSavedRotation = CurrentCar.Body.Rotation;
            _isSaved = true;
            CurrentCar.IsEngineOn = false;
            CurrentCar.Stop();
        }

        public void Resume()
        {
            if (!IsPaused)
                return;
            IsPaused = false;
            if (_isSaved)
            {
                CurrentCar.IsEngineOn = _carSavedEngineState;
                CurrentCar.Body.Rotation = _carSavedRotation;
                _isSaved = false;
            }
        }

        /// <summary>
        /// After a crash the car goes back to where it started, and the level goes on.
        /// </summary>
        public void ContinueAfterCrash()
        {
            if (_state != LevelState.Crash)
                return;
            CurrentCar.Restore();
            _SetState(LevelState.Active);
        }

        /// <summary>
        /// Ends the level with the result.
        /// </summary>
        public void Finish(LevelResult result)
        {
            if (_state == LevelState.Finished)
                return;
            Result = result;
            IsCompletedInTime = result == LevelResult.Success && TimeLeft > 0;
            if (CurrentCar != null)
                CurrentCar.Stop();
            _SetState(LevelState.Finished);
        }

        public void Update(GameTime gameTime)
        {
            _modelTime = gameTime;
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (_carInputController != null)
                _carInputController.Update(gameTime.ElapsedGameTime);
            ContactListener.Clear();
            if (_state == LevelState.Active && !IsPaused)
            {
                _modelTicksCount++;
                _elapsedSeconds += dt;
                foreach (var light in TrafficLights)
                    light.Component<TrafficLight>().Update(dt);
                if (CurrentCar != null && _carInputController != null)
                    CurrentCar.Drive(_carInputController.Throttle, _carInputController.WheelAngle, dt);
                if (TrafficService != null)
                    TrafficService.DriveCars();
                var carFrom = CurrentCar != null ? CurrentCar.Body.Position : Vector2.Zero;
                int steps = IsDoubleTimestep ? 2 : 1;
                for (int i = 0; i < steps && _state == LevelState.Active; i++)
                    Space.World.Step(dt / steps);
                if (CurrentCar != null)
                    PMApplication.GameStats.TotalDistanceDriven += Vector2.Distance(carFrom, CurrentCar.Body.Position);
                if (TrafficService != null)
                    TrafficService.Update(gameTime);
                _CheckParked(dt);
                if (_state == LevelState.Active && TimeLeft <= 0)
                    Finish(LevelResult.Failure);
            }
            foreach (var car in _cars)
                car.Bunch.Component<BunchSprite>().Place(car.Body.Position, car.Body.Rotation);
            Updated(gameTime);
        }

        /// <summary>
        /// Whether the objective of that index is done.
        /// </summary>
        public bool IsObjectiveFinished(int index)
        {
            return _objectivesFinished[index];
        }

        public void CompleteObjective(int index)
        {
            if (index < 0 || index >= ObjectivesTotalCount || _objectivesFinished[index])
                return;
            _objectivesFinished[index] = true;
            ObjectivesFinishedCount++;
            ObjectiveComplete(index);
        }

        public void Dispose()
        {
            foreach (var trigger in _triggers)
                GE.TriggerService.Remove(trigger);
            foreach (var car in _cars)
                car.Body.OnCollision -= _OnCarCollision;
            ObjectivesTracker.Dispose();
            if (TrafficService != null)
                TrafficService.Dispose();
            Space.Dispose();
            LevelService.Stop(this);
            Variables.Clear();
        }

        private void _SetState(LevelState state)
        {
            var old = _state;
            _state = state;
            StateChanged(old, state);
        }

        private void _OnLevelStarted()
        {
            PMApplication.GameStats.LevelsPlayed++;
            _SetState(LevelState.Active);
            if (ObjectivesTotalCount > 0)
                NewObjective(0);
        }

        #region Level content

        private void _CreateEntity(LevelEntity entity)
        {
            switch (entity.Type)
            {
                case LevelEntityType.Car:
                case LevelEntityType.Trailer:
                    _CreateCar(entity);
                    break;
                case LevelEntityType.Bonus:
                    _CreateBonus(entity);
                    break;
                case LevelEntityType.Decor:
                    _CreateDecor(entity);
                    break;
                default:
                    _logger.LogWarning("unknown entity " + entity.Name);
                    break;
            }
        }

        /// <summary>
        /// A car to drive, of the player's current car when the entity names none, or a car
        /// parked in the way.
        /// </summary>
        private void _CreateCar(LevelEntity entity)
        {
            var data = string.IsNullOrEmpty(entity.ObjectName) ? GCS.CarService.CurrentCar.Data : GCSContentLoader.CarsData[entity.ObjectName];
            var bunch = Space.CreateBunch(data.Name, entity.ModelData.WorldLocation);
            float rotation = MathHelper.ToRadians(entity.Angle);
            var size = new Vector2(data.ImageRectangleWidth, data.ImageRectangleHeight);
            var body = Space.AddBody(bunch, entity.IsPark ? BodyType.Static : BodyType.Dynamic, rotation);
            FixtureFactory.AttachRectangle(size.X, size.Y, 1, Vector2.Zero, body);
            var sprite = Space.AddSprite(bunch, Space.LoadImage(data.Image, new Rectangle(data.ImageRectangleX, data.ImageRectangleY, data.ImageRectangleWidth, data.ImageRectangleHeight)), size, entity.Layer, rotation);
            sprite.Color = CarTint(data.CarColor);
            if (entity.IsPark)
            {
                _stationaryCarBodies.Add(body);
                return;
            }
            var vehicle = new Vehicle(bunch, body, data);
            bunch.AddPart(vehicle);
            body.OnCollision += _OnCarCollision;
            _cars.Add(vehicle);
            var place = LevelData.Polygons.FirstOrDefault(p => p.Type == POLYGON_PARK && p.Name == entity.Name);
            if (place != null)
            {
                _parkPlaces[vehicle] = place.Vertices.ToArray();
                BoundsClass.CreateSprite(Space, place, PARK_PLACE_COLOR);
            }
        }

        private void _CreateBonus(LevelEntity entity)
        {
            var bunch = BonusClass.Create(Space, entity);
            Bonuses.Add(bunch);
            Coins[entity.Name ?? ("bonus" + Bonuses.Count)] = bunch;
            _bonusBodies[bunch.Component<Physics>().Body] = bunch;
        }

        /// <summary>
        /// A thing standing in the level: hitting it is hitting the bounds.
        /// </summary>
        private void _CreateDecor(LevelEntity entity)
        {
            _boundsBodies.Add(DecorClass.Create(Space, entity));
        }

        /// <summary>
        /// A traffic light and its stop line, the polygon of the light's name.
        /// </summary>
        private void _CreateTrafficLight(LevelEntity entity)
        {
            var light = TrafficLightClass.Create(Space, entity);
            TrafficLights.Add(light.Bunch);
            var line = LevelData.Polygons.FirstOrDefault(p => p.Type == POLYGON_STOP_LINE && p.Name == entity.Name);
            if (line != null)
            {
                _stopLines[BoundsClass.Create(Space, line, true)] = light;
                BoundsClass.CreateSprite(Space, line, STOP_LINE_COLOR);
            }
        }

        public static Color CarTint(CarColor color)
        {
            switch (color)
            {
                case CarColor.Black: return new Color(40, 40, 40);
                case CarColor.Blue: return Color.RoyalBlue;
                case CarColor.Brown: return Color.SaddleBrown;
                case CarColor.Green: return Color.ForestGreen;
                case CarColor.Orange: return Color.Orange;
                case CarColor.Purple: return Color.Purple;
                case CarColor.Red: return Color.Firebrick;
                case CarColor.Yellow: return Color.Gold;
                default: return Color.White;
            }
        }

        #endregion

        #region Judging

        private void _SetCurrentCar(Vehicle car)
        {
            CurrentCar = car;
            _currentPlayerCarBunch = car == null ? null : car.Bunch;
            if (car != null)
                CurrentPlayerCarChanged(car);
        }

        private void _OnCarCollision(Fixture own, Fixture other, Contact contact)
        {
            var car = (Vehicle)own.Body.UserData;
            if (car != CurrentCar || _state != LevelState.Active)
                return;
            if (other.IsSensor)
            {
                _OnCarEnteredSensor(other.Body);
                return;
            }

            ContactListener.Add(own.Body, other.Body, contact);
            var trafficCar = other.Body.UserData as Bunch;
            if (_boundsBodies.Contains(other.Body))
            {
                PMApplication.GameStats.BoundariesHit++;
                CarCollidedWithBounds();
            }
            else if (_stationaryCarBodies.Contains(other.Body) || other.Body.UserData is Vehicle)
            {
                PMApplication.GameStats.StaticCarCollisions++;
                CarCollidedWithStationaryCar();
            }
            else if (trafficCar != null)
            {
                PMApplication.GameStats.TrafficCollisions++;
                CarCollidedWithTrafficCar(trafficCar);
            }

            // The speed at which the two met along the contact's normal (it points from one to the other).
            var impactSpeed = Math.Abs(Vector2.Dot(own.Body.LinearVelocity - other.Body.LinearVelocity, contact.Manifold.Normal));
            if (impactSpeed > CrashForce * car.MaxSpeed)
            {
                car.Stop();
                _SetState(LevelState.Crash);
            }
        }

        private void _OnCarEnteredSensor(Body sensor)
        {
            Bunch bonus;
            if (_bonusBodies.TryGetValue(sensor, out bonus))
            {
                _CollectBonus(bonus, sensor);
                return;
            }
            TrafficLight light;
            if (_stopLines.TryGetValue(sensor, out light) && light.IsRed && CurrentCar.Speed > Vehicle.STOP_SPEED)
            {
                PMApplication.GameStats.RedTrafficLightFines++;
                RanRedLight();
            }
        }

        private void _CollectBonus(Bunch bonus, Body body)
        {
            if (bonus.InitParams.GetParam<bool>(bonus, EntityParams.IsCollected))
                return;
            bonus.InitParams.SetParam(bonus, EntityParams.IsCollected, true);
            body.Enabled = false;
            bonus.Component<BunchSprite>().Node.IsVisible = false;
            BonusCollected();
            if (bonus.ObjectPrefab == ObjectPrefab.Coin)
            {
                _coinsLeftCount--;
                CoinsMoney += (int)bonus.InitParams.GetParam<float>(bonus, EntityParams.Cost);
                PMApplication.GameStats.CoinsCollected += (int)bonus.InitParams.GetParam<float>(bonus, EntityParams.Cost);
                CoinsLeftChanged();
            }
        }

        /// <summary>
        /// A car standing with all its corners in its place for PARK_SECONDS is parked; the
        /// player then drives the next car, or the level is done.
        /// </summary>
        private void _CheckParked(float dt)
        {
            var car = CurrentCar;
            Vector2[] place;
            if (_state != LevelState.Active || car == null || !_parkPlaces.TryGetValue(car, out place))
                return;
            bool isInPlace = Math.Abs(car.Speed) <= Vehicle.STOP_SPEED && car.Corners.All(c => IsInPolygon(place, c));
            _parkedSeconds = isInPlace ? _parkedSeconds + dt : 0;
            if (_parkedSeconds < PARK_SECONDS)
                return;
            _parkedSeconds = 0;
            BeforeCarParked(car);
            car.IsParked = true;
            car.Stop();
            car.Body.BodyType = BodyType.Static;
            PMApplication.GameStats.CarsParked++;
            if (car.Data.IsTrailer || car.Data.TrailerType != 0)
                PMApplication.GameStats.TrailersParked++;
            AfterCarParked();
            var next = _cars.FirstOrDefault(c => !c.IsParked);
            if (next == null)
            {
                Finish(LevelResult.Success);
                return;
            }
            _SetCurrentCar(next);
            PlayerMovedToCar();
        }

        /// <summary>
        /// Whether the point lies in the convex polygon.
        /// </summary>
        public static bool IsInPolygon(IList<Vector2> polygon, Vector2 point)
        {
            int sign = 0;
            for (int i = 0; i < polygon.Count; i++)
            {
                var edge = polygon[(i + 1) % polygon.Count] - polygon[i];
                var toPoint = point - polygon[i];
                int side = Math.Sign(edge.X * toPoint.Y - edge.Y * toPoint.X);
                if (side == 0)
                    continue;
                if (sign == 0)
                    sign = side;
                else if (side != sign)
                    return false;
            }
            return true;
        }

        #endregion

        #region Triggers

        /// <summary>
        /// The level start trigger, then the content's triggers: each runs its actions when all
        /// its conditions hold while the level is active.
        /// </summary>
        private void _CreateTriggers()
        {
            _levelStartTrigger = new Trigger("LevelStart", true);
            _levelStartTrigger.Add(_levelStarted);
            _levelStartTrigger.Add(new DelegateTriggerAction(_OnLevelStarted));
            _triggers.Add(_levelStartTrigger);
            foreach (var data in LevelData.Triggers)
            {
                var trigger = new Trigger(data.Name, data.OneShot);
                trigger.Add(new DelegateTriggerCondition(() => _state == LevelState.Active && !IsPaused));
                foreach (var condition in data.Conditions ?? new List<TriggerConditionData>())
                    trigger.Add(new DelegateTriggerCondition<TriggerConditionData>(_IsConditionTrue, condition));
                foreach (var action in data.Actions ?? new List<TriggerActionData>())
                    trigger.Add(new DelegateTriggerAction<TriggerActionData>(_DoAction, action));
                _triggers.Add(trigger);
            }
            foreach (var trigger in _triggers)
                GE.TriggerService.Add(trigger);
        }

        /// <summary>
        /// CoinsCollected (op1: how many, all when empty), CarParked (op1: the car's entity
        /// number from 1), Variable (op1 equals op2), Time (op1 seconds gone).
        /// </summary>
        private bool _IsConditionTrue(TriggerConditionData condition)
        {
            switch (condition.Condition)
            {
                case "CoinsCollected":
                    int needed = string.IsNullOrEmpty(condition.ConditionOp1) ? CoinsTotalCount : int.Parse(condition.ConditionOp1);
                    return CoinsTotalCount - _coinsLeftCount >= needed;
                case "CarParked":
                    int car = int.Parse(condition.ConditionOp1) - 1;
                    return car < _cars.Count && _cars[car].IsParked;
                case "Variable":
                    return Variables.GetVariable(condition.ConditionOp1) == condition.ConditionOp2;
                case "Time":
                    return _elapsedSeconds >= float.Parse(condition.ConditionOp1, System.Globalization.CultureInfo.InvariantCulture);
                default:
                    _logger.LogWarning("unknown condition " + condition.Condition);
                    return false;
            }
        }

        /// <summary>
        /// CompleteObjective and NewObjective (op1: the objective's index), SetVariable (op1 to
        /// op2), IncrementVariable and DecrementVariable (op1).
        /// </summary>
        private void _DoAction(TriggerActionData action)
        {
            switch (action.Action)
            {
                case "CompleteObjective":
                    CompleteObjective(int.Parse(action.ActionOp1));
                    break;
                case "NewObjective":
                    NewObjective(int.Parse(action.ActionOp1));
                    break;
                case "SetVariable":
                    Variables.SetVariable(action.ActionOp1, action.ActionOp2);
                    break;
                case "IncrementVariable":
                    Variables.IncrementVariable(action.ActionOp1);
                    break;
                case "DecrementVariable":
                    Variables.DecrementVariable(action.ActionOp1);
                    break;
                default:
                    _logger.LogWarning("unknown action " + action.Action);
                    break;
            }
        }

        #endregion
    }
}
