/*
 * Counts a level's offences by FineCause and turns them into FineReceived events. Init hooks the
 * level's ObjectivesTracker and Dispose unhooks it, so Init must come first; hits on bounds and on
 * stationary cars both count as CarDamage. LevelCompleteInfo reads the counts for its fines, and
 * the two forgive methods lower them.
 */
using Ixrivan.Engine.Components;
using System;
using System.Linq;
using ParkingMania.Logic;
using ParkingMania.Model;

namespace ParkingMania.States.Game
{
    public class FinesManager : IDisposable
    {
        public event Action<FineCause> FineReceived = delegate { };

        LevelModel _levelModel;

        int[] _finesCounts;

        public FinesManager()
        {
            int causesCount = Enum.GetValues(typeof (FineCause)).Cast<int>().Count();
            // One counter per enum value, indexed by the cast value, so FineCause's values must
            // run 0, 1, 2 and so on with no gaps.
            _finesCounts = new int[causesCount];
        }

        public void Init(LevelModel levelModel)
        {
            _levelModel = levelModel;

            ObjectivesTracker tracker = _levelModel.ObjectivesTracker;
            tracker.RedLightRan += OnRanRedLight;
            tracker.CollidedWithBounds += OnCarCollidedWithBounds;
            tracker.CollidedWithStationaryCar += OnCarCollidedWithStationaryCar;
            tracker.CollidedWithTraffic += OnCarCollidedWithTrafficCar;
        }

        public void Dispose()
        {
            ObjectivesTracker tracker = _levelModel.ObjectivesTracker;
            tracker.RedLightRan -= OnRanRedLight;
            tracker.CollidedWithBounds -= OnCarCollidedWithBounds;
            tracker.CollidedWithStationaryCar -= OnCarCollidedWithStationaryCar;
            tracker.CollidedWithTraffic -= OnCarCollidedWithTrafficCar;
        }

        void OnRanRedLight()
        {
            _OnFine(FineCause.RedLight);
        }

        void OnCarCollidedWithBounds()
        {
            _OnFine(FineCause.CarDamage);
        }

        void OnCarCollidedWithStationaryCar()
        {
            _OnFine(FineCause.CarDamage);
        }

        void OnCarCollidedWithTrafficCar(Bunch trafficCar)
        {
            _OnFine(FineCause.TrafficDamage);
        }

        void _OnFine(FineCause cause)
        {
            // Offences while the level is paused are neither counted nor reported.
            if (_levelModel.IsPaused)
                return;

            int causeAsInt = (int)cause;
            _finesCounts[causeAsInt]++;

            // In no-collide mode every offence is reported at once as TrafficDamage, though it was
            // counted under its own cause.
            if (GameInfo.IsNoCollide)
            {
                FineReceived(FineCause.TrafficDamage);
                return;
            }

            // Otherwise the first offence of a cause is only counted: e.g. a first red light makes
            // the count 1 and raises nothing, the second makes it 2 and raises RedLight.
            if (_finesCounts[causeAsInt] >= 2)
                FineReceived(cause);
        }

        /// <summary>
        /// The offences of the cause counted, the first one too.
        /// </summary>
        public int FinesCount(FineCause cause)
        {
            return _finesCounts[(int)cause];
        }

        internal void ForgiveFine(FineCause cause)
        {
            _finesCounts[(int) cause]--;

            // Clamped so the count never goes below 0.
            if (_finesCounts[(int) cause] < 0)
                _finesCounts[(int) cause] = 0;
        }

        internal void ForgiveAnyFine()
        {
            // Lowers one count, that of the first cause in enum order with any offences; with
            // none, nothing changes.
            int notNullCausesCount = _finesCounts.Count(fine => fine > 0);

            if (notNullCausesCount == 0)
                return;

            for (int i = 0; i < _finesCounts.Length; i++)
                if (_finesCounts[i] != 0)
                {
                    ForgiveFine((FineCause)i);
                    break;
                }
        }
    }
}
