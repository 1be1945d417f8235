using ParkingMania.Services.GameContent;
using Ixrivan.Engine.Attributes;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;

namespace ParkingMania.Services.Data
{
    /// <summary>
    /// Car definition. Offsets and widths are in pixel units that the physics and rendering code
    /// read.
    /// </summary>
    public class CarData
    {
        public string Name;
        public string Image;
        public int ImageRectangleX;
        public int ImageRectangleY;
        public int ImageRectangleWidth;
        public int ImageRectangleHeight;
        public string DefaultLayer;
        public string Type;
        public string EngineType;
        public int FrontOffset;
        public int FrontWidth;
        public int BackOffset;
        public int BackWidth;
        public int TrailerOffset;
        public int WheelWidth;
        public int WheelHeight;
        public int Speed;
        public bool IsTrailer;
        public CarSubType SubType;
        public CarColor CarColor;

        /// <summary>
        /// The kind of trailer a car pulls, 0 for none; a plane trailer is one kind.
        /// </summary>
        public int TrailerType;

        /// <summary>
        /// The level a car placed in a level belongs to.
        /// </summary>
        public int LevelNum;

        /// <summary>
        /// The size the car is drawn and has in the world.
        /// </summary>
        public Vector2 BoardSize { get { return new Vector2(ImageRectangleWidth, ImageRectangleHeight); } }

        /// <summary>
        /// Where the car's sprite sits from its body.
        /// </summary>
        public Vector2 BoardOffset;

        /// <summary>
        /// The placement of the car's body in its own frame.
        /// </summary>
        [JsonIgnore]
        public ParkingMania.Services.Data.LevelEntity CapsuleEntity
        {
            get
            {
                if (_capsuleEntity == null)
                {
                    _capsuleEntity = new LevelEntity();
                    _capsuleEntity.Init();
                }
                return _capsuleEntity;
            }
        }

        private LevelEntity _capsuleEntity;

        /// <summary>
        /// How the car drives in the street traffic, and the seconds between two of its kind there.
        /// </summary>
        public StreetTrafficData TrafficCarData = new StreetTrafficData();

        public float Period = 3;

        public CarAttributes Attributes = new CarAttributes();
    }
}
