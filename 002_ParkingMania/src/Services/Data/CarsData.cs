using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ParkingMania.Services.Data
{
    /// <summary>
    /// Car definitions keyed by name.
    /// </summary>
    public class CarsData
    {
        private readonly Dictionary<string, CarData> _cars = new Dictionary<string,CarData>();

        public void AddRange(IEnumerable<CarData> carsData)
        {
            foreach (CarData carData in carsData)
            {
                // A duplicate name overwrites the earlier entry, so the last one wins.
                _cars[carData.Name] = carData;
            }
        }

        public CarData this[string name]
        {
            // An unknown name throws KeyNotFoundException.
            get { return _cars[name]; }
        }

        public void Clear()
        {
            _cars.Clear();
        }
    }
}
