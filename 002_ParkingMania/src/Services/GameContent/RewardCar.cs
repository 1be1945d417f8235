/*
 * Gives one car. Amount is always 1, the picture name comes from the car's name, and Give unlocks
 * the car and counts it in the saved game stats.
 */
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Render2D;
using Fuse;
using ParkingMania.Services.Data;
using ParkingMania.Services.SaveGame;
using ParkingMania.States.Game;
using ParkingMania.States.MapMenu;
using System;

namespace ParkingMania.Services.GameContent
{
    public class RewardCar : Reward
    {
        private Car _car;

        private RewardCar()
        {

        }

        public RewardCar(Car car)
        {
            Amount = 1;
            // MultiplayerReward builds the car's name text key from this PictureName.
            PictureName = car.Name + "_valera";
            Type = RewardType.Car;
            _car = car;
        }

        protected override Reward _CreateClone()
        {
            return new RewardCar();
        }

        public override void Give()
        {
            GCS.CarService.UnlockCar(_car);
            PMApplication.GameStats.TotalRewardCarsCollected++;
            PMApplication.GameStats.Save();
        }

        protected override void _CloneParamsTo(Reward clone)
        {
            // The clone refers to the same Car object as the source.
            base._CloneParamsTo(clone);
            (clone as RewardCar)._car = _car;
        }
    }
}
