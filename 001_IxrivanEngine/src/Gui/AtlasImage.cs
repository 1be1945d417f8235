using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Gui
{
	/// <summary>
	/// The atlas image contain data image from texture-atlas and method for manipulation with image
	/// </summary>
	public sealed class AtlasImage : IDisposable
	{
		/// <summary>
		/// Creating a new image with texture-atlas
		/// </summary>
		public AtlasImage(Texture2D texture)
		{
			Texture = texture;
			// Uses the whole texture, so the region is its bounds and the size is its pixel size.
			Rectangle = texture.Bounds;
			Width = Rectangle.Width;
			Height = Rectangle.Height;
		}

		/// <summary>
		/// Creating a new image with texture-atlas and geometry
		/// </summary>
		public AtlasImage(Texture2D texture, Rectangle rectangle)
		{
			Texture = texture;
			Rectangle = rectangle;
			Width = Rectangle.Width;
			Height = Rectangle.Height;
		}

		/// <summary>
		/// Creating a new image with texture-atlas
		/// </summary>
		/// <param name="texture">Gets or sets texture of an image</param>
		/// <param name="alphaXOffset">Gets or sets alpha-thikness to X space</param>
		/// <param name="alphaYOffset">Gets or sets alpha-thikness to Y space</param>
		/// <param name="fullWidth">Gets or sets full width</param>
		/// <param name="fullHeight">Gets or sets full height</param>
		public AtlasImage(Texture2D texture, Rectangle innerRectangle, int alphaXOffset, int alphaYOffset, int fullWidth, int fullHeight)
		{
			Texture = texture;
			// The region is the inner part in the texture, while Width and Height report the full
			// size. A 40x30 region cut from a 64x64 frame reports 64x64.
			Rectangle = innerRectangle;
			Width = fullWidth;
			Height = fullHeight;
			_alphaXOffset = alphaXOffset;
			_alphaYOffset = alphaYOffset;
		}

		/// <summary>
		/// Gets or sets texture of an image
		/// </summary>
		public Texture2D Texture { get; private set; }

		public Rectangle Rectangle { get; private set; }
        
		public int Width { get; private set; }

		public int Height { get; private set; }

		internal bool IsTextureOwned { get; set; }

        /// <summary>
        /// Both flipped getters return the stored offsets unchanged.
        /// </summary>
        int AlphaXOffsetFlipped
        {
            get
            {
                return _alphaXOffset;
            }
        }

        int AlphaYOffsetFlipped
        {
            get
            {
                return _alphaYOffset;
            }
        }

        public void Dispose()
        {
            if (IsTextureOwned)
                Texture.Dispose();
        }

		/// <summary>
		/// The offsets stay 0 unless the trimmed-image constructor is used.
		/// </summary>
		int _alphaXOffset;
		int _alphaYOffset;
	}
}
