/*
 * Common base for a friend. The type and current-user flag are fixed at construction. Profile and
 * progress values are written by outside code but read back only by subclasses, which also supply
 * the name and picture lookups. Dispose routes to DisposeManaged, which subclasses override to
 * release what they own.
 */
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using ParkingMania.Services.Facebook;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ParkingMania.Services.Friends
{
    public abstract partial class Friend : IDisposable {
        public Friend( FriendType friendType, bool isCurrentUser ) {
            Type = friendType ;
            IsCurrentUser = isCurrentUser ;
        }
        public FriendType Type { get; private set ; }
        public bool IsCurrentUser { get; private set ; }
        /// <summary>
        /// Public set with a protected get: callers fill these in, and only subclasses can read
        /// them.
        /// </summary>
        public string Name { set; protected get; }
        public FriendGender Gender { set; protected get; }
        protected AtlasImage OwnedProfilePicture { set; get; }
        public static string StaticDefaultPictureName { get { return AtlasDescriptor.FRIENDS_DEFAULT_PICTURE_NAME; } }
        public virtual string DefaultPictureName { get { return AtlasDescriptor.FRIENDS_DEFAULT_PICTURE_NAME; } }

        public int LevelsCompleted { set; protected get; }
        public int Medals { set; protected get; }
        public int CupsWin { set; protected get; }

        public long BestCompletedTime { set; protected get; }
        public long BestFailedProgress { set; protected get; }
        public long TotalScore { set; protected get; }

        public abstract Task<string> GetUserNameAsync(CancellationToken ct) ;
        /// <summary>
        /// Delivers the picture through action rather than a return value; skipCache is handed on
        /// to the picture source.
        /// </summary>
        public abstract Task DownloadPictureAsync(Action<AtlasImage> action, CancellationToken ct, bool skipCache = false);

        #region IDisposable stuff

        public void Dispose() {
            // Dispose of the managed and unmanaged resources
            Dispose(true);

            // Tell the GC that the Finalize process no longer needs
            // to be run for this object.
            GC.SuppressFinalize(this);
        }

        protected virtual void DisposeManaged() {
        }

        /// <summary>
        /// With disposing false nothing runs.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                DisposeManaged();
            }
        }

        #endregion
    }
}
