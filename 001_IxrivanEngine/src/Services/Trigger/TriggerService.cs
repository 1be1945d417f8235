using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Services.Trigger
{
    /// <summary>
    /// Evaluates the added triggers on each Update and runs the actions of those that fired.
    /// All conditions are checked before any action runs, so an action takes effect on the
    /// other triggers in the next frame.
    /// </summary>
    public class TriggerService : GameComponent
    {
        private readonly List<Trigger> _triggers = new List<Trigger>();

        public TriggerService(Game game)
            : base(game)
        {
        }

        public void Add(Trigger trigger)
        {
            _triggers.Add(trigger);
        }

        public void Remove(Trigger trigger)
        {
            _triggers.Remove(trigger);
        }

        public override void Update(GameTime gameTime)
        {
            var triggers = _triggers.ToArray();
            foreach (var trigger in triggers)
                trigger.Evaluate();
            foreach (var trigger in triggers)
                trigger.Fire();
        }
    }
}
