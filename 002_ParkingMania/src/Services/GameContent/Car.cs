using System;
using Ixrivan.Engine;
using ParkingMania.Services.Store;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// A car of the garage. It is unlocked by buying it, by a reward, or by doing all its
    /// objectives; unlocking raises Unlocked and tells the car service.
    /// </summary>
    public class Car : IObjectiveReceiver, ISaveable {
        string _id;
        string _name;
        public System.Collections.Generic.List<Objective> Objectives;
        bool _isUnlocked;
        CarType _type;
        int _carNum;
        ProductId _storeId;
        ICarService _carService;

        public Car(
            string id,
            string name,
            ProductId storeId,
            CarType type,
            int carNum,
            ICarService carService){
            _id = id;
            _name = name;
            _storeId = storeId;
            _type = type;
            _carNum = carNum;
            _carService = carService;
            Objectives = new System.Collections.Generic.List<Objective>();
        }

        public string Id { set { _id = value; } get { return _id; } }
        public string Name { set { _name = value; } get { return _name; } }
        public bool IsUnlocked { set { _isUnlocked = value; } get { return _isUnlocked; } }
        public CarType Type { get { return _type; } private set { _type = value; } }
        public int CarNum { set { _carNum = value; } get { return _carNum; } }
        public ProductId StoreId { set { _storeId = value; } get { return _storeId; } }

        /// <summary>
        /// Coins a car of local money costs.
        /// </summary>
        public int Price { get; set; }

        public bool Locked { get { return !_isUnlocked; } }

        public event Action<Car> Unlocked;

        /// <summary>
        /// The car's definition in CarsData.
        /// </summary>
        public Services.Data.CarData Data { get { return GCSContentLoader.CarsData[_name]; } }

        public void OnLoad(ILoader loader) {
            _isUnlocked = loader.Load("CarUnlocked" + _id, _isUnlocked);
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer) {
            saverLocal.Save("CarUnlocked" + _id, _isUnlocked);
        }

        public void AddObjective(Objective objective) {
            Objectives.Add(objective);
        }

        public void ObjectiveDone(Objective objective) {
            Refresh();
        }

        /// <summary>
        /// Unlocks a locked car whose objectives are all done.
        /// </summary>
        public void Refresh() {
            if (Locked && Objectives.Count > 0 && Objectives.TrueForAll(o => o.IsDone))
                Unlock();
        }

        internal void Unlock() {
            if (_isUnlocked)
                return;
            _isUnlocked = true;
            Unlocked?.Invoke(this);
            _carService.OnCarUnlocked(this);
        }
    }
}
