/*
 * Keeps car definitions by name for direct lookup, for lookup that may fail, and for filtering by
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ParkingMania.Services.Data
{
    public class CarsData
    {
        private readonly Dictionary<string, CarData> _cars = new Dictionary<string,CarData>();

        public void AddRange(IEnumerable<CarData> carsData)
        {
            foreach (CarData carData in carsData)
            {
                // A later car with the same name replaces the earlier one.
                _cars[carData.Name] = carData;
            }
        }

        public CarData this[string name]
        {
            // An unknown name throws; TryGet does not.
            get { return _cars[name]; }
        }

        public bool TryGet(string name, out CarData carData)
        {
            carData = null;
            // A null name returns false instead of reaching the dictionary.
            return name != null && _cars.TryGetValue(name, out carData);
        }

        /// <summary>
        /// The cars of a type ("A", "B", ...): the cars of the street traffic.
        /// </summary>
        public ICollection<CarData> GetCarsOfType(string type)
        {
            // Returns a new list on each call.
            return _cars.Values.Where(c => c.Type == type).ToList();
        }

        public void Clear()
        {
            _cars.Clear();
        }
    }
}
