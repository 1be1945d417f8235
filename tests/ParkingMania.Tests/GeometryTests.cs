/*
 * Tests that RStarTree search finds exactly the items whose boxes overlap the query, after inserts
 * and removals.
 */
using System.Linq;
using Ixrivan.Engine.Geometry;
using Xunit;

namespace ParkingMania.Tests
{
    public class GeometryTests
    {
        private class Item
        {
            public Item(float minX, float minY, float maxX, float maxY)
            {
                Box = new BoundingBox2D(minX, minY, maxX, maxY);
            }

            public BoundingBox2D Box { get; private set; }
        }

        [Fact]
        public void SearchReturnsExactlyTheOverlappingItemsAfterInsertsAndRemovals()
        {
            var tree = new RStarTree<Item>(item => item.Box);
            var a = new Item(0, 0, 10, 10);
            var b = new Item(20, 0, 30, 10);
            var c = new Item(5, 5, 25, 15);
            var d = new Item(100, 100, 110, 110);
            foreach (var item in new[] { a, b, c, d })
                tree.Insert(item);
            tree.Remove(b);

            // The query spans x 8 to 22. It overlaps a (0 to 10) and c (5 to 25), would overlap
            // the removed b (20 to 30), and misses d, which lies far away.
            var found = tree.Search(new BoundingBox2D(8, 0, 22, 12));
            // Both sides are sorted by MinX, since the order of search results is not part of the
            // rule.
            Assert.Equal(new[] { a, c }.OrderBy(i => i.Box.MinX), found.OrderBy(i => i.Box.MinX));

            foreach (var item in new[] { a, c, d })
                tree.Remove(item);
            Assert.Empty(tree.Search(new BoundingBox2D(-1000, -1000, 1000, 1000)));
        }
    }
}
