using System;
using Ixrivan.Engine.Services.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Gui.Element
{
	/// <summary>
	/// Image that takes touch input once its picture has loaded. The erase radius and graphics
	/// device are kept for the erasing work.
	/// </summary>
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
			// With no picture, the control stays without input handling and no touch handlers are
			// attached.
			if (Picture == null)
			{
				return;
			}
			IsHandlingInput = true;
			TouchEvent += _OnTouchEvent;
		}

		private void _OnTouchEvent(Window sender, Touch touch)
		{
		}

		public void Dispose()
		{
		}
	}
}
