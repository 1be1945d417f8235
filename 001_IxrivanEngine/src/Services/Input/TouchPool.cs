using System.Collections.Generic;

namespace Ixrivan.Engine.Services.Input
{
    /// <summary>
    /// Reuses released touches, so injecting a touch does not allocate once the pool has
    /// filled.
    /// </summary>
    internal static class TouchPool
    {
        private static readonly Stack<Touch> s_free = new Stack<Touch>();

        public static Touch Acquire()
        {
            return s_free.Count > 0 ? s_free.Pop() : new Touch();
        }

        /// <summary>
        /// The touch is cleared and handed out again by a later Acquire.
        /// </summary>
        public static void Release(Touch touch)
        {
            touch.Clear();
            s_free.Push(touch);
        }
    }
}
