using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Scenes;
using ParkingMania.Services.GameContent;
using ParkingMania.Services;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Components;
using FarseerPhysics.Factories;
using ParkingMania.Model;
using ParkingMania.Parts;
using System.Linq;
using System.IO;
using Newtonsoft.Json;

namespace ParkingMania.Services.Data
{
    /// <summary>
    /// Parsed contents of one level. Most scalar properties can be set but not read from outside.
    /// </summary>
    public class LevelContent
    {
        public Rectangle Bounds { get; set; }

        public string Name { get; set; }

        public int Time { get; set; }

        public string BackdropTexture { get; set; }

        public bool IsNightLevel { get; set; }

        private readonly List<LevelEntity> _entities = new List<LevelEntity>();
        private readonly List<TriggerEntity> _triggers = new List<TriggerEntity>();
        private readonly List<PolygonEntity> _polygons = new List<PolygonEntity>();
        private readonly List<ObjectiveEntity> _objectives = new List<ObjectiveEntity>();
        private readonly List<PathEntity> _paths = new List<PathEntity>();
        private readonly List<LevelEntity> _lights = new List<LevelEntity>();

        /// <summary>
        /// The live lists are returned, so callers mutate the level's content directly.
        /// </summary>
        public List<LevelEntity> Entities { get { return _entities; } }
        public List<PolygonEntity> Polygons { get { return _polygons; } }
        public List<ObjectiveEntity> Objectives { get { return _objectives; } }
        public List<TriggerEntity> Triggers { get { return _triggers; } }
        public List<PathEntity> Paths { get { return _paths; } }
        public List<LevelEntity> Lights { get { return _lights; } }

        /// <summary>
        /// Clear only empties the lists registered here.
        /// </summary>
        private readonly List<System.Collections.IList> _lists = new List<System.Collections.IList>();

        public LevelContent()
        {
            _lists.AddRange(new System.Collections.IList[] { _entities, _triggers, _polygons, _objectives, _paths, _lights });
        }

        private LevelLayers _levelLayers;
        public LevelLayers LevelLayers { set { _levelLayers = value; } }

        /// <summary>
        /// Beyond this distance from the camera's centre the car drags the camera along; the
        /// backwards one while the car reverses, none when it is negative.
        /// </summary>
        public float CameraMaxDistance { get; set; }

        public float BackwardsCameraMaxDistance { get; set; } = -1;

        /// <summary>
        /// Whether weather may come over the level.
        /// </summary>
        public bool HasWeather { get; set; }

        public bool HasAi { get; set; }

        /// <summary>
        /// How the level's cars handle.
        /// </summary>
        public ParkingMania.Model.LevelModels.LevelModelHandling Handling { get; set; }

        /// <summary>
        /// Where the level is, which tells its weather.
        /// </summary>
        public ParkingMania.Model.LevelModels.CoordEnvironmentType CoordEnvironment { get; set; }

        /// <summary>
        /// The coins the level pays as the level of the day, 0 when it is not.
        /// </summary>
        public int LevelOfTheDayCoins { get; set; }

        public const string LEVELS_FOLDER = "Content/Levels";

        public static string FileName(int levelNum)
        {
            return LEVELS_FOLDER + "/level" + levelNum + ".json";
        }

        public static bool Exists(int levelNum)
        {
            return File.Exists(System.IO.Path.Combine(AppContext.BaseDirectory, FileName(levelNum)));
        }

        /// <summary>
        /// The level of that number as its file in Content/Levels describes it.
        /// </summary>
        public static LevelContent Load(int levelNum)
        {
            using (var reader = new StreamReader(Microsoft.Xna.Framework.TitleContainer.OpenStream(FileName(levelNum))))
                return JsonConvert.DeserializeObject<LevelContent>(reader.ReadToEnd());
        }

        public void AddTriggers(IEnumerable<TriggerEntity> triggers)
        {
            _triggers.AddRange(triggers);
        }

        public void Clear()
        {
            _lists.ForEach((System.Collections.IList list) => { list.Clear(); });
        }
    }

    public class TriggerEntity
    {
        public List<TriggerConditionData> Conditions;
        public List<TriggerActionData> Actions;

        public string Name { get; private set; }

        public bool OneShot { get; private set; }

        /// <summary>
        /// Name and one-shot mode are fixed at construction, while conditions and actions are
        /// assigned afterwards.
        /// </summary>
        public TriggerEntity( string name, bool oneShot )
        {
            Name = name;
            OneShot = oneShot;
        }
    }

    public class TriggerConditionData
    {
        public string Condition;
        public string ConditionOp1;
        public string ConditionOp2;
    }

    public class TriggerActionData
    {
        public string Action;
        public string ActionOp1;
        public string ActionOp2;
    }

    public class PolygonEntity
    {
        public string Name;
        public string Type;

        /// <summary>
        /// The corners in the world, in order round the polygon.
        /// </summary>
        public List<Vector2> Vertices = new List<Vector2>();
    }

    public class ObjectiveEntity
    {
        public string Text;
        public int Money;
    }

    public class PathEntity
    {
        public string PathPolygonName;
        public int Speed;
        public string Cartype;

        /// <summary>
        /// The polygon named PathPolygonName, the way the cars go.
        /// </summary>
        [JsonIgnore]
        public PolygonEntity Polygon;
    }

    public class LevelEntity
    {
        public LevelEntityType Type;
        public string Name;
        public string ObjectName;
        public LevelLayer Layer;
        public float Angle;
        public float Scale;
        public bool IsVisible;
        public int AnimationType;

        /// <summary>
        /// A car that stands parked in the level, not one to drive.
        /// </summary>
        public bool IsPark;

        /// <summary>
        /// What a bonus is worth.
        /// </summary>
        public float Cost;

        public EntityModelData ModelData = new EntityModelData();

        private readonly List<object> _parts = new List<object>();

        public void AddParts(params object[] parts)
        {
            _parts.AddRange(parts);
        }

        /// <summary>
        /// Each part takes the place of the entity's part of its type.
        /// </summary>
        public void ReplaceParts(params object[] parts)
        {
            foreach (var part in parts)
                _parts.RemoveAll(p => p.GetType() == part.GetType());
            AddParts(parts);
        }

        /// <summary>
        /// The part of the type, or null.
        /// </summary>
        public T FindPart<T>() where T : class
        {
            return _parts.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Gives the entity the parts it lacks, from its data: its placement and its name.
        /// </summary>
        public void Init()
        {
            if (FindPart<Placement>() == null)
                AddParts(new Placement { Position = ModelData.WorldLocation, Angle = Angle, Rotation = MathHelper.ToRadians(Angle) });
            if (FindPart<Name>() == null)
                AddParts(new Name { Target = ObjectName });
        }

        /// <summary>
        /// A bunch of the car or object the entity names (ObjectName, else its Name part), at its
        /// placement, with a static body of its size and its sprite; its other parts go to the
        /// bunch.
        /// </summary>
        public Bunch EvalBunch(Space space)
        {
            var placement = FindPart<Placement>();
            var name = ObjectName ?? FindPart<Name>().Target;
            var bunch = space.CreateBunch(name, placement.Position);
            var body = space.AddBody(bunch, FarseerPhysics.Dynamics.BodyType.Static, placement.Rotation);
            var size = placement.Size;
            Ixrivan.Engine.Gui.AtlasImage image;
            CarData car;
            if (GameContent.GCSContentLoader.CarsData.TryGet(name, out car))
            {
                image = Space.LoadImage(car.Image, new Rectangle(car.ImageRectangleX, car.ImageRectangleY, car.ImageRectangleWidth, car.ImageRectangleHeight));
                if (size == Vector2.Zero)
                    size = car.BoardSize;
            }
            else
            {
                var data = GameContent.GCSContentLoader.ObjectsData[name];
                image = Space.LoadImage(data.Image, new Rectangle(data.ImageRectangleX, data.ImageRectangleY, data.ImageRectangleWidth, data.ImageRectangleHeight));
                if (size == Vector2.Zero)
                    size = new Vector2(data.ImageRectangleWidth, data.ImageRectangleHeight);
            }
            FixtureFactory.AttachRectangle(size.X, size.Y, 1, Vector2.Zero, body);
            var sprite = space.AddSprite(bunch, image, size, Layer, placement.Rotation);
            if (car != null)
                sprite.Color = LevelModel.CarTint(car.CarColor);
            foreach (var part in _parts.Where(p => !(p is Placement) && !(p is Name)))
                bunch.AddPart(part);
            return bunch;
        }
    }

    /// <summary>
    /// Where an entity stands in the level.
    /// </summary>
    public class EntityModelData
    {
        public Vector2 WorldLocation;
    }
}
