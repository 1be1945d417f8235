/*
 * Checks when TriggerService fires triggers, stepping it by hand with Update and a default
 * GameTime. A one-shot trigger fires once until Reset, and a continuous one fires on each update
 * where all its conditions hold. Actions run only after every trigger's conditions have been
 * checked.
 */
using Ixrivan.Engine.Services.Trigger;
using Microsoft.Xna.Framework;
using Xunit;

namespace ParkingMania.Tests
{
    public class TriggerTests
    {
        /// <summary>
        /// Built with null; these tests only add triggers and call Update.
        /// </summary>
        private readonly TriggerService _triggers = new TriggerService(null);

        private void _Update()
        {
            _triggers.Update(new GameTime());
        }

        [Fact]
        public void OneShotTriggerFiresOnceUntilReset()
        {
            var calls = 0;
            // True makes the trigger one-shot. Its condition holds on every update, yet it fires
            // only once until Reset.
            var trigger = new Trigger("once", true);
            trigger.Add(new FlagTriggerCondition(true));
            trigger.Add(new DelegateTriggerAction(() => calls++));
            _triggers.Add(trigger);

            _Update();
            _Update();
            Assert.Equal(1, calls);

            trigger.Reset();
            _Update();
            Assert.Equal(2, calls);
        }

        [Fact]
        public void ContinuousTriggerFiresOnEveryFrameAllItsConditionsHold()
        {
            var calls = 0;
            var flag = new FlagTriggerCondition(true);
            var speed = 0;
            var trigger = new Trigger("while fast", false);
            trigger.Add(flag);
            trigger.Add(new DelegateTriggerCondition(() => speed > 10));
            trigger.Add(new DelegateTriggerAction(() => calls++));
            _triggers.Add(trigger);

            _Update();
            speed = 20;
            _Update();
            _Update();
            flag.IsTrue = false;
            _Update();

            // Of the four updates only the second and third fire: speed is 0 at the first and the
            // flag is false at the fourth, so calls is 2.
            Assert.Equal(2, calls);
        }

        [Fact]
        public void ActionsRunAfterEveryTriggerWasChecked()
        {
            var secondFired = false;
            var signal = new FlagTriggerCondition(false);
            var second = new Trigger("second", false);
            second.Add(signal);
            second.Add(new DelegateTriggerAction(() => secondFired = true));
            // With no conditions this trigger fires on the first update, and only once.
            var first = new Trigger("first", true);
            first.Add(new DelegateTriggerAction(() => signal.IsTrue = true));
            // Second is added first, yet on the first update it misses the signal set by first's
            // action, because actions run after all conditions are checked. It fires on the next
            // update.
            _triggers.Add(second);
            _triggers.Add(first);

            _Update();
            Assert.False(secondFired);
            _Update();
            Assert.True(secondFired);
        }
    }
}
