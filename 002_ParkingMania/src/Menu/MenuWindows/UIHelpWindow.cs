/*
 * Base of help overlays that point at one button: a subclass sets _helpButton, then calls Init
 * with a side, which adds a grey highlight over the button and an arrow beside it on that side.
 * Clicking the help button closes the overlay, and the GUI menu items hold only that button.
 */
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
		/// <summary>
		/// Filled once by the static constructor; every side uses the same OFFSET gap and differs
		/// only in rotation.
		/// </summary>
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

		/// <summary>
		/// Must be set before Init, which reads its bounds and subscribes to its Clicked.
		/// </summary>
		protected ButtonBase _helpButton;

	    const int OFFSET = 10;

	    /// <summary>
	    /// The arrow points at the help button from the side of the alignment.
	    /// </summary>
	    static UIHelpWindow()
	    {
	        _alignPrefs = new Dictionary<ArrowAlign, AlignPrefs>
	        {
	            { ArrowAlign.Top, new AlignPrefs(180, OFFSET) },
	            { ArrowAlign.Bottom, new AlignPrefs(0, OFFSET) },
	            { ArrowAlign.Left, new AlignPrefs(90, OFFSET) },
	            { ArrowAlign.Right, new AlignPrefs(270, OFFSET) }
	        };
	    }

	    protected void Init(ArrowAlign align)
	    {
	        Image greenArrow = new Image("icon_help_arrow.png");

	        var bounds = _helpButton.RenderNode.WorldBounds;
	        // World bounds are truncated to whole pixels here.
	        Rectangle buttonRect = new Rectangle((int)bounds.MinX, (int)bounds.MinY, (int)bounds.Width, (int)bounds.Height);

	        // The arrow is first centred on the button; the switch then moves it along one axis
	        // only, so it stays centred on the other.
	        greenArrow.X = buttonRect.Center.X - greenArrow.Width / 2;
	        greenArrow.Y = buttonRect.Center.Y - greenArrow.Height / 2;

	        greenArrow.RotationInDegrees = _alignPrefs[align].RotationDegrees;

	        // E.g. a button at (100, 200) of 80×40 and a 30×30 arrow: Top gives X = 140 − 15 = 125
	        // and Y = 200 − 30 − 10 = 160.
	        switch (align)
	        {
	            case ArrowAlign.Top:
	                greenArrow.Y = buttonRect.Y - greenArrow.Height - _alignPrefs[ArrowAlign.Top].Offset ;
	                break;
	            case ArrowAlign.Bottom:
	                greenArrow.Y = buttonRect.Bottom + _alignPrefs[ArrowAlign.Bottom].Offset;
	                break;
	            case ArrowAlign.Left:
	                greenArrow.X = buttonRect.X - greenArrow.Width - _alignPrefs[ArrowAlign.Left].Offset;
	                break;
	            case ArrowAlign.Right:
	                greenArrow.X = buttonRect.Right + _alignPrefs[ArrowAlign.Right].Offset;
	                break;
	        }

	        var highlightsSup = new SlicedImage(MenuPresets.SlicedButtonName, new Vector2(buttonRect.Width, buttonRect.Height), MenuPresets.SlicedButtonOffset, Color.Gray);
            highlightsSup.Size = new Vector2(buttonRect.Width, buttonRect.Height);
            // The grey plate is drawn at about three quarters opacity over the button.
            highlightsSup.Alpha = .765f;

	        Image overlayHighlight = new Image("highlight.png");

	        highlightsSup.AddChild(overlayHighlight);
	        highlightsSup.X = buttonRect.X;
	        highlightsSup.Y = buttonRect.Y;

	        AddChild(highlightsSup);
	        AddChild(greenArrow);


	        // Centres the highlight picture within the plate.
	        overlayHighlight.X = (highlightsSup.Width - overlayHighlight.Width)/2;
	        overlayHighlight.Y = (highlightsSup.Height - overlayHighlight.Height) / 2;

	        _helpButton.Clicked += _HelpButtonClicked;
	    }

	    void _HelpButtonClicked(Window button)
	    {
	        Close();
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
