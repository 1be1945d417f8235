/*
 * Base of the 2D scene tree. Each node keeps a local box (position and size), a rotation and a
 * depth, and derives world values from its parent chain only when they are read. Setters mark the
 * world bounds dirty down the subtree, and for some changes up through the parents. Reading
 * WorldBounds, WorldRotation or WorldDepth then recomputes, updating the parent first. Translation
 * adds the parent's world corner, rotation and depth add the parent's values, and size is never
 * inherited.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Ixrivan.Engine.Services.Render2D
{
    public class RenderNode2D
    {
        /// <summary>
        /// Local depth; the world depth adds the parent's depth when DEPTH is inherited.
        /// </summary>
        private float _depth;
        private float _rotation;
        private RenderNode2D _parent;

        /// <summary>
        /// possible optimization: Children list is probably changed in only a limited number of cases during the runtime,
        /// thus it is possible to just collect all the children in a flat array representing the parent-children relationship
        /// </summary>
        private readonly List<RenderNode2D> _children = new List<RenderNode2D>();
        
        //Transform inheritence
        protected TransformInheritance _transformInheritance = TransformInheritance.ALL;
        
        //Local transformation cache
        protected bool _positionChanged = true;
        protected bool _rotationChanged = true;
        protected bool _scaleChanged = true;
        
        //Global Caches
        private bool _isWorldMatrixNew;
        private bool _inverseWorldMatrixDirty = true;
        private float _worldRotation;
        private float _worldDepth;

        //Node bounding boxes (cache)
        private BoundingBox2D _localBoundingBox = new BoundingBox2D(0, 0, 0, 0); //position, width, height, depth     
        private BoundingBox2D _worldBoundingBox = new BoundingBox2D(0, 0, 0, 0); //cache
        private BoundingBox2D _nodeBoundingBox = new BoundingBox2D(0, 0, 0, 0); // visible subtree bbox

        //Dirty markers
        private bool _worldBoundsDirty = true;
        private bool _nodeBoundsDirty;

        /// <summary>
        /// With this false, node-bounds invalidation stays on the node itself and never climbs to
        /// parents.
        /// </summary>
        private static readonly bool _calculateChildrenNodeBounds = false;

        /// <summary>
        /// Held weakly, so tagging a node doesn't keep the tagged object alive.
        /// </summary>
        private WeakReference _tag;

        private HorizontalAlignment _hAlign = HorizontalAlignment.Center;
        private VerticalAlignment _vAlign = VerticalAlignment.Center;

        private bool _isVisible = true;

        public RenderNode2D() { }

        public RenderNode2D(BoundingBox2D localBounds)
        {
            // Taken as is; the world box is built from it on the first read, since the world
            // bounds start dirty.
            _localBoundingBox = localBounds;
        }

        /// <summary>
        /// The live list: adding to it directly doesn't set the child's Parent, whereas the Parent
        /// setter keeps both sides in step.
        /// </summary>
        public ICollection<RenderNode2D> Children { get { return _children; } }

        protected virtual void UpdateBounding() { }

        public bool IsRenderable { protected set; get; }
        //the node is rendered by its parent, the node itself does not need rendering
        internal bool IsCustomRendered { set; get; }

        /// <summary>
        /// Hiding also marks the parents dirty; the scene's collection stops at a hidden node
        /// without visiting its children.
        /// </summary>
        public bool IsVisible { set { _isVisible = value; _InvalidateWorldMatrix(false, true); } get { return _isVisible; } }
        
        public string Name { set; get; }

        public object Tag
        {
            set
            {
                _tag = new WeakReference(value); return;
            }
        }

        public BoundingBox2D LocalBounds
        {
            set
            {
                // The whole box is replaced, then UpdateBoundingBase re-sets the same size, which
                // asserts it isn't negative and clamps it at zero.
                _localBoundingBox = value;
                UpdateBoundingBase(_localBoundingBox.Width, _localBoundingBox.Height);
                _InvalidateWorldMatrix(false, true);
            }
            get { return _localBoundingBox; }
        }

        /// <summary>
        /// Returns world space bounding box of the node
        /// </summary>
        public BoundingBox2D WorldBounds
        {
            get
            {
                // Recomputed only when dirty; RecalcWorldParameters brings a dirty parent up to
                // date first.
                if (_worldBoundsDirty)
                    RecalcWorldParameters();
                return _worldBoundingBox;
            }
        }

        public bool CalculateChildrenNodeBounds { get { return _calculateChildrenNodeBounds; } }

        public BoundingBox2D NodeBounds
        {
            get
            {
                if (_nodeBoundsDirty)
                    RecalcWorldParameters();
                return _nodeBoundingBox;
            }
        }

        public Vector2 Position
        {
            // Keeps the current size and moves Min. The node and its subtree are marked dirty;
            // parents are not notified.
            get { return _localBoundingBox.MinPoint; }
            set { _localBoundingBox.Set(new Vector4(value.X, value.Y, _localBoundingBox.Width, _localBoundingBox.Height)); _positionChanged = true; _InvalidateWorldMatrix(false, false); }
        }

        /// <summary>
        /// Each single-axis setter keeps the other coordinate.
        /// </summary>
        public float X { set { Position = new Vector2(value, _localBoundingBox.MinY); } }
        public float Y { set { Position = new Vector2(_localBoundingBox.MinX, value); } }

        public virtual float Width { get { return _localBoundingBox.Width; } }
        public virtual float Height { get { return _localBoundingBox.Height; } }

        public void SetAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign)
        {
            _hAlign = hAlign;
            _vAlign = vAlign;
        }

        /// <summary>
        /// Places the node so that its aligned edge or centre is at x, y: Left puts its left edge
        /// there, Center its centre, Right its right edge, and likewise Top, Center, Bottom.
        /// </summary>
        public void SetPosition(float x, float y, HorizontalAlignment hAlign, VerticalAlignment vAlign)
        {
            // Any value other than Left or Center counts as Right, and likewise Bottom: with width
            // 40 and x 100, Right sets the position X to 60.
            var share = new Vector2(hAlign == HorizontalAlignment.Left ? 0f : hAlign == HorizontalAlignment.Center ? 0.5f : 1f,
                vAlign == VerticalAlignment.Top ? 0f : vAlign == VerticalAlignment.Center ? 0.5f : 1f);
            Position = new Vector2(x - Width * share.X, y - Height * share.Y);
        }

        public float Rotation
        {
            // In radians; the sprites hand the summed world value to SpriteBatch and
            // CreateRotationZ. Only this node and its subtree are marked dirty.
            set { _rotation = value; _rotationChanged = true; _InvalidateWorldMatrix(false, false); }
        }

        public float RotationInDegrees
        {
            set
            {
                // The angle becomes the direction (-sin, cos), which is +Y turned by it (90
                // degrees gives (-1, 0)); Rotation is GeomUtils' angle between +Y and that
                // direction.
                var angle = MathHelper.ToRadians(value);
                var angleCos = (float)Math.Cos(angle);
                var angleSin = (float)Math.Sin(angle);
                var direction = new Vector2(-angleSin, angleCos);
                Rotation = GeomUtils.GetAngleBetween(Vector2.UnitY, direction);
            }
        }

        public float Scale
        {
            // Multiplies the current size, so repeated calls compound: setting 2 twice makes a
            // 10-wide box 40 wide.
            set { _localBoundingBox.Set(new Vector4(_localBoundingBox.MinX, _localBoundingBox.MinY, _localBoundingBox.Width * value, _localBoundingBox.Height * value)); _scaleChanged = true; _InvalidateWorldMatrix(false, false); }
        }

        /// <summary>
        /// Per-axis form of Scale; like it, it marks only the node and its subtree dirty, not the
        /// parents.
        /// </summary>
        public virtual void SetScale(float scaleX, float scaleY)
        {
            _localBoundingBox.Set(new Vector4(_localBoundingBox.MinX, _localBoundingBox.MinY, _localBoundingBox.Width * scaleX, _localBoundingBox.Height * scaleY));
            _scaleChanged = true;
            _InvalidateWorldMatrix(false, false);
        }

        public float Depth
        {
            set { _depth = value; _InvalidateWorldMatrix(false, true); }
        }

        /// <summary>
        /// True after any position, rotation or scale change until the next world recompute clears
        /// the flags.
        /// </summary>
        public bool IsLocalMatrixNew { get { return _positionChanged || _rotationChanged || _scaleChanged; } }
        protected virtual void RebuildLocalMatrix()
        {
            _positionChanged = false;
            _rotationChanged = false;
            _scaleChanged = false;
        }

        public float WorldRotation { get { if (_worldBoundsDirty) RecalcWorldParameters(); return _worldRotation; } }
        public float WorldDepth { get { if (_worldBoundsDirty) RecalcWorldParameters(); return _worldDepth; } }
        protected bool IsWorldMatrixNew { get { return _isWorldMatrixNew; } }

        protected void UpdateBoundingBase(float width, float height)
        {
            // A negative size asserts in debug builds and is clamped to zero in release.
            Debug.Assert(width >= 0 && height >= 0, "Negative width or height of bounding box!!");
            width = Math.Max(width, 0.0f);
            height = Math.Max(height, 0.0f);
            _localBoundingBox.Set(new Vector4(
                _localBoundingBox.MinX, _localBoundingBox.MinY,
                width, height));
            // Size changes notify the parents as well, unlike position, rotation and scale
            // changes.
            _InvalidateWorldMatrix(false, true);
        }

        /// <summary>
        /// recalculates world depth, world bounds and world rotation
        /// </summary>
        protected virtual void RecalcWorldParameters()
        {
            if (IsLocalMatrixNew)
                RebuildLocalMatrix();

            if (_parent != null)
            {
                // The recursion climbs until it reaches a clean ancestor or the root, so the chain
                // is updated top-down.
                if (_parent._worldBoundsDirty)
                    _parent.RecalcWorldParameters();

                _isWorldMatrixNew = true;

                // With no inheritance flags at all, the world values are the local ones.
                if (_transformInheritance != 0)
                {
                    if ((_transformInheritance & TransformInheritance.TRANSLATION) != 0)
                    {
                        // A parent at world MinX 100 with a child at local MinX 20 gives the child
                        // world MinX 120.
                        _worldBoundingBox.MinX = _localBoundingBox.MinX + _parent.WorldBounds.MinX;
                        _worldBoundingBox.MinY = _localBoundingBox.MinY + _parent.WorldBounds.MinY;
                    }
                    else
                    {
                        _worldBoundingBox.MinX = _localBoundingBox.MinX;
                        _worldBoundingBox.MinY = _localBoundingBox.MinY;
                    }

                    if ((_transformInheritance & TransformInheritance.ROTATION) != 0)
                    {
                        // Reads the parent's field directly; it is current because a dirty parent
                        // was recomputed above.
                        _worldRotation = _parent._worldRotation + _rotation;
                    }
                    else
                    {
                        _worldRotation = _rotation;
                    }

                    if ((_transformInheritance & TransformInheritance.SCALE) != 0)
                    {
                        // Sizes are kept in the bounds, so a scaled parent does not resize its
                        // children: the world box keeps the local size at the world position.
                        _worldBoundingBox.MaxX = _worldBoundingBox.MinX + _localBoundingBox.Width;
                        _worldBoundingBox.MaxY = _worldBoundingBox.MinY + _localBoundingBox.Height;
                    }
                    else
                    {
                        _worldBoundingBox.MaxX = _worldBoundingBox.MinX + _localBoundingBox.Width;
                        _worldBoundingBox.MaxY = _worldBoundingBox.MinY + _localBoundingBox.Height;
                    }
                }
                else
                {
                    _worldBoundingBox.MinX = _localBoundingBox.MinX;
                    _worldBoundingBox.MinY = _localBoundingBox.MinY;
                    _worldRotation = _rotation;
                    _worldBoundingBox.MaxX = _localBoundingBox.MaxX;
                    _worldBoundingBox.MaxY = _localBoundingBox.MaxY;
                }
                // Depth adds up down the chain, so a child with no depth of its own is drawn at
                // its parent's.
                if ((_transformInheritance & TransformInheritance.DEPTH) != 0)
                    _worldDepth = _parent._worldDepth + _depth;
                else
                    _worldDepth = _depth;
            }
            else
            {
                // A root takes all its local values as world values.
                _isWorldMatrixNew = true;
                _worldDepth = _depth;
                _worldRotation = _rotation;
                _worldBoundingBox.MinX = _localBoundingBox.MinX;
                _worldBoundingBox.MinY = _localBoundingBox.MinY;
                _worldBoundingBox.MaxX = _localBoundingBox.MaxX;
                _worldBoundingBox.MaxY = _localBoundingBox.MaxY;
            }
            _worldBoundsDirty = false;
        }

        public RenderNode2D Parent
        {
            set
            {
                // Detaches from the old parent's list first, so a node is never in two children
                // lists; setting the same parent again moves the node to the end of its list.
                _parent?._children.Remove(this);
                _parent = value;
                _parent?._children.Add(this);
                _InvalidateWorldMatrix(false, true);
            }
            get { return _parent; }
        }

        protected void _InvalidateWorldMatrix(bool notifyChildren, bool notifyParents)
        {
            _isWorldMatrixNew = false;
            _inverseWorldMatrixDirty = true;

            _InvalidateWorldBounds(notifyParents);
            _InvalidateNodeBounds(notifyParents);

            // Passing true only trips the assert; the children's world bounds are invalidated
            // with this node's.
            Debug.Assert(!notifyChildren, "Children update not supported for now");
        }

        private void _InvalidateWorldBounds(bool notifyParents)
        {
            // Stops at a node that is already dirty, which makes repeated changes cheap, but then
            // its parents aren't notified again either.
            if (!_worldBoundsDirty)
            {
                _worldBoundsDirty = true;
                // Parents are marked with true, so the chain dirties up to the root; children get
                // false, so they don't climb back up.
                if (notifyParents && _parent != null)
                    _parent._InvalidateWorldBounds(true);
                // World boxes build on the parent's, so the subtree is dirty too.
                foreach (var child in _children)
                    child._InvalidateWorldBounds(false);
            }
        }

        private void _InvalidateNodeBounds(bool notifyParents)
        {
            if (!_nodeBoundsDirty)
            {
                _nodeBoundsDirty = true;
                // Climbs only to parents that compute child node bounds, which with
                // _calculateChildrenNodeBounds false is none of them.
                if (notifyParents && _parent != null && _parent.CalculateChildrenNodeBounds)
                    _parent._InvalidateNodeBounds(true);
            }
        }

        private void _RecalcWorldDepth(float parentDepth)
        {
            _worldDepth = (_transformInheritance & TransformInheritance.DEPTH) != 0 ? parentDepth + _depth : _depth;
            // Propagate to children
            foreach (var node in _children)
                node._RecalcWorldDepth(_worldDepth);
        }

        /// <summary>
        /// Takes the node out of the tree it is drawn in.
        /// </summary>
        public void Dispose()
        {
            // The node's own subtree stays attached to it.
            Parent = null;
        }

        /// <summary>
        /// The new flags take effect at the next world read; the parents are marked dirty too.
        /// </summary>
        public TransformInheritance TransformInheritance { set { _transformInheritance = value; _InvalidateWorldMatrix(false, true); } }

        /// <summary>
        /// Draws nothing by default; the scene calls this on every collected node, plain container
        /// nodes included.
        /// </summary>
        protected internal virtual void Render(RenderContext renderContext) { }
    }
}
