/*
 * A 2D scene with a root node, a camera node under it, and an R*-tree of nodes indexed by world
 * bounds. Render searches the tree with the camera's world box and walks each hit's visible
 * subtree into a list. It sorts the list by world depth, then world MinX, then MinY, and draws it
 * inside one SpriteBatch Begin/End whose transform maps the camera box onto the back buffer.
 * Drawing starts only from what RTree.Search returns; RootNode itself is not walked. In slideshow
 * mode only one node of the list is drawn at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Scenes
{
    public class BasicRenderScene2D : IRenderScene2D, IDisposable
    {
        /// <summary>
        /// Seconds each node stays on screen in slideshow mode.
        /// </summary>
        public static float SlideshowInterval = 1.0f;
        /// <summary>
        /// Static, so it switches every scene between slideshow and normal drawing at once.
        /// </summary>
        public static bool IsSlideshow = false;

        #region Data

        private readonly GraphicsDevice _graphicsDevice;
        private readonly RenderContext _renderContext;
        private BasicEffect _renderEffect;
        private SpriteBatch _spriteBatch;
        private List<RenderNode2D> _nodesToRender;

        #endregion

        public BasicRenderScene2D(string name, GraphicsDevice graphicsDevice)
        {
            Name = name;
            _graphicsDevice = graphicsDevice;
            // RootNode and Camera are plain nodes; the camera's world box is the region Render
            // searches and maps to the screen.
            RootNode = new RenderNode2D();

            _renderContext = new RenderContext();
            _renderEffect = new BasicEffect(graphicsDevice);
            _spriteBatch = new SpriteBatch(graphicsDevice);
            _nodesToRender = new List<RenderNode2D>();

            IsEnabled = true;
            Camera = new RenderNode2D();
            // A child of the root, so the camera's world box follows the root's position.
            Camera.Parent = RootNode;
            Order = 0;
            // The R-tree indexes nodes by their world bounds, the space the camera's frustum is in.
            RTree = new RStarTree<RenderNode2D>(node => node.WorldBounds);
        }

        public void Dispose()
        {
            // Disposes the batch and effect the scene created; the device it was given is left
            // alone.
            _spriteBatch.Dispose();
            _renderEffect.Dispose();
        }

        #region Scene properties

        public string Name { private set; get; }
        public bool IsEnabled { get; set; }
        public RenderNode2D Camera { private set; get; }
        public int Order { set; get; }

        #endregion

        /// <summary>
        /// Orthographic projection centred on the origin at the back buffer's size, viewed from z =
        /// 2: an 800×600 buffer spans x from -400 to 400 and y from -300 to 300.
        /// </summary>
        public static void GetProjection(GraphicsDevice graphicsDevice, out Matrix matrix)
        {
            var renderWidth = graphicsDevice.PresentationParameters.BackBufferWidth;
            var renderHeight = graphicsDevice.PresentationParameters.BackBufferHeight;

            var view = Matrix.CreateLookAt(new Vector3(0, 0, 2f), Vector3.Zero, Vector3.Up);
            var projection = Matrix.CreateOrthographicOffCenter(-renderWidth * 0.5f, renderWidth * 0.5f, -renderHeight * 0.5f, renderHeight * 0.5f, 1f, 1000f);
            matrix = view * projection;
        }

        public static void GetProjection(float width, float height, out Matrix matrix)
        {
            var view = Matrix.CreateLookAt(new Vector3(0, 0, 2f), Vector3.Zero, Vector3.Up);
            var projection = Matrix.CreateOrthographicOffCenter(-width * 0.5f, width * 0.5f, -height * 0.5f, height * 0.5f, 1f, 1000f);
            matrix = view * projection;
        }

        public RenderNode2D RootNode { private set; get; }
        public RStarTree<RenderNode2D> RTree { private set; get; }

        #region Rendering

        private void _CollectNodesToRender(BoundingBox2D frustum, ICollection<RenderNode2D> nodes)
        {
            var count = nodes.Count;
            foreach (var node in nodes)
            {
                _CollectNodesToRender(node, frustum, nodes);
            }
            if (nodes.Count > count)
            {
                _CollectNodesToRender(frustum, nodes);
            }
        }

        /// <summary>
        /// Calculates and properly submits a given renderNode and its subtree
        /// </summary>
        private void _CollectNodesToRender(RenderNode2D node, BoundingBox2D frustum, ICollection<RenderNode2D> collectedNodes)
        {
            bool collectChildren = false;
            bool collectSelf;

            // A hidden node removes its whole subtree from this walk.
            if (!node.IsVisible)
                return;

            // A custom-rendered node is drawn by its parent, so neither it nor its children are
            // collected here.
            if (!node.IsCustomRendered)
            {
                collectChildren = true;
                collectSelf = true;
            }
            else
            {
                collectSelf = false;
            }

            // Forces both kinds of collection when the node computes child bounds;
            // CalculateChildrenNodeBounds returns the static false.
            if (node.CalculateChildrenNodeBounds)
            {
                collectSelf = true;
                collectChildren = true;
            }

            if (collectSelf)
            {
                collectedNodes.Add(node);
            }

            if (collectChildren)
            {
                // The frustum is passed down but not tested, so every visible child is collected,
                // in view or not.
                foreach (var childNode in node.Children)
                    _CollectNodesToRender(childNode, frustum, collectedNodes);
            }
        }

        private void _CollectTreeNodesToRender(BoundingBox2D frustum, ICollection<RenderNode2D> collectedNodes)
        {
            // The tree hits are the starting points, and each brings in its visible subtree.
            var nodes = RTree.Search(frustum);
            foreach (var node in nodes)
            {
                _CollectNodesToRender(node, frustum, collectedNodes);
            }
        }

        public void Render()
        {
            // The list is kept between frames and cleared here.
            _nodesToRender.Clear();
            var frustum = Camera.WorldBounds;
            _CollectTreeNodesToRender(frustum, _nodesToRender);

            // Lower world depth sorts first and so draws first, under later nodes. Depths that
            // differ by less than EPSILON fall back to MinX and then MinY: nodes at depths 0 and 1
            // draw in that order.
            _nodesToRender.Sort((n1, n2) =>
            {
                float depth = n1.WorldDepth - n2.WorldDepth;
                if ((-PRIMITIVES.EPSILON >= depth || depth >= PRIMITIVES.EPSILON)) return (depth > 0) ? 1 : -1;
                float sx = n1.WorldBounds.MinX - n2.WorldBounds.MinX;
                if (-PRIMITIVES.EPSILON >= sx || sx >= PRIMITIVES.EPSILON) return (sx > 0) ? 1 : -1;
                float sy = n1.WorldBounds.MinY - n2.WorldBounds.MinY;
                if (-PRIMITIVES.EPSILON >= sy || sy >= PRIMITIVES.EPSILON) return (sy > 0) ? 1 : -1;
                return 0;
            });

            //set up the render context
            _renderContext.RenderEffect = _renderEffect;
            _renderContext.GraphicsDevice = _graphicsDevice;
            _renderContext.SpriteBatch = _spriteBatch;
            // Taken from the camera's current box every frame, after the sort.
            _renderContext.CameraFrustum = Camera.WorldBounds;

            // Nodes that draw with the device directly, such as the mesh nodes, run inside this
            // SpriteBatch Begin/End. The camera's box fills the back buffer.
            _spriteBatch.Begin(transformMatrix: _GetCameraTransform());

            if (IsSlideshow)
                _RenderSlideShow(_nodesToRender);
            else
                _RenderNodes(_nodesToRender);

            _spriteBatch.End();
        }

        /// <summary>
        /// Maps the camera's world box onto the back buffer; a camera without a size leaves world
        /// units as pixels.
        /// </summary>
        private Matrix _GetCameraTransform()
        {
            var camera = Camera.WorldBounds;
            if (camera.Width <= 0 || camera.Height <= 0)
                return Matrix.Identity;
            var presentation = _graphicsDevice.PresentationParameters;
            // A camera at (100, 50) sized 640×360 on a 1280×720 buffer maps world (100, 50) to
            // pixel (0, 0), at 2 pixels per unit.
            return Matrix.CreateTranslation(-camera.MinX, -camera.MinY, 0f)
                * Matrix.CreateScale(presentation.BackBufferWidth / camera.Width, presentation.BackBufferHeight / camera.Height, 1f);
        }

        private void _RenderNodes(List<RenderNode2D> sortedNodes)
        {
            //submit all culled node to render
            foreach (var node in sortedNodes)
            {
                // Drawn in sorted order, so later nodes cover earlier ones.
                node.Render(_renderContext);
            }
        }

        /// <summary>
        /// Index into the current frame's sorted list; it can point at a different node when the
        /// list changes between frames.
        /// </summary>
        int _slideshowNodeIndexToRender = 0;
        DateTime _lastSlideshowNodeIndexChangeTime = DateTime.Now;
        private void _RenderSlideShow(List<RenderNode2D> sortedNodes)
        {
            if (sortedNodes.Count == 0)
                return;

            // Paced by wall-clock DateTime.Now, not by game time.
            var span = DateTime.Now - _lastSlideshowNodeIndexChangeTime;
            if (span.TotalSeconds > SlideshowInterval)
            {
                // Advances by at most one node per frame, however long the frame took.
                _slideshowNodeIndexToRender++;
                _lastSlideshowNodeIndexChangeTime = DateTime.Now;
            }

            // Wraps to 0 past the end, including when the list has shrunk.
            _slideshowNodeIndexToRender = _slideshowNodeIndexToRender >= sortedNodes.Count ? 0 : _slideshowNodeIndexToRender;
            var node = sortedNodes[_slideshowNodeIndexToRender];
            node.Render(_renderContext);
        }
        #endregion
    }
}
