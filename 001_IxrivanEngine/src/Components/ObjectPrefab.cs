namespace Ixrivan.Engine.Components
{
    /// <summary>
    /// The names of the objects that bunches are made from, as the objects' data names them.
    /// </summary>
    public static class ObjectPrefab
    {
        public const string Coin = "coin";
        public const string TrafficLight = "traffic_light";
    }

    /// <summary>
    /// The names of the parameters of a level's entities.
    /// </summary>
    public static class EntityParams
    {
        /// <summary>
        /// What a bonus is worth.
        /// </summary>
        public const string Cost = "cost";

        public const string IsCollected = "is-collected";
    }
}
