/*
 * Turns a sideways drag along a bar into a steering value from -1 to 1 for WheelValueChanged
 * listeners. InitControl builds the bar and its knob in the given parent, works out how far the
 * knob can slide, and hooks the bar's touch events; the control starts disabled. While it is
 * enabled, each bar touch event that is neither a press nor a release moves the knob under the
 * finger and sends the knob's offset from the centre. Update then tilts the knob by that value.
 * Buttons passed to RecaptureTouchFromButton can also hand a press to the control, and Dispose
 * unhooks all these handlers.
 */
using System;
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
    public class SteeringWheel : CarInputController.IWheelControl, IDisposable
    {

        #region Data Members
            private Action<float> _valueChanged;
            public event Action<float> WheelValueChanged
            {
                add { _valueChanged += value; }
                remove { _valueChanged -= value; }
            }

            private Touch _capturedTouch;

            /// <summary>
            /// Limits on the finger's X relative to the parent; the knob's right edge follows the
            /// finger between them.
            /// </summary>
            private float _dragWheelMin;
            private float _dragWheelMax;

            private Element.Image _bar;
            public Element.Image Wheel { private set; get; }
            
            private Window _parent;

            public bool IsPressed { get; private set; }

            /// <summary>
            /// The last value, from -1 to 1; Update tilts the knob by it.
            /// </summary>
            private float _value;
            private bool _isEnabled;
            
            private List<Element.Button> _buttonsToRecaptureTouchFrom;
            
            private bool _isFlipped;
        #endregion    

        #region Init & Dispose
            public void InitControl(Window parent)
            {
                _bar = new Element.Image() { Position = Vector2.Zero,
                                             Picture = GE.ImageManager["controls/wheel/wheel_bar"],
                                             FixedSize = CarInputController.TouchSize * new Vector2(1.9f, 0.45f),
                                             Parent = parent };

                Wheel = new Element.Image() { Position = Vector2.Zero,
                                               Picture = GE.ImageManager["controls/wheel/wheel"],
                                               FixedSize = CarInputController.TouchSize * new Vector2(0.45f, 0.45f),
                                               Parent = parent };

                // Must come after the bar and the knob are built, since it reads their sizes.
                _CalcMinMax();
                _parent = parent;
                _bar.TouchEvent += _OnTouchEvent;
                _bar.IsHandlingInput = true;
                // Starts disabled: the knob is centred and touches are ignored.
                IsEnabled = false;
                // Created after IsEnabled, so RecaptureTouchFromButton works only once InitControl
                // has run.
                _buttonsToRecaptureTouchFrom = new List<Element.Button>();
                IsFlipped = PMApplication.Preferences.ControlsFlipped;
            }

            public void Dispose()
            {
                _bar.TouchEvent -= _OnTouchEvent;
                foreach (Element.Button button in _buttonsToRecaptureTouchFrom)
                {
                    button.PreviewTouchEvent -= _OnOtherButtonPreviewTouchEvent;
                }
                // we don't recycle our element as our parent (Window) is disposed by us later
            }

            private void _CalcMinMax()
            {
                // With a touch size of 100 by 100, the bar is 190 wide and the knob 45, which
                // gives limits of 49 and 186.
                _dragWheelMin = 4 + Wheel.Size.X;
                _dragWheelMax = _bar.Size.X - 4;
            }
            
            public void RecaptureTouchFromButton(Element.Button button)
            {
                button.PreviewTouchEvent += _OnOtherButtonPreviewTouchEvent;
                _buttonsToRecaptureTouchFrom.Add(button);
                // note that we don't recycle the buttons as dispose occurs when we create it
            }
        #endregion

        #region UI Handlers
            private void _OnOtherButtonPreviewTouchEvent(Window sender, Touch touch)
            {
                // A release from a registered button drops the capture before the other checks,
                // even while the control is disabled.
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
                // A press on a registered button is taken only while the control is enabled and
                // holds no touch.
                if (touch.State == TouchState.Pressed)
                {
                    _capturedTouch = touch;
                    IsPressed = true;
                }
            }

            private void _OnTouchEvent(Window sender, Touch touch)
            {
                if (_isEnabled == false)
                {
                    return;
                }
                
                if (touch.State == TouchState.Pressed) //Make sure an enabled window does not capture the input
                {
                    // A press captures the touch without moving the knob; only later events move
                    // it.
                    _capturedTouch = touch;
                    IsPressed = true;
                    return;
                }
                
                if (touch.State == TouchState.Released)
                {
                    _capturedTouch = null;
                    IsPressed = false;
                    return;
                }
                
                
                // Example with the sizes above: a finger at 186 puts the knob's left edge at 141,
                // and a finger at 49 puts it at 4, so the knob always stays 4 inside each end of
                // the bar.
                Wheel.Position = new Vector2(MathHelper.Clamp(touch.Position.X - _parent.RenderNode.WorldBounds.MinX, _dragWheelMin, _dragWheelMax) - Wheel.Size.X, Wheel.Position.Y);
                // The knob's centre from the bar's centre, over the way it can go: -1 to 1.
                _value = (Wheel.Position.X + Wheel.Size.X / 2 - _bar.Size.X / 2) / ((_dragWheelMax - _dragWheelMin) / 2);
                
                // Worked through: a left edge of 141 gives (141 + 22.5 - 95) / 68.5 = 1, a left
                // edge of 4 gives -1, and 72.5 gives 0.
                UpdateUIControl(_value);
            }
            
            public bool IsEnabled 
            {
                set
                {
                    _isEnabled = value;
                
                    if (_isEnabled == false)
                    {
                        _capturedTouch = null;
                        // Disabling snaps the knob back to the middle. No value is sent here.
                        Wheel.Position = new Vector2((_bar.Size.X - Wheel.Size.X) / 2, 0);
                        _value = 0;
                    }
                }
            }
            
            public bool IsFlipped 
            {
                set 
                {
                    _isFlipped = value;
                
                    // Recomputes the drag range, which depends only on the bar and knob sizes.
                    _CalcMinMax();
                }
            }
        
            public void UpdateUIControl(float currentWheelAngle)
            {
                if (_valueChanged != null)
                {
                    // Sent unchanged, already in the range -1 to 1.
                    _valueChanged(currentWheelAngle);
                }
            }

            public void Update(TimeSpan elapsed)
            {
                if (Wheel != null)
                {
                    // Both directions tilt the knob the same way, by up to 15.75 degrees, more the
                    // farther it is from the centre.
                    Wheel.RotationInDegrees = -Math.Abs((_value * 15.75f));
                }
            }
        #endregion
    }
}
