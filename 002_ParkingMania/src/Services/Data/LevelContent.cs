using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Scenes;
using ParkingMania.Services.GameContent;
using ParkingMania.Services;
using Ixrivan.Engine.Geometry;

namespace ParkingMania.Services.Data
{
    /// <summary>
    /// Parsed contents of one level. Most scalar properties can be set but not read from outside.
    /// </summary>
    public class LevelContent
    {
        public Rectangle Bounds { set; private get; }

        public string Name { set; private get; }

        public int Time { set; private get; }

        public string BackdropTexture { set; private get; }

        public bool IsNightLevel { set; private get; }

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
    }
}
