/*
 * Builds the controls settings menu and keeps it in step with PMApplication.Preferences. Three
 * radio buttons choose the steering type, a hand button flips the controls between hands, and a
 * gearbox button toggles between the standard and the single throttle. Below them sits either the
 * accelerometer sensitivity bar or the 360/1080 degrees switch, depending on the steering type.
 * Every change writes the preference and saves under "controls", and _OnShown reads all
 * preferences back into the widgets each time the menu appears.
 */
using System;
using Microsoft.Xna.Framework;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.Data;
using ParkingMania.Services.GameContent;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
  internal class ControlsMenuWindow : MenuWindowWithSubstrate
  {
    private SlicedRadioButton _dragBtn;
    private SlicedRadioButton _accelBtn;
    private SlicedRadioButton _steerBtn;


    private SlicedButton _handedBtn;
    private Image _handedBtnImage;
    private Label _handedBtnLabel;

    private Window _sensWnd;
    private Button _sensBar;
    private Window _rotWheelDegreesWnd;
    private Image _sensKnob;

    private Image _degreesSliderImage;
    private Button _degreesBtn;
    private Label _label360Degrees;
    private Label _label1080Degrees;

    private Image _manual;
    private Image _automatic;
    private SlicedButton _gearboxBtn;

    /// <summary>
    /// The steering row holds three 520-wide buttons with two 60 gaps, which makes it 1680 wide.
    /// </summary>
    private static readonly Vector2 RADIO_BUTTON_SIZE = new Vector2(520, 260);
    private static readonly Vector2 BUTTON_SIZE = new Vector2(760, 200);
    private static readonly Vector2 SETTING_SIZE = new Vector2(1100, 200);
    private const float CONTROLS_OFFSET = 60;
    /// <summary>
    /// The sensitivity range mapped onto the bar: 0.5 at the left end and 1.5 at the right end.
    /// </summary>
    private const float SENSITIVITY_MIN = 0.5f;
    private const float SENSITIVITY_MAX = 1.5f;
    /// <summary>
    /// How long the knob takes to slide when the degrees switch is clicked.
    /// </summary>
    private const float DEGREES_SWITCH_SECONDS = 0.2f;

    /// <summary>
    /// Where the degrees switch stands: 0 at 360, 1 at 1080.
    /// </summary>
    private float _degreesAmount;

    /// <summary>
    /// The steering types on top, the hand and the gearbox below them, and at the bottom the
    /// setting of the chosen steering: the sensitivity of the accelerometer or the degrees of
    /// the rotating wheel.
    /// </summary>
    public override bool OnLoad()
    {
      base.OnLoad();
      Title = "controls";

      var steering = new Window("Steering");
      steering.Size = new Vector2(3 * RADIO_BUTTON_SIZE.X + 2 * CONTROLS_OFFSET, RADIO_BUTTON_SIZE.Y);
      _workingArea.AddChild(steering);
      steering.SetPosition(0, CONTROLS_OFFSET, WindowHAlign.Center, WindowVAlign.Top);
      _dragBtn = _CreateRadioButton(steering, "controls_drag", "ui/controls_drag.png", 0, _DragButtonChecked);
      _accelBtn = _CreateRadioButton(steering, "controls_accel", "ui/controls_accel.png", 1, _AccelButtonChecked);
      _steerBtn = _CreateRadioButton(steering, "controls_steer", "ui/controls_steer.png", 2, _SteerButtonChecked);

      // The hand and gearbox buttons share one row below the steering row.
      var buttonsY = steering.Bottom + CONTROLS_OFFSET;
      _handedBtn = _CreateButton(WindowHAlign.Left, buttonsY, _HandButtonClicked);
      _handedBtnImage = new Image("ui/controls_right_hand.png");
      _handedBtn.AddChild(_handedBtnImage);
      _handedBtnImage.SetPosition(CONTROLS_OFFSET, 0, WindowHAlign.Left, WindowVAlign.Center);
      _handedBtnLabel = new Label(MenuPresets.Font25, "right_hand");
      _handedBtnLabel.NormalTextColor = Color.White;
      _handedBtn.AddChild(_handedBtnLabel);

      _gearboxBtn = _CreateButton(WindowHAlign.Right, buttonsY, _GearboxButtonClicked);
      _manual = new Image("ui/controls_manual.png");
      _automatic = new Image("ui/controls_automatic.png");
      // Both gearbox images sit on the same spot, and _SetupGearboxButton makes just one of them
      // visible.
      foreach (var image in new[] { _manual, _automatic })
      {
        _gearboxBtn.AddChild(image);
        image.SetPosition(CONTROLS_OFFSET, 0, WindowHAlign.Left, WindowVAlign.Center);
      }
      var gearboxLabel = new Label(MenuPresets.Font25, "gearbox");
      gearboxLabel.NormalTextColor = Color.White;
      _gearboxBtn.AddChild(gearboxLabel);
      gearboxLabel.SetPosition(CONTROLS_OFFSET, 0, WindowHAlign.Right, WindowVAlign.Center);

      // Both setting panels share one Y below the buttons; _UpdateVisibility shows the sensitivity
      // panel for the accelerometer, the degrees panel for the rotating wheel, and neither for
      // dragging.
      var settingY = _gearboxBtn.Bottom + CONTROLS_OFFSET;
      _CreateSensitivity(settingY);
      _CreateDegrees(settingY);
      // Widget states are set on every show rather than at load.
      Shown += _OnShown;
      return true;
    }

    public override void OnUnload()
    {
      base.OnUnload();
    }

    private SlicedRadioButton _CreateRadioButton(Window parent, string text, string image, int column, Action<ToggleButton> checkedHandler)
    {
      var button = new SlicedRadioButton(MenuPresets.SlicedButtonName, MenuPresets.ControlsButtonNormalColor, MenuPresets.ControlsButtonPressedColor,
                                         MenuPresets.ControlsButtonPressedColor, RADIO_BUTTON_SIZE, MenuPresets.SlicedButtonOffset);
      parent.AddChild(button);
      // Columns 0, 1 and 2 step by button width plus gap, giving x = 0, 580 and 1160.
      button.Position = new Vector2(column * (RADIO_BUTTON_SIZE.X + CONTROLS_OFFSET), 0);
      var picture = new Image(image);
      button.AddChild(picture);
      picture.SetPosition(0, MenuPresets.SlicedButtonOffset, WindowHAlign.Center, WindowVAlign.Top);
      var label = new Label(MenuPresets.Font25, text);
      label.NormalTextColor = Color.White;
      button.AddChild(label);
      label.SetPosition(0, MenuPresets.SlicedButtonOffset, WindowHAlign.Center, WindowVAlign.Bottom);
      // Checked stores the steering type; Clicked checks the button again (see
      // _RadioButtonClicked).
      button.Checked += checkedHandler;
      button.Clicked += _RadioButtonClicked;
      return button;
    }

    private SlicedButton _CreateButton(WindowHAlign hAlign, float y, Window.WindowEventHandler clicked)
    {
      var button = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.ControlsButtonNormalColor, MenuPresets.ControlsButtonPressedColor,
                                    BUTTON_SIZE, MenuPresets.SlicedButtonOffset);
      _workingArea.AddChild(button);
      // The offset from the aligned edge makes each button end half a gap from the centre: in a
      // 1800-wide area, 900 − 760 − 30 = 110 from either edge, which leaves a 60 gap in the
      // middle.
      button.SetPosition(_workingArea.Width / 2 - BUTTON_SIZE.X - CONTROLS_OFFSET / 2, 0, hAlign, WindowVAlign.Top);
      // Y is set after SetPosition, replacing its vertical placement.
      button.Y = y;
      button.Clicked += clicked;
      return button;
    }

    /// <summary>
    /// The sensitivity: its name, and the bar whose knob stands at the sensitivity.
    /// </summary>
    private void _CreateSensitivity(float y)
    {
      _sensWnd = new Window("Sensitivity");
      _sensWnd.Size = SETTING_SIZE;
      _workingArea.AddChild(_sensWnd);
      _sensWnd.SetPosition(0, y, WindowHAlign.Center, WindowVAlign.Top);
      var label = new Label(MenuPresets.Font25, "sensitivity");
      label.NormalTextColor = Color.White;
      _sensWnd.AddChild(label);
      label.SetPosition(0, 0, WindowHAlign.Center, WindowVAlign.Top);
      _sensBar = new Button("ui/controls_bar.png", null, "SensitivityBar");
      _sensBar.IsMoving = false;
      // Each touch event on the bar goes to _SensBarTouchEvent.
      _sensBar.TouchEvent += _SensBarTouchEvent;
      _sensWnd.AddChild(_sensBar);
      _sensBar.SetPosition(0, 0, WindowHAlign.Center, WindowVAlign.Bottom);
      _sensKnob = new Image("ui/controls_knob.png");
      // The knob's position is set by _SetSensitivity, not here.
      _sensBar.AddChild(_sensKnob);
    }

    /// <summary>
    /// The degrees of the rotating wheel: a switch between 360 and 1080.
    /// </summary>
    private void _CreateDegrees(float y)
    {
      _rotWheelDegreesWnd = new Window("WheelDegrees");
      _rotWheelDegreesWnd.Size = SETTING_SIZE;
      _workingArea.AddChild(_rotWheelDegreesWnd);
      _rotWheelDegreesWnd.SetPosition(0, y, WindowHAlign.Center, WindowVAlign.Top);
      _degreesSliderImage = new Image("ui/controls_switch.png");
      _rotWheelDegreesWnd.AddChild(_degreesSliderImage);
      _degreesSliderImage.PlaceInCenterOfParent();
      _degreesBtn = new Button("ui/controls_knob.png", null, "DegreesSwitch");
      _degreesBtn.IsMoving = false;
      // Pressed, rather than Clicked, toggles the degrees.
      _degreesBtn.Pressed += _OnDegreesBtnClicked;
      _rotWheelDegreesWnd.AddChild(_degreesBtn);
      _degreesBtn.SetY(0, WindowVAlign.Center);
      _label360Degrees = new Label(MenuPresets.Font28, "360°");
      _rotWheelDegreesWnd.AddChild(_label360Degrees);
      // The offset from the right edge by the centred slider's right edge plus a gap puts the 360
      // label's right edge one gap left of the slider, on the knob's 0 side.
      _label360Degrees.SetPosition(_degreesSliderImage.Right + CONTROLS_OFFSET, 0, WindowHAlign.Right, WindowVAlign.Center);
      _label1080Degrees = new Label(MenuPresets.Font28, "1080°");
      _rotWheelDegreesWnd.AddChild(_label1080Degrees);
      // The same offset measured from the left puts the 1080 label one gap right of the slider, on
      // the knob's 1 side.
      _label1080Degrees.SetPosition(_degreesSliderImage.Right + CONTROLS_OFFSET, 0, WindowHAlign.Left, WindowVAlign.Center);
    }

    #region listeners
    private void _OnShown(Window window)
    {
      var preferences = PMApplication.Preferences;
      _dragBtn.IsChecked = preferences.ControlType == ControlsType.DraggingWheel;
      _accelBtn.IsChecked = preferences.ControlType == ControlsType.Accelerometer;
      _steerBtn.IsChecked = preferences.ControlType == ControlsType.RotatingWheel;
      _SetupHandedButton();
      _SetupGearboxButton();
      _SetSensitivity(preferences.AccelerometerPrecision);
      // Without animation the knob jumps straight to the saved side.
      _UpdateDegreesBtn(false);
      _UpdateVisibility();
    }

    private void _UpdateVisibility()
    {
      var controlType = PMApplication.Preferences.ControlType;
      _sensWnd.IsVisible = controlType == ControlsType.Accelerometer;
      _rotWheelDegreesWnd.IsVisible = controlType == ControlsType.RotatingWheel;
    }

    /// <summary>
    /// A click on the chosen steering leaves it chosen.
    /// </summary>
    private void _RadioButtonClicked(Window window)
    {
      ((ToggleButton)window).IsChecked = true;
    }

    private void _SetControlType(ControlsType controlType)
    {
      PMApplication.Preferences.ControlType = controlType;
      PMApplication.Save("controls");
      // The setting panel follows the new steering type.
      _UpdateVisibility();
    }

    private void _DragButtonChecked(Window window)
    {
      _SetControlType(ControlsType.DraggingWheel);
    }

    private void _SteerButtonChecked(Window window)
    {
      _SetControlType(ControlsType.RotatingWheel);
    }

    private void _AccelButtonChecked(Window window)
    {
      _SetControlType(ControlsType.Accelerometer);
    }


    /// <summary>
    /// Switches the controls between the right and the left hand.
    /// </summary>
    private void _HandButtonClicked(Window window)
    {
      // ControlsFlipped true means the left hand.
      PMApplication.Preferences.ControlsFlipped = !PMApplication.Preferences.ControlsFlipped;
      PMApplication.Save("controls");
      _SetupHandedButton();
    }

    private void _SetupHandedButton()
    {
      var isLeft = PMApplication.Preferences.ControlsFlipped;
      _handedBtnImage.Picture = GE.ImageManager[isLeft ? "ui/controls_left_hand.png" : "ui/controls_right_hand.png"];
      _handedBtnLabel.Text = isLeft ? "left_hand" : "right_hand";
      // Placed again after the text changes, so the new text stays right-aligned.
      _handedBtnLabel.SetPosition(CONTROLS_OFFSET, 0, WindowHAlign.Right, WindowVAlign.Center);
    }

    /// <summary>
    /// The manual gearbox is the standard throttle, with its gears; the automatic one is the
    /// single throttle.
    /// </summary>
    private void _GearboxButtonClicked(Window window)
    {
      var preferences = PMApplication.Preferences;
      // Toggles: Standard becomes Single, and any other value becomes Standard.
      preferences.ThrottleType = preferences.ThrottleType == ThrottleType.Standard ? ThrottleType.Single : ThrottleType.Standard;
      PMApplication.Save("controls");
      _SetupGearboxButton();
    }

    private void _SetupGearboxButton()
    {
      var isManual = PMApplication.Preferences.ThrottleType == ThrottleType.Standard;
      _manual.IsVisible = isManual;
      _automatic.IsVisible = !isManual;
    }
    #endregion //listeners

    #region sens
    private void _SensBarTouchEvent(Window sender, Ixrivan.Engine.Services.Input.Touch touch)
    {
      // The touch's X is measured against the bar's world bounds.
      var bounds = _sensBar.RenderNode.WorldBounds;
      // The fraction across the bar is clamped, so a touch past either end gives 0 or 1; a touch a
      // quarter of the way in gives 0.25, and the sensitivity becomes 0.5 + 0.25 × 1.0 = 0.75.
      var amount = MathHelper.Clamp((touch.Position.X - bounds.MinX) / bounds.Width, 0, 1);
      var sensitivity = MathHelper.Lerp(SENSITIVITY_MIN, SENSITIVITY_MAX, amount);
      PMApplication.Preferences.AccelerometerPrecision = sensitivity;
      _SetSensitivity(sensitivity);
      // The preference changes on every touch event, but the save happens only when the touch is
      // released.
      if (touch.State == Ixrivan.Engine.Services.Input.TouchState.Released)
        PMApplication.Save("controls");
    }

    /// <summary>
    /// The knob stands on the bar where the sensitivity is between its least and its most.
    /// </summary>
    private void _SetSensitivity(float sensitivity)
    {
      // The inverse of the mapping in _SensBarTouchEvent; for example, sensitivity 1.0 gives 0.5.
      var amount = MathHelper.Clamp((sensitivity - SENSITIVITY_MIN) / (SENSITIVITY_MAX - SENSITIVITY_MIN), 0, 1);
      // The knob travels the bar width minus its own width, so at 1 its right edge meets the bar's
      // end; it is centred vertically.
      _sensKnob.Position = new Vector2(amount * (_sensBar.Width - _sensKnob.Width), (_sensBar.Height - _sensKnob.Height) / 2);
    }
    #endregion //sens

    #region degrees
    private void _OnDegreesBtnClicked(ButtonBase button)
    {
      PMApplication.Preferences.IsRotWheel1080Degrees = !PMApplication.Preferences.IsRotWheel1080Degrees;
      PMApplication.Save("controls");
      _UpdateDegreesBtn(true);
    }

    private void _UpdateDegreesBtn(bool animate)
    {
      // 1 stands for the 1080 end and 0 for the 360 end.
      var target = PMApplication.Preferences.IsRotWheel1080Degrees ? 1f : 0f;
      if (!animate)
      {
        _AnimateDegreesSwitch(target);
        return;
      }
      // Tweens from the current _degreesAmount to the target over 0.2 s, passing each value to
      // _AnimateDegreesSwitch.
      new AnimationBase<float>(TimeSpan.FromSeconds(DEGREES_SWITCH_SECONDS), MathHelper.Lerp)
        .AddKeyFrame(KeyTime.FromPercent(0), _degreesAmount)
        .AddKeyFrame(KeyTime.FromPercent(100), target)
        .Play(_AnimateDegreesSwitch);
    }

    /// <summary>
    /// The knob moves from the 360 end of the switch to its 1080 end as amount goes from 0 to 1;
    /// the label of the end it is at lights up.
    /// </summary>
    private void _AnimateDegreesSwitch(float amount)
    {
      _degreesAmount = amount;
      // The knob's X runs from the slider's left edge to its right edge minus the knob's width.
      _degreesBtn.X = _degreesSliderImage.X + amount * (_degreesSliderImage.Width - _degreesBtn.Width);
      // The colours cross-fade: at 0 the 360 label is white and the 1080 label dark, at 1 the
      // reverse, and at 0.5 both show the same mix.
      _label360Degrees.NormalTextColor = Color.Lerp(Color.White, MenuPresets.DarkFontColor, amount);
      _label1080Degrees.NormalTextColor = Color.Lerp(MenuPresets.DarkFontColor, Color.White, amount);
    }
    #endregion //degrees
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
