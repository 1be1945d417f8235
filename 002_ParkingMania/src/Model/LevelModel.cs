/*
 * State and events of a level's model. It holds the player's current car, the level state, the
 * multiplayer and save flags with the saved car and trailer rotation and engine state, a tick
 * counter, coin and objective counts, traffic lights, bonuses and the car input controller. Every
 * event starts with an empty delegate, so raising one needs no null check. The properties can be
 * set only from inside the class.
 */
using System;
using System.Collections.Generic;
using Ixrivan.Engine.Components;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Trigger;
using Microsoft.Xna.Framework;
using ParkingMania.Parts;
using ParkingMania.Services;
using ParkingMania.Services.Controls;

namespace ParkingMania.Model
{
    public partial class LevelModel : IDisposable
    {
        private const float CrashForce = 0.5f;

        /// <summary>
        /// Static and public, so it is shared by every level model and can be changed from
        /// anywhere.
        /// </summary>
        public static bool IsDoubleTimestep = false;

        private Bunch _currentPlayerCarBunch;
        private LevelState _state;
        private bool _isMultiplayer;
        private bool _isSaved;
        private float _carSavedRotation;
        private bool _carSavedEngineState;
        private float _trailerSavedRotation;
        private bool _trailerSavedEngineState;
        private Trigger _levelStartTrigger;
        private GameTime _modelTime;
        private int _modelTicksCount;
        private List<List<Bunch>> _bunchLists;
        private CarInputController _carInputController;
        private ILogger _logger;
        private int _coinsLeftCount;

        public bool IsPaused { get; private set; }

        public event Action<LevelState, LevelState> StateChanged = delegate { };

        public event Action PlayerMovedToCar = delegate { };

        public event Action CoinsLeftChanged = delegate { };

        public event Action<int> ObjectiveComplete = delegate { };

        public event Action<int> NewObjective = delegate { };

        public event Action BonusCollected = delegate { };

        public event Action BonusCarCollected = delegate { };

        public event Action BonusBoosterCollected = delegate { };

        public event Action RanRedLight = delegate { };

        public event Action<Vehicle> BeforeCarParked = delegate { };

        public event Action AfterCarParked = delegate { };

        public event Action CarCollidedWithBounds = delegate { };

        public event Action CarCollidedWithStationaryCar = delegate { };

        public event Action<Bunch> CarCollidedWithTrafficCar = delegate { };

        public event Action<GameTime> Updated = delegate { };

        public event Action<Vehicle> CurrentPlayerCarChanged = delegate { };

        /// <summary>
        /// Read-only view of _modelTicksCount; only the class itself can change it.
        /// </summary>
        public int ModelTicksCount
        {
            get { return _modelTicksCount; }
        }

        /// <summary>
        /// The bunches of the level's traffic lights, each with its TrafficLight part.
        /// </summary>
        public List<Bunch> TrafficLights { get; private set; }

        public List<Bunch> Bonuses { get; private set; }

        internal TrafficService TrafficService { get; private set; }

        public int CoinsTotalCount { get; private set; }

        public int ObjectivesTotalCount { get; private set; }

        public int ObjectivesFinishedCount { get; private set; }

        /// <summary>
        /// Read-only view of _currentPlayerCarBunch, which is null until the class sets it.
        /// </summary>
        public Bunch CurrentPlayerCarBunch
        {
            get { return _currentPlayerCarBunch; }
        }
    }
}
