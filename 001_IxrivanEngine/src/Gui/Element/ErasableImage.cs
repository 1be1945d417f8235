/*
 * Lets the user wipe pixels out of an image by touch. The constructor attaches the touch handler
 * only when the base class resolved a picture. The first touch while IsErasable is set copies the
 * picture's atlas region into a private texture, through _CopyPicture. After that, each touch
 * clears an elliptical patch of the pixel buffer, uploads the buffer and reports the erased
 * fraction. _data, _erasedCount and _texture are shared by the handler, the copy and Dispose.
 */
using System;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Gui.Element
{
	public class ErasableImage : Image, IDisposable
	{

		public event Action<Window> ImageErased = delegate { };

		public event Action<Window, float> EraseProgressChanged = delegate { };

		public bool IsErasable { get; set; }

		private int _eraseRadius;
		private uint[] _data;
		private static uint _standartColor = 0;
		private GraphicsDevice _graphicDevice;


		public ErasableImage(string imageName, int radius, GraphicsDevice graphicsDevice, string name = "") : base(imageName, name)
		{
			_eraseRadius = radius;
			_graphicDevice = graphicsDevice;
			// With no picture, input handling stays off and no handler is attached, so this image
			// never erases.
			if (Picture == null)
			{
				return;
			}
			IsHandlingInput = true;
			TouchEvent += _OnTouchEvent;
		}

		/// <summary>
		/// A touch over an erasable image clears the picture's pixels within the erase radius of
		/// it. The image first takes its own copy of the picture, so the atlas stays whole.
		/// </summary>
		private void _OnTouchEvent(Window sender, Touch touch)
		{
			if (!IsErasable || Picture == null || touch.State == TouchState.Released)
			{
				return;
			}
			if (_data == null)
			{
				_CopyPicture();
			}
			var bounds = RenderNode.WorldBounds;
			// The scale turns world units into texture pixels. A 200-pixel picture shown 100 units
			// wide gives scale 2, so a touch 30 units from the left edge lands on pixel 60 and a
			// radius of 10 covers 20 pixels.
			var scaleX = Picture.Width / bounds.Width;
			var scaleY = Picture.Height / bounds.Height;
			var centerX = (touch.Position.X - bounds.MinX) * scaleX;
			var centerY = (touch.Position.Y - bounds.MinY) * scaleY;
			var radiusX = _eraseRadius * scaleX;
			var radiusY = _eraseRadius * scaleY;
			var changed = false;
			for (var y = Math.Max(0, (int)(centerY - radiusY)); y < Math.Min(Picture.Height, (int)(centerY + radiusY) + 1); y++)
			{
				for (var x = Math.Max(0, (int)(centerX - radiusX)); x < Math.Min(Picture.Width, (int)(centerX + radiusX) + 1); x++)
				{
					// Pixel centres (x + 0.5) are divided by the radii, so a squared sum of at
					// most 1 lies inside the ellipse. With centre 10 and radius 4, pixel 13 gives
					// dx = 0.875.
					var dx = (x + 0.5f - centerX) / radiusX;
					var dy = (y + 0.5f - centerY) / radiusY;
					// Pixels already at the cleared value are skipped, so _erasedCount counts each
					// pixel once and can reach _data.Length exactly.
					if (dx * dx + dy * dy <= 1 && _data[y * Picture.Width + x] != _standartColor)
					{
						_data[y * Picture.Width + x] = _standartColor;
						_erasedCount++;
						changed = true;
					}
				}
			}
			if (!changed)
			{
				return;
			}
			// Picture now refers to the private copy, so this upload leaves the atlas texture
			// alone.
			Picture.Texture.SetData(_data);
			EraseProgressChanged(this, (float)_erasedCount / _data.Length);
			if (_erasedCount == _data.Length)
			{
				ImageErased(this);
			}
		}

		/// <summary>
		/// Puts a texture of the picture's own pixels in its place.
		/// </summary>
		private void _CopyPicture()
		{
			var source = Picture;
			// The buffer is sized from the atlas region, and the new texture has the same size.
			// Picture.Width therefore matches the row length used by y * Picture.Width + x.
			_data = new uint[source.Rectangle.Width * source.Rectangle.Height];
			source.Texture.GetData(0, source.Rectangle, _data, 0, _data.Length);
			_erasedCount = 0;
			// Pixels that already hold the cleared value count as erased from the start, so
			// progress does not begin at zero for such pictures.
			foreach (var pixel in _data)
			{
				if (pixel == _standartColor)
				{
					_erasedCount++;
				}
			}
			var texture = new Texture2D(_graphicDevice, source.Rectangle.Width, source.Rectangle.Height);
			texture.SetData(_data);
			_texture = texture;
			Picture = new AtlasImage(texture);
		}

		/// <summary>
		/// Frees the copy of the picture the erasing made.
		/// </summary>
		public void Dispose()
		{
			if (_texture != null)
			{
				_texture.Dispose();
				_texture = null;
			}
		}

		private int _erasedCount;
		private Texture2D _texture;
	}
}
