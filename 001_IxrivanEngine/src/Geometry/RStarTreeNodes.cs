using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixrivan.Engine.Geometry
{
    /// <summary>
    /// The tree's entry points and the node members that Node and LeafNode build on. The root is
    /// an inner node over one leaf; nodes never split, as no part of the tree splits them.
    /// </summary>
    public partial class RStarTree<T> where T : class
    {
        private readonly Func<T, BoundingBox2D> _getBounds;
        private readonly Node _root;

        /// <summary>
        /// getBounds gives the box an item is indexed by; it is read when the item is inserted,
        /// removed or searched for.
        /// </summary>
        public RStarTree(Func<T, BoundingBox2D> getBounds)
        {
            _getBounds = getBounds;
            _root = new Node { Tree = this };
            _root._dataItems.Add(new LeafNode { Tree = this });
        }

        public int Count { get { return _root.Objects.Count(); } }

        public void Insert(T item)
        {
            _root.Add(item);
        }

        public void Remove(T item)
        {
            _root.Remove(new MoveStack<T> { item });
        }

        /// <summary>
        /// Every item whose box overlaps the area, edges included. The regions are fitted first,
        /// as a plain insert leaves them as they were and items may have moved since.
        /// </summary>
        public List<T> Search(BoundingBox2D area)
        {
            var found = new List<T>();
            _root.AdjustDimensions();
            _root.Search(area, found);
            return found;
        }

        /// <summary>
        /// Base of the tree's nodes. Region is the box around everything below the node, null
        /// while it holds nothing.
        /// </summary>
        private abstract class ITreeNode
        {
            /// <summary>
            /// The fewest entries a node keeps. The tree never splits its one leaf, which may
            /// therefore empty.
            /// </summary>
            protected int minEntries;

            public RStarTree<T> Tree { set; get; }
            public BoundingBox2D Region { protected set; get; }

            /// <summary>
            /// Objects waiting to be routed again; Add and Remove drain it.
            /// </summary>
            public MoveStack<T> MoveObjects { get; } = new MoveStack<T>();

            public abstract IEnumerable<T> Objects { get; }

            public abstract void Add(object obj);
            public abstract void Remove(IEnumerable<object> objects);
            public abstract void DeserializeKeys(Newtonsoft.Json.Linq.JObject jsonObject, IList<T> dataItems, int level);
            public abstract void AdjustDimensions();
            public abstract void Search(BoundingBox2D area, List<T> found);

            /// <summary>
            /// The path to the leaf that should take obj, from this node down; each step holds a
            /// node and its index in its parent. A leaf is its own path.
            /// </summary>
            public virtual List<Tuple<ITreeNode, int>> ChooseLeaf(object obj)
            {
                return new List<Tuple<ITreeNode, int>> { Tuple.Create(this, 0) };
            }

            /// <summary>
            /// Adds obj here, then fits the regions of the nodes on the path, deepest first.
            /// </summary>
            public void Add(object obj, IEnumerable<Tuple<ITreeNode, int>> path)
            {
                Add(obj);
                foreach (var step in path.Reverse())
                    step.Item1.AdjustDimensions();
            }

            /// <summary>
            /// Removes obj from whichever node below this one holds it.
            /// </summary>
            public void ChooseLeafAndRemove(object obj)
            {
                if (Objects.Contains(obj))
                    Remove(new MoveStack<T> { (T)obj });
            }

            protected BoundingBox2D UnionOf(IEnumerable<BoundingBox2D> boxes)
            {
                BoundingBox2D union = null;
                foreach (var box in boxes.Where(b => b != null))
                    union = union == null ? new BoundingBox2D(box.MinX, box.MinY, box.MaxX, box.MaxY) : BoundingBox2D.Union(union, box);
                return union;
            }
        }

        private partial class Node
        {
            public IList<ITreeNode> _dataItems = new List<ITreeNode>();

            public override IEnumerable<T> Objects { get { return _dataItems.SelectMany(n => n.Objects); } }

            public bool NodeUnderflow { get { return _dataItems.Count < minEntries; } }

            /// <summary>
            /// The root underflows once it has no child left to hold entries.
            /// </summary>
            public bool RootUnderflow { get { return _dataItems.Count == 0; } }

            /// <summary>
            /// Descends into the child whose region grows least to take obj.
            /// </summary>
            public override List<Tuple<ITreeNode, int>> ChooseLeaf(object obj)
            {
                var path = new List<Tuple<ITreeNode, int>> { Tuple.Create((ITreeNode)this, 0) };
                var box = Tree._getBounds((T)obj);
                var best = 0;
                var bestGrowth = float.MaxValue;
                for (var i = 0; i < _dataItems.Count; i++) {
                    var region = _dataItems[i].Region;
                    var growth = region == null ? box.Area : BoundingBox2D.Union(region, box).Area - region.Area;
                    if (growth < bestGrowth) {
                        bestGrowth = growth;
                        best = i;
                    }
                }
                var below = _dataItems[best].ChooseLeaf(obj);
                path.Add(Tuple.Create(below[0].Item1, best));
                path.AddRange(below.Skip(1));
                return path;
            }

            public void UnionRegions(IEnumerable<Node> nodes)
            {
                Region = UnionOf(nodes.Select(n => n.Region).Concat(new[] { Region }));
            }

            public override void AdjustDimensions()
            {
                foreach (var child in _dataItems)
                    child.AdjustDimensions();
                Region = UnionOf(_dataItems.Select(n => n.Region));
            }

            /// <summary>
            /// Takes every object of the entry's node out and routes it again from there.
            /// </summary>
            public void ReInsert(Tuple<Node, int> entry)
            {
                entry.Item1.ReInsert();
            }

            public void ReInsert()
            {
                var objects = Objects.ToList();
                foreach (var obj in objects)
                    ChooseLeafAndRemove(obj);
                if (_dataItems.Count == 0)
                    _dataItems.Add(new LeafNode { Tree = Tree });
                foreach (var obj in objects)
                    Add(obj);
            }

            public override void Search(BoundingBox2D area, List<T> found)
            {
                foreach (var child in _dataItems)
                    if (child.Region != null && child.Region.Intersects(area))
                        child.Search(area, found);
            }
        }

        private partial class LeafNode
        {
            public IList<T> _dataItems = new List<T>();

            public override IEnumerable<T> Objects { get { return _dataItems; } }

            public override void AdjustDimensions()
            {
                Region = UnionOf(_dataItems.Select(Tree._getBounds));
            }

            public override void Search(BoundingBox2D area, List<T> found)
            {
                found.AddRange(_dataItems.Where(item => Tree._getBounds(item).Intersects(area)));
            }
        }
    }
}
