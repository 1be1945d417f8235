/*
 * Static access to storage locations: the per-user, per-domain isolated store, fetched anew on
 * each read, and the user's personal folder, where the file logger writes.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;

namespace Ixrivan.Engine.Tools
{
    public static class FileStorage
    {
        public static IsolatedStorageFile RAMStorage
        {
            get
            {
                return IsolatedStorageFile.GetUserStoreForDomain();
            }
        }

        public static string PersonalUserCatalogPath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        private static List<string> _pathsCachedForSeeking = null;
    }
}
