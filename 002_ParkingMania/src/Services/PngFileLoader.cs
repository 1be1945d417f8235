using System;
using System.IO;
using StbImageSharp;

namespace ParkingMania.Services
{
    /// <summary>
    /// Reads a picture file into its pixels, four bytes a pixel (red, green, blue, alpha).
    /// </summary>
    public static class PngFileLoader
    {
        public static void Load(Stream stream, out UInt32 width, out UInt32 height, out byte[] rgbaBytes)
        {
            var image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
            width = (UInt32)image.Width;
            height = (UInt32)image.Height;
            rgbaBytes = image.Data;
        }
    }
}
