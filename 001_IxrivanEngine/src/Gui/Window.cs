using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Ixrivan.Engine.Animation;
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
        private float _alpha;
        private Color _color;
        private bool _isEnabled;
        private bool _isVisible;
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
        /// Every event starts with an empty delegate, so raising it never needs a null check.
        /// </summary>
        public event WindowEventHandler Shown = delegate { };
        public event WindowEventHandler Hidden = delegate { };

        public string Name { set; get; }
        public IEnumerable<Window> Children { get { return null; } }
        public Window Parent { set { } }

        public Window Root { get { return null; } }

        public RenderNode2D RenderNode { get { return null; } }

        public float X { set { } }
        public float Y { set { } }
        public float Right { set { } }
        public float Bottom { set { } }
        public float CenterX { get { return 0; } }
        public float CenterY { get { return 0; } }
        public float Width { set { } }
        public float Height { set { } }
        public Vector2 Position { set { } }
        public float RotationInDegrees { set { } }

        public void SetPosition(Vector2 position, WindowHAlign hAlign, WindowVAlign vAlign)
        {
        }

        public void SetPosition(float x, float y, WindowHAlign hAlign, WindowVAlign vAlign)
        {
        }

        public void SetX(float x, WindowHAlign hAlign)
        {
        }

        public void SetY(float y, WindowVAlign vAlign)
        {
        }

        public Vector2 Size { set { } }

        private void _UpdateRenderNodePosition()
        {
        }

        public Color Color { set { } }

        public bool IsVisible { set { } }
        public bool IsMultiTouchEnabled { set { } }
        public bool IsEnabled { set { } }
        public float Alpha { set { } }
        /// <summary>
        /// Unlike the other setters, Scale is virtual. It passes the value straight to the render
        /// node's Scale.
        /// </summary>
        public virtual float Scale { set { _windowRenderNode.Scale = value; } }
        public float EffectiveAlpha { get { return 0; } }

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
        }

        protected virtual void OnIsVisibleChanged()
        {
        }

        private void PropagateIsEnabledChanged()
        {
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
        }

        public Window(string name)
        {
        }

        public void AddChild(Window child)
        {
        }

        public void SendToBack()
        {
        }

        public void BringToFront()
        {
        }

        public virtual void Show()
        {
        }

        public virtual void Hide()
        {
        }

        public void PlaceInCenterOfParent()
        {
        }

        protected internal virtual void OnPreviewTouchEvent(Touch touch)
        {
        }

        protected internal virtual void OnTouchEvent(Touch touch)
        {
        }

        protected internal virtual void OnPreviewGestureEvent(GestureEventArgs gestureEventArgs)
        {
        }

        protected internal virtual void OnGestureEvent(GestureEventArgs gestureEventArgs)
        {
        }

        public virtual void ReleaseTouch(Touch touch, bool inside)
        {
        }

        protected virtual void CloneParamsTo(Window clone)
        {
        }

        public Window this[string name] { get { return null; } }

        private void _InvalidateChildrenDepth()
        {
        }

        internal float ChildrenDepthSum { get { return -1; } }

        internal void AssignDepth(float depth)
        {
        }

        public void ClearChildren()
        {
        }

        public void AddRenderNode(RenderNode2D node)
        {
        }

        public void AddRenderNode(RenderNode2D node, float depth)
        {
        }

        public void RunAnimationAction(AnimationAction action)
        {
        }

        public void SetBorder(int lineThickness)
        {
        }
    }
}
