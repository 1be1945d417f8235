/*
 * Base of every reward. It holds the amount, type, picture and given flag. Cloning follows a
 * template: each subclass makes a blank instance, and the copy of its own fields follows the base
 * fields.
 */
using System;

namespace ParkingMania.Services.GameContent
{
    public abstract class Reward : ICloneable
    {
        protected abstract Reward _CreateClone();

        protected Reward()
        {

        }

        public Reward(int amount)
        {
            Amount = amount;
        }

        public int Amount { get; protected set; }

        public RewardType Type { get; protected set; }

        public string PictureName { get; protected set; }

        public bool IsGiven { get; set; }

        public object Clone()
        {
            Reward clone = _CreateClone();
            _CloneParamsTo(clone);
            return clone;
        }

        /// <summary>
        /// Does nothing here; the reward types shown here override it.
        /// </summary>
        public virtual void Give()
        {

        }

        protected virtual void _CloneParamsTo(Reward clone)
        {
            clone.Amount = Amount;
            clone.Type = Type;
            clone.PictureName = PictureName;
            // A clone always starts as not given, whatever the source's flag.
            clone.IsGiven = false;
        }
    }
}
