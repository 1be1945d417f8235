/*
 * Drives SchedulerService by hand: each update passes a GameTime whose total time is the given
 * number of seconds and whose elapsed time is zero. A timed entry counts its delay from the last
 * update seen before it was added, while a global-time entry waits for an absolute total time. The
 * tests cover a single delay, a looped entry with a count, an endless loop that is stopped, and an
 * absolute time.
 */
using System;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using Xunit;

namespace ParkingMania.Tests
{
    public class SchedulerTests
    {
        /// <summary>
        /// Built with null and never run by a game, so only the calls below drive it.
        /// </summary>
        private readonly SchedulerService _scheduler = new SchedulerService(null);

        private void _UpdateAt(double seconds)
        {
            _scheduler.Update(new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.Zero));
        }

        [Fact]
        public void TimedEntryFiresOnceItsDelayHasPassed()
        {
            var calls = 0;
            // Updating to 1 second first makes the 2-second delay due at 3: 2.9 does not fire, 3
            // fires, and 4 does not fire it again.
            _UpdateAt(1);
            _scheduler.Add(TimeSpan.FromSeconds(2), () => calls++);

            _UpdateAt(2.9);
            Assert.Equal(0, calls);
            _UpdateAt(3);
            _UpdateAt(4);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void LoopedEntryFiresEachPeriodUntilItsCount()
        {
            var times = new System.Collections.Generic.List<double>();
            double now = 0;
            _UpdateAt(now);
            // The callback reads now through the closure, so it records the time of the update
            // that fired it: with a 1-second period and a count of 3 from 0, it fires at 1, 2 and
            // 3 and stays quiet up to 6.
            _scheduler.AddLooped(TimeSpan.FromSeconds(1), 3, () => times.Add(now));

            for (now = 0.5; now <= 6; now += 0.5)
                _UpdateAt(now);

            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, times);
        }

        [Fact]
        public void EndlessLoopedEntryRunsUntilUnscheduled()
        {
            var calls = 0;
            _UpdateAt(0);
            // A count of 0 loops with no limit: one call at each second from 1 to 10, and none
            // after Unschedule.
            var entry = _scheduler.AddLooped(TimeSpan.FromSeconds(1), 0, () => calls++);

            for (var second = 1; second <= 10; second++)
                _UpdateAt(second);
            entry.Unschedule();
            _UpdateAt(11);

            Assert.Equal(10, calls);
        }

        [Fact]
        public void GlobalTimeEntryFiresWhenTheGameTimeReachesIt()
        {
            string fired = null;
            _UpdateAt(5);
            // The time is absolute: set at 5, it fires at 6 and not 5 plus 6, passing "at six" to
            // the callback.
            _scheduler.AddAtGlobalTime(TimeSpan.FromSeconds(6), s => fired = s, "at six");

            _UpdateAt(5.5);
            Assert.Null(fired);
            _UpdateAt(6);
            Assert.Equal("at six", fired);
        }
    }
}
