using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Ixrivan.Engine.Geometry
{
    /// <summary>
    /// In computer science, an R*-tree (pronounced R-star tree) is a tree data structure used for spatial access methods,
    /// i.e., for indexing multi-dimensional information such as geographical coordinates, rectangles or polygons.
    /// The R*-tree was proposed by Norbert Beckmann, Hans-Peter Kriegel, Ralf Schneider, and Bernhard Seeger in 1990.
    /// It is commonly used for indexing spatial information.
    /// The major difference between the R-tree and the R*-tree is the possibility to force a reinsert:
    /// to prevent that the index becomes unbalanced, an entry is deleted and reinserted from the root.
    /// </summary>
    public partial class RStarTree<T>
    {
        /// <summary>
        /// Internal node of the R*-tree.
        /// </summary>
        private partial class Node : ITreeNode
        {
            /// <summary>
            /// Finds the target through ChooseLeaf. When that target already has pending
            /// MoveObjects, each object on the stack is routed again from this node, so the new
            /// object may land somewhere other than the first leaf chosen.
            /// </summary>
            public override void Add(object obj)
            {
                var leaf = ChooseLeaf(obj).Last().Item1;

                if (leaf.MoveObjects.Count != 0) {
                    MoveStack<T> objToAdd = new MoveStack<T> {
                        (T)obj
                    };
                    // Pop removes one object per pass, so the loop runs until the stack is empty.
                    while (objToAdd.Count != 0) {
                        var next = objToAdd.Pop();

                        var path = ChooseLeaf(next);

                        // The last tuple of the ChooseLeaf path is the deepest node; dispatch
                        // depends on whether it is a leaf or an inner node.
                        if (path.Last().Item1 is LeafNode) {
                            var target = (LeafNode)path.Last().Item1;
                            Debug.WriteLine("adding leaf");
                            target.Add(next, path);
                        } else if (path.Last().Item1 is Node) {
                            var target = (Node)path.Last().Item1;
                            Debug.WriteLine("adding node");
                            target.Add(next, path);
                        }
                    }
                } else {
                    if (leaf is LeafNode) {
                        var target = (LeafNode)leaf;
                        Debug.WriteLine("adding leaf");
                        target.Add(obj);
                    } else if (leaf is Node) {
                        var target = (Node)leaf;
                        Debug.WriteLine("adding node");
                        target.Add(obj);
                    }
                }
            }

            /// <summary>
            /// pathToNode runs from this node downward: First().Item2 indexes the child in
            /// _dataItems and Last() is the deepest node. The sequence is enumerated several times,
            /// so pass a materialized collection. First() throws on an empty path.
            /// </summary>
            public void Remove(ITreeNode node, IEnumerable<Tuple<Node, int>> pathToNode)
            {
                var child = _dataItems[pathToNode.First().Item2];

                if (node is LeafNode) {
                    var leaf = (LeafNode)node;
                    // Pending MoveObjects are drained before the leaf's own objects are removed.
                    if (leaf.MoveObjects.Count > 0) {
                        while (leaf.MoveObjects.Count != 0) {
                            var obj = leaf.MoveObjects.Pop();
                            var hasPath = pathToNode.Any();

                            if (!hasPath) {
                                child.ChooseLeafAndRemove(obj);
                            } else {
                                ChooseLeafAndRemove(obj);
                            }
                        }
                    }
                    Debug.WriteLine("removing leaf");
                    leaf.Remove(leaf.Objects);
                } else if (node is Node) {
                    var innerNode = (Node)node;
                    Debug.WriteLine("removing node");
                    innerNode.Remove(innerNode.Objects);
                }

                // Region bounds are recomputed bottom-up, starting with the deepest node unless it
                // is this node itself.
                if (pathToNode.Last().Item1 != this) {
                    pathToNode.Last().Item1.UnionRegions(new[] {
                        pathToNode.Last().Item1
                    });
                    pathToNode.Last().Item1.AdjustDimensions();
                }

                // Every other node on the path is unioned with the regions of all path nodes
                // except the last one.
                var upperPath = pathToNode.Where(pathNode => pathNode.Item1 != pathToNode.Last().Item1);

                foreach (var item in upperPath) {
                    item.Item1.UnionRegions(upperPath.Select(i => i.Item1));
                    item.Item1.AdjustDimensions();
                }

                // Walks the path from the deepest node upward. Any node that is not underflowing
                // gets its bounds recomputed and its entries reinserted. The walk continues while
                // the current node underflows and stops when the enumerator runs past the start.
                if (NodeUnderflow && pathToNode.Any()) {
                    using (var pathNode = pathToNode.Reverse().GetEnumerator()) {
                        do {
                            pathNode.MoveNext();

                            if (pathNode.Current != null && !pathNode.Current.Item1.NodeUnderflow) {
                                pathNode.Current.Item1.UnionRegions(upperPath.Select(i => i.Item1));
                                pathNode.Current.Item1.AdjustDimensions();
                                Debug.WriteLine("reinserting from node");
                                pathNode.Current.Item1.ReInsert(pathNode.Current);
                            }
                        } while (pathNode.Current != null && pathNode.Current.Item1.NodeUnderflow);
                    }
                }

                // Underflow of the root is handled last, after the path has been adjusted.
                if (RootUnderflow) {
                    Debug.WriteLine("root dimensions adjust");
                    AdjustDimensions();
                    ReInsert();
                }
            }

            /// <summary>
            /// Each object is passed on as a one-element MoveStack to the first child only; bounds
            /// are recomputed once at the end.
            /// </summary>
            public override void Remove(IEnumerable<object> objects)
            {
                foreach (var obj in objects)
                {
                    if (this._dataItems[0] is LeafNode) {
                        Debug.WriteLine("removing from leaf");
                        this._dataItems[0].Remove(new MoveStack<T> {
                            (T)obj
                        });
                    } else if (this._dataItems[0] is Node) {
                        Debug.WriteLine("removing from node");
                        this._dataItems[0].Remove(new MoveStack<T> {
                            (T)obj
                        });
                    }
                }
                Debug.WriteLine("adjusting dimensions");
                AdjustDimensions();
            }

            /// <summary>
            /// This override only logs; it does not rebuild any children.
            /// </summary>
            public override void DeserializeKeys(JObject jsonObject, IList<T> dataItems, int level)
            {
                Debug.WriteLine("deserializing nodes");
            }
        }

        /// <summary>
        /// Leaf node of the R*-tree
        /// </summary>
        private partial class LeafNode : ITreeNode
        {
            /// <summary>
            /// Appends without checking capacity; the object must be a T or the cast throws.
            /// </summary>
            public override void Add(object obj)
            {
                Debug.WriteLine("obj is null: " + (obj == null));
                if (_dataItems.Count == 0) {
                    Debug.WriteLine("adding datapoint from no list to leaf");
                } else {
                    Debug.WriteLine("adding datapoint to live leaf");
                }
                this._dataItems.Add((T)obj);
            }

            /// <summary>
            /// Remove a collection of nodes from the node.
            /// </summary>
            /// <param name="objects">An <see cref="IEnumerable{T}"/> collection of objects to remove.</param>
            public override void Remove(IEnumerable<object> objects)
            {
                // Matched items are pushed onto a local stack that is never returned, so they are
                // only dropped from _dataItems.
                var stack = new MoveStack<T>();

                // Stops once the count reaches minEntries, so a leaf never shrinks below
                // minEntries. After a removal i steps back, so the element that slid into slot i is
                // examined too.
                for (var i = 0; i < _dataItems.Count && _dataItems.Count > minEntries; i++) {
                    if (objects.Contains(_dataItems[i])) {
                        if (_dataItems.Count - 1 >= minEntries) {
                            Debug.WriteLine("moving data point to moveobjects from leaf");
                            stack.Push(_dataItems[i]);
                            _dataItems.Remove(_dataItems[i]);
                            i--;
                        }
                    }
                }
            }

            /// <summary>
            /// Deserializes nodes recursively.
            /// </summary>
            /// <param name="jsonObject">Object that contains serialized node.</param>
            /// <param name="dataItems">Target objects to reconstruct nodes with.</param>
            /// <param name="level">Level of the node in the tree.</param>
            public override void DeserializeKeys(JObject jsonObject, IList<T> dataItems, int level)
            {
                Debug.WriteLine("deserializing keys");
                // Keeps the given list as the leaf's storage instead of copying it; later changes
                // to either list are shared.
                this._dataItems = dataItems;
            }
        }
    }
}
