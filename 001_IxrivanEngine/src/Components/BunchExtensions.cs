using System.Collections.Generic;

namespace Ixrivan.Engine.Components
{
    public static class BunchExtensions
    {
        /// <summary>
        /// Disposes every bunch of the list and empties it.
        /// </summary>
        public static void DisposeAndClear(this List<Bunch> bunches)
        {
            foreach (var bunch in bunches)
                bunch.Dispose();
            bunches.Clear();
        }
    }
}
