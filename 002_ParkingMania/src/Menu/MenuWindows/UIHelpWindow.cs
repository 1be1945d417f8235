using System.Collections.Generic;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Logic;

namespace ParkingMania.Menu.MenuWindows
{
    public abstract class UIHelpWindow : ClosableModalWindow, IGuiMenu
	{
		static Dictionary<ArrowAlign, AlignPrefs> _alignPrefs = null;
		
	    class AlignPrefs
	    {
	        public int RotationDegrees;
	        public int Offset;

	        public AlignPrefs(int rotationDegrees, int offset)
	        {
	            RotationDegrees = rotationDegrees;
	            Offset = offset;
	        }
	    }

	    protected enum ArrowAlign
	    {
	        Top,
	        Bottom,
	        Left,
	        Right
	    }

		protected ButtonBase _helpButton;

	    const int OFFSET = 10;

	    protected void Init(ArrowAlign align)
	    {
	        Image greenArrow = new AtlasImage("icon_help_arrow.png", new Rectangle(0, 0, 40, 40)); 

	        Rectangle buttonRect = _helpButton.ThisToWorld();

	        greenArrow.LocalX = buttonRect.Center.X;
	        greenArrow.LocalY = buttonRect.Center.Y;

	        greenArrow.SetZIndexRecursive(ZIndex + 1);
	        greenArrow.Angle = _alignPrefs[align].RotationDegrees;
	        greenArrow.UpdateRecursive(0);

	        ResizeBounding(greenArrow);

	        greenArrow.AnchorX(Anchor.Center);
	        greenArrow.AnchorY(Anchor.Middle);

	        switch (align)
	        {
	            case ArrowAlign.Top:
	                greenArrow.LocalY = buttonRect.Y - greenArrow.Height - _alignPrefs[ArrowAlign.Top].Offset ;
	                break;
	            case ArrowAlign.Bottom:
	                greenArrow.LocalY = buttonRect.Bottom + _alignPrefs[ArrowAlign.Bottom].Offset;
	                break;
	            case ArrowAlign.Left:
	                greenArrow.LocalX = buttonRect.X - greenArrow.Width - _alignPrefs[ArrowAlign.Left].Offset;
	                break;
	            case ArrowAlign.Right:
	                greenArrow.LocalX = buttonRect.Right + _alignPrefs[ArrowAlign.Right].Offset;
	                break;
	        }

	        Image highlightsSup = new SlicedImage(new Rectangle(0, 0, buttonRect.Width, buttonRect.Height), "substrate_gray");
            highlightsSup.Alpha = .765f;

	        Image overlayHighlight = new Image("highlight.png", new Rectangle(0, 0, 40, 40));

	        highlightsSup.AddChild(overlayHighlight);
	        highlightsSup.LocalX = buttonRect.X;
	        highlightsSup.LocalY = buttonRect.Y;

	        ResizeBounding(highlightsSup);

	        AddChild(highlightsSup);
	        AddChild(greenArrow);


	        overlayHighlight.LocalX = (highlightsSup.Width - 34)/2;
	        overlayHighlight.LocalY = (highlightsSup.Height - 34) / 2;

            overlayHighlight.EnterAnimation.OnAnimateY = delegate(float y)
	        {
	            overlayHighlight.TopLeftY = y;
	            greenArrow.AnchorY(Anchor.Middle);
	        };
            overlayHighlight.EnterAnimation.OnAnimateX = delegate(float x)
	        {
	            overlayHighlight.TopLeftX = x;
                greenArrow.AnchorX(Anchor.Center);
	        };

	        overlayHighlight.ExitAnimation = null;

	        _helpButton.Clicked += _HelpButtonClicked;
	    }

	    void _HelpButtonClicked(ButtonBase button)
	    {
	        IoC.Resolve<IWindowsQueue>().CloseCurrentModalWindow();
	    }

		Window[][] IGuiMenu.GuiMenuItems
		{
			get
			{
				return new Window[][]
				{
					new Window[]{ _helpButton },
				};
			}
		}

		Window IGuiMenuBase.GuiMenuItem
		{
			get { return _helpButton; }
		}
	}
}
