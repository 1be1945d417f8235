using Microsoft.Xna.Framework;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element.SelectButtons;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Services.GameLogic;
using ParkingMania.Platforms.IoC;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Platforms.Profile;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
  /// <summary>
  /// Controls settings. The drag, accelerometer and steering options are radio buttons;
  /// _UpdateVisibility shows only the controls that belong to the chosen mode, such as sensitivity
  /// or wheel degrees.
  /// </summary>
  internal class ControlsMenuWindow : MenuWindowWithSubstrate
  {
    private ControlsRadioButton _dragBtn;
    private ControlsRadioButton _accelBtn;
    private ControlsRadioButton _steerBtn;


    private SlicedButton _handedBtn;
    private Image _handedBtnImage;
    private Label _handedBtnLabel;

    private Window _sensWnd;
    private Button _sensBar;
    private Window _rotWheelDegreesWnd;
    private Image _sensScroll;

    private Image _degreesSliderImage;
    private Button _degreesBtn;
    private Label _label360Degrees;
    private Label _label1080Degrees;

    private Image _manual;
    private Image _automatic;
    private SlicedButton _gearboxBtn;

    public override void OnUnload()
    {
      base.OnUnload();
    }

    #region listeners
    private void _OnShown(Window window)
    {
    }

    private void _UpdateVisibility()
    {
    }

    private void _DragButtonChecked(Window window)
    {
    }

    private void _SteerButtonChecked(Window window)
    {
    }

    private void _AccelButtonChecked(Window window)
    {
    }


    private void _HandButtonClicked(Window window)
    {
    }

    private void _SetupHandedButton()
    {
    }

    private void _GearboxButtonClicked(Window window)
    {
    }

    private void _SetupGearboxButton()
    {
    }
    #endregion //listeners

    #region sens
    /// <summary>
    /// Touches on the bar set the sensitivity.
    /// </summary>
    private void _SensBarTouchEvent(Window sender, Ixrivan.Engine.Services.Input.Touch touch)
    {
    }
    #endregion //sens

    #region degrees
    /// <summary>
    /// Switches the wheel rotation between 360 and 1080 degrees.
    /// </summary>
    private void _OnDegreesBtnClicked(ButtonBase button)
    {
    }

    /// <summary>
    /// When animate is true, _AnimateDegreesSwitch drives the switch over time; otherwise the
    /// slider is set at once.
    /// </summary>
    private void _UpdateDegreesBtn(bool animate)
    {
    }

    private void _AnimateDegreesSwitch(float amount)
    {

    }
    #endregion //degrees
    /// <summary>
    /// Returns null, so this menu offers no item navigation.
    /// </summary>
    public override Window[][] GuiMenuItems
    {
      get { return null; }
    }

    public override Window GuiMenuItem
    {
      get { return null; }
    }
  }
}
