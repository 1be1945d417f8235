using Ixrivan.Engine.Components;

namespace ParkingMania.Parts
{
    /// <summary>
    /// A part of a bunch that the game adds (a car, ...); the bodies of the game's parts carry
    /// the part as their user data.
    /// </summary>
    public abstract class GamePart
    {
        protected GamePart(Bunch bunch)
        {
            Bunch = bunch;
        }

        public Bunch Bunch { get; private set; }
    }
}
