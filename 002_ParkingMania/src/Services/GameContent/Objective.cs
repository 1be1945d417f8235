namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// A goal of a car or a level pack: done once the game's count of its type reaches Amount.
    /// </summary>
    public class Objective
    {
        public Objective(ObjectiveType type, int amount)
        {
            Type = type;
            Amount = amount;
        }

        public ObjectiveType Type { get; private set; }

        public int Amount { get; private set; }

        public bool IsDone { get { return GCS.ObjectiveService.GetProgress(Type) >= Amount; } }

        internal IObjectiveReceiver Receiver;

        /// <summary>
        /// Set once the receiver has been told that it is done.
        /// </summary>
        internal bool IsReported;
    }
}
