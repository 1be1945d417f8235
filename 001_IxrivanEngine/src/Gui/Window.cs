using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Services.Input;

namespace Ixrivan.Engine.Gui
{
    /// <summary>
    /// Base GUI element. It holds child windows and a render node, keeps visibility, enablement,
    /// alpha and color, and raises touch and gesture events.
    /// </summary>
    public class Window
    {
        public delegate void WindowEventHandler(Window window);
        public delegate void TouchEventHandler(Window sender, Touch touch);
        public delegate void GestureEvenHandler(Window sender, GestureEventArgs eventArgs);

        /// <summary>
        /// Protected so subclasses can reach the child list. Readonly keeps the same list for the
        /// window's lifetime.
        /// </summary>
        protected readonly List<Window> _children;
        protected float _alpha;
        protected Color _color;
        protected bool _isEnabled;
        protected bool _isVisible;
        /// <summary>
        /// The parent is held through a WeakReference, so a child keeps no strong reference to its
        /// parent.
        /// </summary>
        private WeakReference _parent;
        /// <summary>
        /// Readonly, so a window keeps one render node for its whole lifetime.
        /// </summary>
        private readonly RenderNode2D _windowRenderNode;
        protected bool _childrenDepthSumDirty;
        protected bool _needReassignDepth;
        protected float _childrenDepthSum;
        /// <summary>
        /// Nodes added with AddRenderNode, with the keys that order them above the window's node
        /// and below its children.
        /// </summary>
        private readonly List<KeyValuePair<RenderNode2D, float>> _renderNodes = new List<KeyValuePair<RenderNode2D, float>>();
        private Vector2 _position;
        private Vector2 _size;
        private Vector2 _anchorPoint;
        private float _scale = 1f;
        private float _rotationInDegrees;
        private int _capturedTouchCount;
        private ILogger _log;

        /// <summary>
        /// Every event starts with an empty delegate, so raising it never needs a null check.
        /// </summary>
        public event WindowEventHandler Shown = delegate { };
        public event WindowEventHandler Hidden = delegate { };

        public string Name { set; get; }
        public IEnumerable<Window> Children { get { return _children; } }
        /// <summary>
        /// Setting the parent moves the window, with its render node, from the old parent's
        /// children to the end of the new one's; null takes it out of its parent.
        /// </summary>
        public Window Parent
        {
            get { return _parent == null ? null : (Window)_parent.Target; }
            set
            {
                var oldParent = Parent;
                if (oldParent == value)
                    return;
                if (oldParent != null)
                {
                    oldParent._children.Remove(this);
                    oldParent._InvalidateChildrenDepth();
                }
                _parent = value == null ? null : new WeakReference(value);
                _windowRenderNode.Parent = value == null ? null : value._windowRenderNode;
                if (value != null)
                {
                    value._children.Add(this);
                    value._InvalidateChildrenDepth();
                }
                _UpdateRenderNodeBounds();
            }
        }

        /// <summary>
        /// The topmost window above this one, or the window itself when it has no parent.
        /// </summary>
        public Window Root { get { var parent = Parent; return parent == null ? this : parent.Root; } }

        public RenderNode2D RenderNode { get { return _windowRenderNode; } }

        /// <summary>
        /// Position of the window's top-left corner in its parent; X, Y, Right and Bottom are its
        /// edges there.
        /// </summary>
        public float X { get { return _position.X; } set { Position = new Vector2(value, _position.Y); } }
        public float Y { get { return _position.Y; } set { Position = new Vector2(_position.X, value); } }
        public float Right { get { return _position.X + Width; } set { X = value - Width; } }
        public float Bottom { get { return _position.Y + Height; } set { Y = value - Height; } }
        public float CenterX { get { return _position.X + Width / 2; } }
        public float CenterY { get { return _position.Y + Height / 2; } }
        public float Width { get { return _size.X; } set { Size = new Vector2(value, _size.Y); } }
        public float Height { get { return _size.Y; } set { Size = new Vector2(_size.X, value); } }
        public Vector2 Position { get { return _position; } set { _position = value; _UpdateRenderNodeBounds(); } }
        public float RotationInDegrees { get { return _rotationInDegrees; } set { _rotationInDegrees = value; _windowRenderNode.RotationInDegrees = value; } }

        /// <summary>
        /// Places the window relative to an edge or the centre of its parent: position is the
        /// offset from the left, top, right or bottom edge, inward, or from the centre.
        /// </summary>
        public void SetPosition(Vector2 position, WindowHAlign hAlign, WindowVAlign vAlign)
        {
            SetPosition(position.X, position.Y, hAlign, vAlign);
        }

        public void SetPosition(float x, float y, WindowHAlign hAlign, WindowVAlign vAlign)
        {
            SetX(x, hAlign);
            SetY(y, vAlign);
        }

        public void SetX(float x, WindowHAlign hAlign)
        {
            var parentWidth = Parent == null ? 0 : Parent.Width;
            switch (hAlign)
            {
                case WindowHAlign.Left: X = x; break;
                case WindowHAlign.Center: X = (parentWidth - Width) / 2 + x; break;
                case WindowHAlign.Right: X = parentWidth - Width - x; break;
            }
        }

        public void SetY(float y, WindowVAlign vAlign)
        {
            var parentHeight = Parent == null ? 0 : Parent.Height;
            switch (vAlign)
            {
                case WindowVAlign.Top: Y = y; break;
                case WindowVAlign.Center: Y = (parentHeight - Height) / 2 + y; break;
                case WindowVAlign.Bottom: Y = parentHeight - Height - y; break;
            }
        }

        public Vector2 Size { get { return _size; } set { _size = value; _UpdateRenderNodeBounds(); OnSizeChanged(); } }

        /// <summary>
        /// Position in fractions of the parent's size: setting it moves the window's top-left
        /// corner there, so (0.5, 0) is the middle of the parent's top edge.
        /// </summary>
        public Vector2 AnchorPoint
        {
            get { return _anchorPoint; }
            set
            {
                _anchorPoint = value;
                Position = Parent == null ? _position : value * Parent.Size;
            }
        }

        /// <summary>
        /// The render node's box is the window's box, its size times Scale.
        /// </summary>
        private void _UpdateRenderNodeBounds()
        {
            _windowRenderNode.LocalBounds = new BoundingBox2D(_position.X, _position.Y, _position.X + _size.X * _scale, _position.Y + _size.Y * _scale);
        }

        /// <summary>
        /// Lays the render node out again at the window's box and scale.
        /// </summary>
        public void ApplyScale()
        {
            _UpdateRenderNodeBounds();
        }

        public Color Color { get { return _color; } set { _color = value; OnColorChanged(); } }

        /// <summary>
        /// A hidden window hides its subtree. Touches reach only visible, enabled windows; a
        /// window that handles input takes the touches pressed inside it.
        /// </summary>
        public bool IsVisible { get { return _isVisible && (Parent == null || Parent.IsVisible); } set { _isVisible = value; _windowRenderNode.IsVisible = value; PropagateIsVisibleChanged(); } }
        public bool IsMultiTouchEnabled { get { return _isMultiTouchEnabled; } set { _isMultiTouchEnabled = value; } }
        public bool IsEnabled { get { return _isEnabled && (Parent == null || Parent.IsEnabled); } set { _isEnabled = value; PropagateIsEnabledChanged(); } }
        public bool IsHandlingInput { get; set; }
        public float Alpha { get { return _alpha; } set { _alpha = value; OnAlphaChanged(); } }
        /// <summary>
        /// Unlike the other setters, Scale is virtual. The window's render node takes the window's
        /// size times the scale.
        /// </summary>
        public virtual float Scale { get { return _scale; } set { _scale = value; _UpdateRenderNodeBounds(); } }
        public float EffectiveAlpha { get { return Parent == null ? _alpha : _alpha * Parent.EffectiveAlpha; } }

        /// <summary>
        /// Logger named after the window's class.
        /// </summary>
        protected ILogger Log { get { return _log ?? (_log = LoggerFactory.CreateLogger(GetType())); } }

        private bool _isMultiTouchEnabled;

        /// <summary>
        /// Holds any caller data. The window neither reads nor types it.
        /// </summary>
        public object Tag { set; get; }

        protected virtual void OnSizeChanged()
        {
        }

        private void PropagateIsVisibleChanged()
        {
            OnIsVisibleChanged();
            foreach (var child in _children.ToArray())
                child.PropagateIsVisibleChanged();
        }

        protected virtual void OnIsVisibleChanged()
        {
        }

        private void PropagateIsEnabledChanged()
        {
            OnIsEnabledChanged();
            foreach (var child in _children.ToArray())
                child.PropagateIsEnabledChanged();
        }

        protected virtual void OnIsEnabledChanged()
        {
        }

        protected virtual void OnAlphaChanged()
        {
        }

        protected virtual void OnColorChanged()
        {
        }

        /// <summary>
        /// Touch and gesture events each come in a Preview variant and a main variant. Both start
        /// with an empty delegate, like Shown and Hidden.
        /// </summary>
        public event TouchEventHandler PreviewTouchEvent = delegate { };
        public event TouchEventHandler TouchEvent = delegate { };
        public event GestureEvenHandler PreviewGestureEvent = delegate { };
        public event GestureEvenHandler GestureEvent = delegate { };

        public Window()
        {
            _children = new List<Window>();
            _windowRenderNode = new RenderNode2D();
            _windowRenderNode.TransformInheritance = TransformInheritance.PositionOnly;
            _windowRenderNode.Tag = this;
            _alpha = 1f;
            _color = Color.White;
            _isEnabled = true;
            _isVisible = true;
            _isMultiTouchEnabled = true;
            _childrenDepthSumDirty = true;
            _needReassignDepth = true;
        }

        public Window(string name)
            : this()
        {
            Name = name;
            _windowRenderNode.Name = name;
        }

        public void AddChild(Window child)
        {
            child.Parent = this;
        }

        /// <summary>
        /// The element becomes a child, as with AddChild.
        /// </summary>
        public void AddElement(Window element)
        {
            AddChild(element);
        }

        public void RemoveChild(Window child)
        {
            if (child.Parent == this)
                child.Parent = null;
        }

        /// <summary>
        /// Draws the window below its siblings.
        /// </summary>
        public void SendToBack()
        {
            var parent = Parent;
            if (parent == null)
                return;
            parent._children.Remove(this);
            parent._children.Insert(0, this);
            parent._InvalidateChildrenDepth();
        }

        /// <summary>
        /// Draws the window above its siblings.
        /// </summary>
        public void BringToFront()
        {
            var parent = Parent;
            if (parent == null)
                return;
            parent._children.Remove(this);
            parent._children.Add(this);
            parent._InvalidateChildrenDepth();
        }

        /// <summary>
        /// Show and Hide tell the UI system's key navigation, which follows the shown menus.
        /// </summary>
        public virtual void Show()
        {
            IsVisible = true;
            Shown(this);
            GE.UiSystem?.NavigationSystem.OnWindowShown(this);
        }

        public virtual void Hide()
        {
            IsVisible = false;
            Hidden(this);
            GE.UiSystem?.NavigationSystem.OnWindowHidden(this);
        }

        public void PlaceInCenterOfParent()
        {
            SetPosition(Vector2.Zero, WindowHAlign.Center, WindowVAlign.Center);
        }

        protected internal virtual void OnPreviewTouchEvent(Touch touch)
        {
            PreviewTouchEvent(this, touch);
        }

        protected internal virtual void OnTouchEvent(Touch touch)
        {
            TouchEvent(this, touch);
        }

        protected internal virtual void OnPreviewGestureEvent(GestureEventArgs gestureEventArgs)
        {
            PreviewGestureEvent(this, gestureEventArgs);
        }

        protected internal virtual void OnGestureEvent(GestureEventArgs gestureEventArgs)
        {
            GestureEvent(this, gestureEventArgs);
        }

        /// <summary>
        /// Called when a touch this window took is released; inside tells whether it was released
        /// over the window.
        /// </summary>
        public virtual void ReleaseTouch(Touch touch, bool inside)
        {
            if (touch.CaptureSource == this)
                touch.CaptureSource = null;
        }

        /// <summary>
        /// Copies the window's own settings; subclasses add theirs.
        /// </summary>
        protected virtual void CloneParamsTo(Window clone)
        {
            clone.Name = Name;
            clone.Tag = Tag;
            clone.Position = Position;
            clone.Size = Size;
            clone.Color = Color;
            clone.Alpha = Alpha;
            clone.IsVisible = _isVisible;
            clone.IsEnabled = _isEnabled;
            clone.IsHandlingInput = IsHandlingInput;
            clone.IsMultiTouchEnabled = IsMultiTouchEnabled;
        }

        /// <summary>
        /// The child of that name, or null.
        /// </summary>
        public Window this[string name] { get { return _children.FirstOrDefault(child => child.Name == name); } }

        /// <summary>
        /// The depths of this subtree and of all above it are assigned again at the root's next
        /// update.
        /// </summary>
        private void _InvalidateChildrenDepth()
        {
            _childrenDepthSumDirty = true;
            _needReassignDepth = true;
            var parent = Parent;
            if (parent != null)
                parent._InvalidateChildrenDepth();
        }

        /// <summary>
        /// Number of depth steps below the window's own: one per render node and per window of
        /// its subtree.
        /// </summary>
        internal float ChildrenDepthSum
        {
            get
            {
                if (_childrenDepthSumDirty)
                {
                    _childrenDepthSum = _renderNodes.Count;
                    foreach (var child in _children)
                        _childrenDepthSum += 1 + child.ChildrenDepthSum;
                    _childrenDepthSumDirty = false;
                }
                return _childrenDepthSum;
            }
        }

        /// <summary>
        /// Gives the window's node this depth, its render nodes the next ones in the order of
        /// their keys, then each child and its subtree the ones after: a later child draws above
        /// an earlier one and every child above its parent.
        /// </summary>
        internal void AssignDepth(float depth)
        {
            _windowRenderNode.Depth = depth;
            foreach (var node in _renderNodes.OrderBy(n => n.Value))
                node.Key.Depth = ++depth;
            foreach (var child in _children)
            {
                child.AssignDepth(++depth);
                depth += child.ChildrenDepthSum;
            }
            _needReassignDepth = false;
        }

        public void ClearChildren()
        {
            foreach (var child in _children.ToArray())
                child.Parent = null;
        }

        /// <summary>
        /// Draws the node with the window, above the nodes added before it.
        /// </summary>
        public void AddRenderNode(RenderNode2D node)
        {
            var index = _renderNodes.FindIndex(n => n.Key == node);
            AddRenderNode(node, index >= 0 ? _renderNodes[index].Value : (_renderNodes.Count == 0 ? 0 : _renderNodes.Max(n => n.Value) + 1));
        }

        /// <summary>
        /// Draws the node with the window; depth orders it among the window's nodes, the
        /// highest on top. The node moves with the window; a node added again keeps one place.
        /// </summary>
        public void AddRenderNode(RenderNode2D node, float depth)
        {
            _renderNodes.RemoveAll(n => n.Key == node);
            _renderNodes.Add(new KeyValuePair<RenderNode2D, float>(node, depth));
            node.TransformInheritance = TransformInheritance.PositionOnly;
            node.Parent = _windowRenderNode;
            _InvalidateChildrenDepth();
        }

        public void RemoveRenderNode(RenderNode2D node)
        {
            if (_renderNodes.RemoveAll(n => n.Key == node) > 0)
            {
                node.Parent = null;
                _InvalidateChildrenDepth();
            }
        }

        /// <summary>
        /// Starts the action on this window; the animation manager plays it.
        /// </summary>
        public void RunAnimationAction(AnimationAction action)
        {
            action.Start(this);
            AnimationManager.Instance.Play(action);
        }

        /// <summary>
        /// Updates the subtree; a root then assigns its depths again if its windows changed.
        /// </summary>
        public virtual void Update(TimeSpan totalGameTime)
        {
            foreach (var child in _children.ToArray())
                child.Update(totalGameTime);
            if (_needReassignDepth && Parent == null)
                AssignDepth(0);
        }

        /// <summary>
        /// Takes the window off the screen: out of its parent, or, for a root, off the GUI.
        /// </summary>
        public void Detach()
        {
            if (Parent != null)
                Parent = null;
            else
                _windowRenderNode.Parent = null;
        }

        /// <summary>
        /// Puts a root back on the GUI, under its render root; its depths are assigned at the next
        /// update.
        /// </summary>
        public void Revive(TimeSpan totalGameTime)
        {
            _windowRenderNode.Parent = GE.UiSystem.RenderRootNode;
            _InvalidateChildrenDepth();
        }

        /// <summary>
        /// Whether the point, in the coordinates of the root's parent (the GUI's), is inside the
        /// window's box.
        /// </summary>
        public bool ContainsPoint(Vector2 point)
        {
            return _windowRenderNode.WorldBounds.Contains(point);
        }

        /// <summary>
        /// Hands a touch to this window's subtree. A press goes to the topmost visible, enabled
        /// window under it that handles input, which takes the touch; its moves and its release
        /// go to that window. Each event passes first as a preview down the windows from this one
        /// to the taker.
        /// </summary>
        internal void SendTouchEvent(Touch touch)
        {
            var target = touch.CaptureSource;
            if (target == null)
            {
                if (touch.State != TouchState.Pressed)
                    return;
                target = _FindTouchTarget(touch.Position);
                if (target == null)
                    return;
                touch.CaptureSource = target;
                target._capturedTouchCount++;
            }

            var path = new List<Window>();
            for (var window = target; window != null && window != Parent; window = window.Parent)
                path.Insert(0, window);
            foreach (var window in path)
                window.OnPreviewTouchEvent(touch);
            if (!touch.IsHandled)
                target.OnTouchEvent(touch);
            if (touch.State == TouchState.Released)
            {
                target._capturedTouchCount--;
                target.ReleaseTouch(touch, target.ContainsPoint(touch.Position) && target.IsVisible && target.IsEnabled);
            }
        }

        private Window _FindTouchTarget(Vector2 point)
        {
            if (!_isVisible || !_isEnabled)
                return null;
            for (var i = _children.Count - 1; i >= 0; i--)
            {
                var target = _children[i]._FindTouchTarget(point);
                if (target != null)
                    return target;
            }
            if (!IsHandlingInput || !ContainsPoint(point) || (!_isMultiTouchEnabled && _capturedTouchCount > 0))
                return null;
            return this;
        }

        public void SetBorder(int lineThickness)
        {
        }
    }
}
