/*
 * Builds the garage from Content/Data/Cars.json, registers each car's objectives with the
 * objective service, and tracks the current car. UnlockCar and BuyCar go through Car.Unlock, which
 * raises the car's Unlocked event and calls back OnCarUnlocked to raise CarUnlocked. OnLoad
 * restores each car's unlock flag before the saved current car, so the lock check in
 * SetCurrentCarById sees the loaded state.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ParkingMania.Services.SaveGame;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// The garage: the cars of Content/Data/Cars.json, the current car, and the boosters won.
    /// </summary>
    public class CarService : ICarService, ISaveable
    {
        List<Car> _cars;
        Car _currentCar;

        public CarService() {
            _cars = new List<Car>();
            BoosterService = new BoosterService();
            // A missing StoreId maps to ProductIdMax, a missing Price to 0 and a missing
            // IsUnlocked to false; an unknown enum name makes Enum.Parse throw.
            foreach (var data in GCSContentLoader.Load<List<JObject>>("Cars.json")) {
                var car = new Car(
                    (string)data["Id"],
                    (string)data["Name"],
                    (ProductId)Enum.Parse(typeof(ProductId), (string)data["StoreId"] ?? "ProductIdMax"),
                    (CarType)Enum.Parse(typeof(CarType), (string)data["Type"]),
                    (int)data["CarNum"],
                    this);
                car.Price = (int?)data["Price"] ?? 0;
                car.IsUnlocked = (bool?)data["IsUnlocked"] ?? false;
                AddCar(car);
                foreach (var objective in GCSContentLoader.CreateObjectives(data))
                    GCS.ObjectiveService.AddObjective(objective, car);
            }
            // The first car in file order that starts unlocked becomes current, or null if none
            // does.
            _currentCar = _cars.Find(c => c.IsUnlocked);
        }

        public List<Car> Cars { set { _cars = value;} get { return _cars; } }

        public BoosterService BoosterService { get; private set; }

        /// <summary>
        /// Raised with the coins a car costs when the bank has fewer.
        /// </summary>
        public event Action<int> NotEnoughCoins;
        public event Action CurrentCarChanged;
        public event Action<Car> CarUnlocked;
        public int CarsNum { get { return _cars.Count; } }
        public int CarsUnlockedNum { get { return _cars.FindAll(c => c.IsUnlocked == true).Count; } }
        /// <summary>
        /// The event fires on every set, even when the car is the same one.
        /// </summary>
        public Car CurrentCar { set { _currentCar = value; CurrentCarChanged?.Invoke(); } get { return _currentCar; } }

        public void AddCar(Car car) {
            _cars.Add(car);
        }

        public Car GetCarById(string id) {
            return _cars.Find(c => c.Id == id);
        }

        /// <summary>
        /// Only an unlocked car can be chosen.
        /// </summary>
        public void SetCurrentCarById(string id) {
            var car = GetCarById(id);
            if (car != null && car.IsUnlocked)
                CurrentCar = car;
        }

        public void UnlockCarByProductId(ProductId id) {
            // Only in-app cars match, and every car sharing the product id unlocks.
            _cars.FindAll(c => c.Type == CarType.InAppCar && c.StoreId == id).ForEach(UnlockCar);
        }

        public void UnlockCar(Car car) {
            car.Unlock();
        }

        /// <summary>
        /// Buys a locked car of local money with coins from the bank.
        /// </summary>
        public bool BuyCar(Car car) {
            // A car already unlocked or not sold for coins is refused without raising
            // NotEnoughCoins.
            if (car.IsUnlocked || car.Type != CarType.LocalMoneyCar)
                return false;
            var bank = PMApplication.StoreData;
            // Example: 500 coins and a 300-coin car leave 200 coins and add 300 to
            // TotalMoneySpent; with 200 coins NotEnoughCoins receives 300 and nothing changes.
            if (bank.Coins < car.Price) {
                NotEnoughCoins?.Invoke(car.Price);
                return false;
            }
            bank.Coins -= car.Price;
            PMApplication.GameStats.TotalMoneySpent += car.Price;
            UnlockCar(car);
            return true;
        }

        public void UnlockAllCars(){
            // Sets the flags directly, so neither Unlocked nor CarUnlocked fires.
            _cars.ForEach(c => c.IsUnlocked = true);
        }

        public void OnCarUnlocked(Car car) {
            CarUnlocked?.Invoke(car);
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer){
            _cars.ForEach(c => c.OnSave(saverLocal, saverServer));
            // Nothing is saved when no car is current, so a later load keeps the current car
            // chosen from the file.
            if (_currentCar != null)
                saverLocal.Save("CurrentCar", _currentCar.Id);
            BoosterService.OnSave(saverLocal, saverServer);
        }

        public void OnLoad(ILoader loader) {
            _cars.ForEach(c => c.OnLoad(loader));
            // Runs after every car's flag is loaded; a saved id for a car that is now locked or
            // gone leaves the current car as it was.
            string id = loader.Load<string>("CurrentCar");
            if (id != null)
                SetCurrentCarById(id);
            BoosterService.OnLoad(loader);
        }

        void _CloseAllCars() {
            _cars.ForEach(c => c.IsUnlocked = false);
        }

        public void RefreshCars() {
            _cars.ForEach(c => c.Refresh());
        }
    }
}
