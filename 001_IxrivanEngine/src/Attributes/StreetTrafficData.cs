namespace Ixrivan.Engine.Attributes
{
    /// <summary>
    /// How a car takes part in the street traffic.
    /// </summary>
    public class StreetTrafficData
    {
        /// <summary>
        /// A dynamic traffic car drives and pushes what it meets; any other stands.
        /// </summary>
        public bool IsDynamic = true;

        public bool IsPredefinedCar;

        public bool IsCategoriesTestingAllowed;

        public bool IsPlayersCar;
    }

    /// <summary>
    /// The attributes of a car's model.
    /// </summary>
    public class CarAttributes
    {
        /// <summary>
        /// The colour of the car's class, as "r, g, b".
        /// </summary>
        public string CarClassColor;
    }
}
