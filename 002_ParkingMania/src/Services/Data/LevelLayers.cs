using System;
using System.Collections.Generic;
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

            public Layer (LevelLayer layer, RenderNode2D parent)
            {
            }

            public float Depth { get; private set; }

            public void Add(RenderNode2D node)
            {
            }

            public void Clear()
            {
            }
        }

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

        public LevelLayers(BasicRenderScene2D scene)
        {

        }

        public void Dispose()
        {
        }

        public void AddDynamic(RenderNode2D sprite, LevelLayer layer)
        {
        }

        public void AddStatic(RenderNode2D sprite, LevelLayer layer, bool preloadFromJson)
        {
        }

        public void AddStaticChildren(RenderNode2D sprite, LevelLayer layer)
        {
        }

        public void FlushStaticsToRTree()
        {
        }
    }
}
