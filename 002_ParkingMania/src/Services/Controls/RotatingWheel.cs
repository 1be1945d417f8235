/*
 * Turns touch drags on a round wheel image into a steering value from -1 to 1. Touch events on the
 * wheel's window set a target angle, and each Update eases the current angle toward that target,
 * turns the image, and sends the angle divided by the maximum angle to listeners. InitControl must
 * run first: it builds the image inside the given window, hooks the touch handler and sets the
 * angle range from the preferences. Buttons passed to RecaptureTouchFromButton can also hand their
 * presses to the wheel, and Dispose unhooks all these handlers.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Services.Input;
using System.Collections.Generic;
using ParkingMania.Services.Data;
using Ixrivan.Engine;
using ParkingMania.States.MapMenu;
using Element = Ixrivan.Engine.Gui.Element;

namespace ParkingMania.Services.Controls
{
    public partial class RotatingWheel : CarInputController.IWheelControl, IDisposable
    {
        public RotatingWheel() { }
        
        #region Data Members
            private Action<float> _valueChanged;
            public event Action<float> WheelValueChanged
            {
                add { _valueChanged += value; }
                remove { _valueChanged -= value; }
            }
            
            private Touch _capturedTouch;
            
            /// <summary>
            /// Radians each way from centre; the value sent is _angle divided by this, so it runs
            /// from -1 to 1.
            /// </summary>
            private float _maxAngle;
            /// <summary>
            /// _angle is where the wheel is drawn and _targetAngle is where the finger asks it to
            /// be; Update moves the first toward the second.
            /// </summary>
            private float _angle;
            private float _targetAngle;

            private Window _rotWheelControl;
            public bool IsPressed { get; private set; }
            public Element.Image Image { private set; get; }
            private bool _isEnabled;
            
            private bool _isFlipped;
        #endregion    

        #region Init & Dispose
            public void InitControl(Ixrivan.Engine.Gui.Window rotWheelControl)
            {
                // Created here, so RecaptureTouchFromButton and Dispose need InitControl to have
                // run first.
                _buttonsToRecaptureTouchFrom = new List<Element.Button>();
                _rotWheelControl = rotWheelControl;
                Image = new Element.Image() { Picture = GE.ImageManager["controls/baseWheel"],
                                              Position = Vector2.Zero,
                                              FixedSize = _rotWheelControl.Size,
                                            
                                              Parent = _rotWheelControl };
                
                _rotWheelControl.TouchEvent += RotWheelTouchEvent;
                _rotWheelControl.IsHandlingInput = true;
                // The wheel starts disabled and ignores its own touches until IsEnabled is set to
                // true.
                IsEnabled = false;

                // 3π/4 is 135 degrees each way.
                _maxAngle = MathHelper.Pi * 3 / 4; // = 6 * PI / 8
                // The 1080 degree wheel turns one and a half times each way.
                if (PMApplication.Preferences.IsRotWheel1080Degrees)
                    _maxAngle = MathHelper.Pi * 3;
                _angle = 0;
                IsFlipped = PMApplication.Preferences.ControlsFlipped;
                _targetAngle = _angle;
            }

            public void Reset()
            {
                _angle = 0;
                UpdateUIControl(0);
            }

            private List<Element.Button> _buttonsToRecaptureTouchFrom;
            public void RecaptureTouchFromButton(Element.Button button)
            {
                button.PreviewTouchEvent += _OnOtherButtonPreviewTouchEvent;
                _buttonsToRecaptureTouchFrom.Add(button);
                // note that we don't recycle the buttons as dispose occurs when we create it
            }

            public void Dispose()
            {
                _rotWheelControl.TouchEvent -= RotWheelTouchEvent;
                foreach (Element.Button button in _buttonsToRecaptureTouchFrom)
                {
                    button.PreviewTouchEvent -= _OnOtherButtonPreviewTouchEvent;
                }
                // we don't recycle our element as our parent (WheelControl) is disposed by us later
            }
        #endregion

        #region UI Handlers
            private void _OnOtherButtonPreviewTouchEvent(Window sender, Touch touch)
            {
                // A release from any registered button drops the capture before the other checks,
                // even while the wheel is disabled.
                if (touch.State == TouchState.Released)
                {
                    _capturedTouch = null;
                    IsPressed = false;
                    return;
                }
                if (_isEnabled == false)
                {
                    return;
                }
                if (_capturedTouch != null)
                {
                    // loss control to another touch down event if thisTouch:End or thisTouch:Canceled
                    return;
                }
                // A press on a registered button is taken only while the wheel is enabled and
                // holds no touch.
                if (touch.State == TouchState.Pressed)
                {
                    _capturedTouch = touch;
                    IsPressed = true;
                }
            }

            private void RotWheelTouchEvent (Window sender, Touch touch)
            {
                if (_isEnabled == false)
                {
                    return;
                }
                // A press captures the touch and starts the grab from it; the angle changes only
                // on later events.
                if (touch.State == TouchState.Pressed)
                {
                    _capturedTouch = touch;
                    IsPressed = true;
                    _Grab(touch);
                    return;
                }
                if (touch.State == TouchState.Released)
                {
                    _capturedTouch = null;
                    IsPressed = false;
                    return;
                }
                // Every event that is neither a press nor a release sets a new target through
                // CalcAngle.
                _targetAngle = CalcAngle(touch);
            }
            
            public void Update (TimeSpan elapsed)
            {
                // The target is clamped here, not when it is set.
                _targetAngle = Math.Max(-_maxAngle, Math.Min(_maxAngle, _targetAngle));
                // Closes a hundredth of the gap per millisecond: in a 16 ms frame, moving from 0
                // toward 1.0, the angle reaches 0.16.
                _angle += (_targetAngle - _angle) / 100.0f * (float)elapsed.TotalMilliseconds;
                UpdateUIControl(_angle);
            }

            public bool IsEnabled
            {
                set
                {
                    _isEnabled = value;
                    if (_isEnabled == false)
                    {
                        // Disabling the wheel puts the angle at 0 and sends 0 at once.
                        Reset();
                    }
                }
            }
            
            public bool IsFlipped 
            {
                set
                {
                    _isFlipped = value;
                
                }
            }
            
            public void UpdateUIControl (float currentWheelAngle)
            {
                _TurnImage(currentWheelAngle);

                if (_valueChanged != null)
                {
                    // With the 135 degree range, an angle of 3π/8 sends 0.5.
                    _valueChanged(currentWheelAngle / _maxAngle);
                }
            }
        #endregion
    }
}
