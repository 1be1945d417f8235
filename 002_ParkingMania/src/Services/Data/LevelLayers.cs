using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Services.Render2D.Scenes;
using ParkingMania.Services;

namespace ParkingMania.Services.Data
{
    /// <summary>
    /// Sorts render nodes into depth layers, optionally indexed by an R-tree.
    /// </summary>
    public sealed class LevelLayers : IDisposable
    {
        /// <summary>
        /// Depth step between layers.
        /// </summary>
        public const float LAYER_DISTANCE = 10000f;

        private class Layer
        {
            private LevelLayer _layer;
            private RenderNode2D _node;

            /// <summary>
            /// The layer's node hangs under parent, both of no depth: world depths add up down the
            /// chain, so its nodes keep the depths LevelLayers gives them.
            /// </summary>
            public Layer (LevelLayer layer, RenderNode2D parent)
            {
                _layer = layer;
                Depth = (int)layer * LAYER_DISTANCE;
                _node = new RenderNode2D();
                _node.Name = _layer.ToString();
                _node.Parent = parent;
            }

            public float Depth { get; private set; }

            public void Add(RenderNode2D node)
            {
                node.Parent = _node;
            }

            public void Clear()
            {
                foreach (var node in _node.Children.ToArray())
                {
                    node.Parent = null;
                }
            }
        }

        /// <summary>
        /// The level's world box from the origin that the layers' nodes are drawn in.
        /// </summary>
        private const float LEVEL_EXTENT = 1000000f;

        private List<Layer> _layers = new List<Layer>();

        private RStarTree<RenderNode2D> _tree;
        private List<RenderNode2D> _treeNodes;
        private RenderNode2D _treeNodesParent;
        private float[] _maxDepthsInTreeLayers;

        /// <summary>
        /// Process-wide switches shared by every instance.
        /// </summary>
        public static bool IsUsingPreloadedRTree = false;
        private List<RenderNode2D> _staticsBufferPreload;
        private List<RenderNode2D> _staticsBufferSkipPreload;
        /// <summary>
        /// Statics are buffered only while the preload buffer exists.
        /// </summary>
        private bool IsBufferingStatics
        {
            get { return _staticsBufferPreload != null; }
        }

        public static bool IsUsingRTree = false;

        /// <summary>
        /// One node in the scene's R-tree holds a layer per LevelLayer; with IsUsingRTree the
        /// static nodes go into that tree one by one, so the scene culls each of them. With
        /// IsUsingPreloadedRTree too, they wait in buffers until FlushStaticsToRTree.
        /// </summary>
        public LevelLayers(BasicRenderScene2D scene)
        {
            _tree = scene.RTree;
            _treeNodes = new List<RenderNode2D>();
            _treeNodesParent = new RenderNode2D(new BoundingBox2D(0, 0, LEVEL_EXTENT, LEVEL_EXTENT));
            _maxDepthsInTreeLayers = new float[(int)LevelLayer.Count];
            for (var layer = 0; layer < (int)LevelLayer.Count; layer++)
            {
                _layers.Add(new Layer((LevelLayer)layer, _treeNodesParent));
                _maxDepthsInTreeLayers[layer] = _layers[layer].Depth;
            }
            _tree.Insert(_treeNodesParent);
            if (IsUsingRTree && IsUsingPreloadedRTree)
            {
                _staticsBufferPreload = new List<RenderNode2D>();
                _staticsBufferSkipPreload = new List<RenderNode2D>();
            }
        }

        /// <summary>
        /// Takes the level's nodes out of the scene.
        /// </summary>
        public void Dispose()
        {
            foreach (var node in _treeNodes)
            {
                _tree.Remove(node);
            }
            _treeNodes.Clear();
            _layers.ForEach(layer => layer.Clear());
            _tree.Remove(_treeNodesParent);
            _staticsBufferPreload = null;
            _staticsBufferSkipPreload = null;
        }

        /// <summary>
        /// A node that moves: it stays in its layer's node, drawn above the nodes added to the
        /// layer before it.
        /// </summary>
        public void AddDynamic(RenderNode2D sprite, LevelLayer layer)
        {
            _SetNextDepth(sprite, layer);
            _layers[(int)layer].Add(sprite);
        }

        /// <summary>
        /// A node that stays in place; preloadFromJson tells which buffer it waits in until the
        /// flush while statics are buffered.
        /// </summary>
        public void AddStatic(RenderNode2D sprite, LevelLayer layer, bool preloadFromJson)
        {
            if (!IsUsingRTree)
            {
                AddDynamic(sprite, layer);
                return;
            }
            _SetNextDepth(sprite, layer);
            if (IsBufferingStatics)
            {
                (preloadFromJson ? _staticsBufferPreload : _staticsBufferSkipPreload).Add(sprite);
            }
            else
            {
                _InsertToRTree(sprite);
            }
        }

        /// <summary>
        /// Moves the sprite's children into the layer as static nodes, each on its own where it
        /// is drawn.
        /// </summary>
        public void AddStaticChildren(RenderNode2D sprite, LevelLayer layer)
        {
            foreach (var child in sprite.Children.ToArray())
            {
                var bounds = child.WorldBounds;
                child.Parent = null;
                child.LocalBounds = new BoundingBox2D(bounds.MinX, bounds.MinY, bounds.MaxX, bounds.MaxY);
                AddStatic(child, layer, false);
            }
        }

        /// <summary>
        /// Puts the buffered statics into the R-tree and ends the buffering.
        /// </summary>
        public void FlushStaticsToRTree()
        {
            if (!IsBufferingStatics)
            {
                return;
            }
            foreach (var node in _staticsBufferPreload.Concat(_staticsBufferSkipPreload))
            {
                _InsertToRTree(node);
            }
            _staticsBufferPreload = null;
            _staticsBufferSkipPreload = null;
        }

        /// <summary>
        /// Each node of a layer is drawn above the ones added to it before, and below the next
        /// layer's: the depths of a layer run from its Depth up.
        /// </summary>
        private void _SetNextDepth(RenderNode2D node, LevelLayer layer)
        {
            node.Depth = ++_maxDepthsInTreeLayers[(int)layer];
        }

        private void _InsertToRTree(RenderNode2D node)
        {
            _tree.Insert(node);
            _treeNodes.Add(node);
        }
    }
}
