using System;
using System.Collections.Generic;
using ParkingMania.Services.SaveGame;
using ParkingMania.Services.Store;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// _cars must be set through Cars before any count, unlock or refresh call, or those calls
    /// throw.
    /// </summary>
    public class CarService : ICarService, ISaveable
    {
        List<Car> _cars;
        Car _currentCar;

        public CarService() {
        }

        public List<Car> Cars { set { _cars = value;} }
        public event Action CurrentCarChanged;
        public event Action<Car> CarUnlocked;
        public int CarsNum { get { return _cars.Count; } }
        public int CarsUnlockedNum { get { return _cars.FindAll(c => c.IsUnlocked == true).Count; } }
        /// <summary>
        /// The event fires on every assignment, even when the same car is set again.
        /// </summary>
        public Car CurrentCar { set { _currentCar = value; CurrentCarChanged?.Invoke(); } }

        public void AddCar(Car car) {
        }

        public void SetCurrentCarById(string id) {
        }

        public void UnlockCarByProductId(ProductId id) {
        }

        public void UnlockAllCars(){
            // This sets the flags directly, so CarUnlocked is not raised.
            _cars.ForEach(c => c.IsUnlocked = true);
        }

        public void OnCarUnlocked(Car car) {
            CarUnlocked?.Invoke(car);
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer){
        }

        public void OnLoad(ILoader loader) {
        }

        void _CloseAllCars() {
            _cars.ForEach(c => c.IsUnlocked = false);
        }

        public void RefreshCars() {
            _cars.ForEach(c => c.Refresh());
        }
    }
}
