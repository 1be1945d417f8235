/*
 * Listens to a level model's red-light and collision events, keeps one running count for each, and
 * re-raises each event to its own listeners. The constructor subscribes and Dispose unsubscribes,
 * so the tracker counts only between the two. Until it is disposed, the level model holds a
 * reference to it.
 */
using System;
using Ixrivan.Engine.Components;
using ParkingMania.Model;

namespace ParkingMania.Logic
{
    /// <summary>
    /// Follows the player's offences in a level (red lights run, bounds, parked and traffic cars
    /// hit), counts them and tells its listeners of each.
    /// </summary>
    public class ObjectivesTracker : IDisposable
    {
        private readonly LevelModel _levelModel;

        /// <summary>
        /// Subscribing here means events raised before construction are not counted; every count
        /// starts at zero.
        /// </summary>
        public ObjectivesTracker(LevelModel levelModel)
        {
            _levelModel = levelModel;
            _levelModel.RanRedLight += _OnRanRedLight;
            _levelModel.CarCollidedWithBounds += _OnCarCollidedWithBounds;
            _levelModel.CarCollidedWithStationaryCar += _OnCarCollidedWithStationaryCar;
            _levelModel.CarCollidedWithTrafficCar += _OnCarCollidedWithTrafficCar;
        }

        /// <summary>
        /// The events start with an empty delegate, so the handlers can raise them without a null
        /// check.
        /// </summary>
        public event Action RedLightRan = delegate { };
        public event Action CollidedWithBounds = delegate { };
        public event Action CollidedWithStationaryCar = delegate { };
        public event Action<Bunch> CollidedWithTraffic = delegate { };

        public int RedLightsRan { get; private set; }
        public int BoundsHits { get; private set; }
        public int StationaryCarHits { get; private set; }
        public int TrafficHits { get; private set; }

        /// <summary>
        /// After Dispose the counters keep their values but no longer change.
        /// </summary>
        public void Dispose()
        {
            _levelModel.RanRedLight -= _OnRanRedLight;
            _levelModel.CarCollidedWithBounds -= _OnCarCollidedWithBounds;
            _levelModel.CarCollidedWithStationaryCar -= _OnCarCollidedWithStationaryCar;
            _levelModel.CarCollidedWithTrafficCar -= _OnCarCollidedWithTrafficCar;
        }

        /// <summary>
        /// The counter is raised before the event, so listeners that read RedLightsRan see the
        /// count including this offence.
        /// </summary>
        private void _OnRanRedLight()
        {
            RedLightsRan++;
            RedLightRan();
        }

        private void _OnCarCollidedWithBounds()
        {
            BoundsHits++;
            CollidedWithBounds();
        }

        private void _OnCarCollidedWithStationaryCar()
        {
            StationaryCarHits++;
            CollidedWithStationaryCar();
        }

        /// <summary>
        /// The traffic car that was hit is passed through unchanged to CollidedWithTraffic.
        /// </summary>
        private void _OnCarCollidedWithTrafficCar(Bunch trafficCar)
        {
            TrafficHits++;
            CollidedWithTraffic(trafficCar);
        }
    }
}
