using ParkingMania.Services.GameContent;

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
    }
}
