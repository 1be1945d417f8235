/*
 * One traffic route: the polygon its cars follow, the corner angles, its speed and a queue of
 * prepared car bunches. CreateCarsPool builds one bunch per car data. CreateCar takes a bunch from
 * the front of the queue, FreeCar puts one back, and CanCreateCar tells whether any is waiting.
 * Building each car also advances CurrentTime by the car's period. The TrafficService adds elapsed
 * time to CurrentTime and turns it into how far along the route a new car is placed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Ixrivan.Engine.Attributes;
using Ixrivan.Engine.Components;

using ParkingMania.Parts;
using ParkingMania.Services.Data;

namespace ParkingMania.Services
{
    public class Path : IDisposable
    {
        public string PathPolygonName;
        public int Speed;
        public string Cartype;
        /// <summary>
        /// Corner angles in degrees, indexed like the polygon vertices; Angles[0] is also each
        /// prepared car's starting rotation.
        /// </summary>
        public List<float> Angles;
        /// <summary>
        /// Milliseconds counted toward the next placement; TrafficService adds frame time to it and
        /// resets it to 0 after a placement.
        /// </summary>
        public float CurrentTime;
        /// <summary>
        /// Determines whether the <see cref="ParkingMania.Services.Path"/> is enabled.
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// The path's entity, with the polygon the cars go along.
        /// </summary>
        public PathEntity PathInit;

        /// <summary>
        /// How far the curve round a corner leaves its two sides along them.
        /// </summary>
        public float StartVectorLength = 40;
        public float EndVectorLength = 40;

        public bool CanCreateCar
        {
            // False before CreateCarsPool and while every pooled car is out.
            get { return _carsPool != null && _carsPool.Count > 0; }
        }

        public Path()
        {
        }

        public void CreateCarsPool(ICollection<CarData> carDatas)
        {
            // Only the starting capacity; the queue grows to hold every car data.
            _poolCapacity = 2;
            _carsPool = new Queue<Bunch>(_poolCapacity);
            foreach (var carData in carDatas)                                    
                _carsPool.Enqueue(PrepareTrafficCar(carData));
        }

        /// <summary>
        /// Takes the next car of the pool.
        /// </summary>
        public Bunch CreateCar()
        {
            // Queue.Dequeue throws on an empty queue, so check CanCreateCar first.
            return _carsPool.Dequeue();
        }

        public void FreeCar(Bunch carBunch)
        {
            _carsPool.Enqueue(carBunch);
        }
        
        public void Dispose()
        {
            // Only bunches still in the queue are disposed; cars taken out with CreateCar are not
            // in it.
            if (_carsPool == null)
                return;

            foreach (var bunch in _carsPool)
            {
                bunch.Dispose();
            }
        }
        
        private Bunch PrepareTrafficCar(CarData carData)
        {
            var trafficCarEntity = new LevelEntity();
            trafficCarEntity.Layer = LevelLayer.Main;
            trafficCarEntity.ReplaceParts(
                new Name { Target = carData.Name },
                Placement.ParsePlacement("0,0," + Angles[0].ToString(CultureInfo.InvariantCulture) + "," + carData.BoardSize.ToString()));

            trafficCarEntity.AddParts(carData.TrafficCarData);

            trafficCarEntity.Init();

            var trafficCarBunch = trafficCarEntity.EvalBunch(LevelService.Instance.LevelModel.Space);
            trafficCarBunch.Static = true;
            // The bunch stays static; its physics runs only when the car data is marked dynamic.
            trafficCarBunch.Component<Physics>().IsEnabled = carData.TrafficCarData.IsDynamic;

            // Each prepared car overwrites Cartype, so after the pool is built it holds the code
            // of the last car whose color matched; an unmatched color leaves the previous value.
            switch (carData.Attributes.CarClassColor)
            {
                case "166, 97, 0":
                    Cartype = "SCB";
                    break;
                case "166, 0, 0":
                    Cartype = "SCC";
                    break;
                case "0, 166, 10":
                    Cartype = "SCD";
                    break;
                case "0, 23, 166":
                    Cartype = "SUB";
                    break;
                case "166, 0, 59":
                    Cartype = "SUC";
                    break;
                case "166, 0, 156":
                    Cartype = "SUD";
                    break;
            }

            // TrafficService casts Tag back to CarData when it places the car.
            trafficCarBunch.Tag = carData;
            var period = carData.Period;
            // Only the first car of a route gets RandomizeTime and two periods, the others one:
            // with period 3, CurrentTime is 600 after the first car and 900 after the second.
            trafficCarBunch.RandomizeTime = CurrentTime == 0 ? true : false;
            if (CurrentTime == 0)
                CurrentTime += period * 100f; 
            CurrentTime += period * 100f;

            return trafficCarBunch;
        }

        private int _poolCapacity;
        private Queue<Bunch> _carsPool;
    }
}
