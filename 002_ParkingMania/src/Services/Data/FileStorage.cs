/*
 * Static holder for an isolated storage file that only this class can set.
 */
using System.Collections.Generic;
using System.IO.IsolatedStorage;

namespace ParkingMania.Services.Data
{
    public static class FileStorage
    {
        private static List<string> _pathsCachedForSeeking = null;

        public static IsolatedStorageFile RAMStorage { get; private set; }
    }
}
