using System.Collections;
using System.Collections.Generic;

namespace Ixrivan.Engine.Geometry
{
    /// <summary>
    /// Last-in first-out stack of objects to move between tree nodes. Add pushes, so a collection
    /// initializer fills it.
    /// </summary>
    public class MoveStack<T> : IEnumerable<T>
    {
        private readonly Stack<T> _items = new Stack<T>();

        public int Count { get { return _items.Count; } }

        public void Push(T item)
        {
            _items.Push(item);
        }

        public void Add(T item)
        {
            _items.Push(item);
        }

        public T Pop()
        {
            return _items.Pop();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
