using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Geometry;
using Helpers;
using Ixrivan.Engine.Services.Input;
using System.Collections.Generic;
using ParkingMania.Services.Data;

namespace ParkingMania.Services.Controls
{
    /// <summary>
    /// Horizontal slider wheel. A knob image slides along a bar and its X offset is reported as the
    /// steering value.
    /// </summary>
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

            private float _dragWheelMin;
            private float _dragWheelMax;

            private Element.Image _bar;
            public Element.Image Wheel { private set; get; }
            
            private Window _parent;

            public bool IsPressed { get; private set; }

            private float _value;
            private bool _isEnabled;
            
            private List<Element.Button> _buttonsToRecaptureTouchFrom;
            
            private bool _isFlipped;
        #endregion    

        #region Init & Dispose
            public void InitControl(Window parent)
            {
                _bar = new Element.Image() { Position = new Point(0, 0),
                                             Size = Manager.TouchSize * 0.95f,
                                             Texture = Manager.Resource.GetTexture("controls/wheel/wheel_bar"),
                                             Parent = parent };

                Wheel = new Element.Image() { Position = new Point(0, 0),
                                               Size = Manager.TouchSize * new Point(1.8f, 0.45f),
                                               Texture = Manager.Resource.GetTexture("controls/wheel/wheel"),
                                               Parent = parent };

                // Wheel and _bar must exist before the limits are computed.
                _CalcMinMax();
                _parent = parent;
                _bar.TouchEvent += _OnTouchEvent;
                IsEnabled = false;
                _buttonsToRecaptureTouchFrom = new List<Element.Button>();
                // This needs _parent and the computed limits, so it has to run last.
                IsFlipped = Manager.Instance.GetService<GamePreferences>().ControlsFlipped;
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
                // The limits are expressed in the knob's right-edge coordinates, because the touch
                // X is clamped and then Size.X is subtracted.
                _dragWheelMin = Math.Abs(Wheel.Position.X + 4) + Wheel.Size.X;
                _dragWheelMax = (_bar.SizeOutOfParent.X - (Wheel.Position.X - 4)) + Wheel.Size.X;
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
                if (touch.End || touch.Canceled)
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
                if (touch.Type == Touch.TouchType.Down)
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
                
                // Capture only here. Steering starts with the touch's next event.
                if (touch.BeganHere) //Make sure an enabled window does not capture the input
                {
                    _capturedTouch = touch;
                    return;
                }
                
                if (touch.End || touch.Canceled || touch.Position * -1 > Manager.Render2D.CalcBounds().RightTop)
                {
                    _capturedTouch = null;
                    IsPressed = false;
                    return;
                }
                
                
                // The knob's right edge follows the finger, clamped to the bar. When flipped, min
                // and max are swapped, so the clamp bounds are reversed.
                Wheel.Position = new Point((float)MathHelper.Clamp(touch.Position.X, _dragWheelMin, _dragWheelMax) - Wheel.Size.X, Wheel.Position.Y);
                // Flipped values add the knob width and are negated, so their range and sign
                // differ from the unflipped case.
                _value = _isFlipped ? (Wheel.Position.X + Manager.TouchScale + Wheel.Size.X) * -1: (Wheel.Position.X + Manager.TouchScale);
                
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
                        // Disabling snaps the knob back to the origin. No value is sent here.
                        Wheel.Position =  new Point(0, 0);
                        _value = 0;
                    }
                }
            }
            
            public bool IsFlipped 
            {
                set 
                {
                    _isFlipped = value;
                
                    // The limits are recomputed from the current knob position before any swap, so
                    // flipping twice does not leave them swapped.
                    _CalcMinMax();
                    
                    if (_isFlipped)
                    {
                        float cacheWheelMax = _dragWheelMax;
                        _dragWheelMax = _dragWheelMin;
                        _dragWheelMin = cacheWheelMax;
                
                        _bar.FlipPoint = new Point(_parent.Position + (_parent.Size / 2));
                    }
                    else
                    {
                        _bar.RemoveFlipPoint();
                    }
                }
            }
        
            public void UpdateUIControl(float currentWheelAngle)
            {
                if (_valueChanged != null)
                {
                    _valueChanged(currentWheelAngle);
                }
            }

            public void Update(TimeSpan elapsed)
            {
                if (Wheel != null)
                {
                    // The knob tilts one way only, by 15.75 times the size of the value, whichever
                    // direction it is steered.
                    Wheel.Rotation = -Math.Abs((_value * 15.75f));
                }
            }
        #endregion
    }
}
