/*
 * Describes a level object by name: its image, the rectangle of the image to draw, and its
 * category.
 */
using Microsoft.Xna.Framework;

namespace ParkingMania.Services.Data
{
    public class ObjectData
    {
        public string Name;
        public string Image;
        public int ImageRectangleX;
        public int ImageRectangleY;
        public int ImageRectangleWidth;
        public int ImageRectangleHeight;
        public string Category;
    }
}
