using System;
using Ixrivan.Engine;
using ParkingMania.Services.Store;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// Constructor, load, save and objective handling are empty. State changes only through the
    /// property setters.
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
        }

        public string Id { set { _id = value; } }
        public string Name { set { _name = value; } }
        public bool IsUnlocked { set { _isUnlocked = value; } get { return _isUnlocked; } }
        public CarType Type { get { return _type; } private set { _type = value; } }
        public int CarNum { set { _carNum = value; } }
        public ProductId StoreId { set { _storeId = value; } }

        public void OnLoad(ILoader loader) {
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer) {
        }

        public void AddObjective(Objective objective) {
        }

        public void ObjectiveDone(Objective objective) {
        }

        public void Refresh() {
        }
    }
}
